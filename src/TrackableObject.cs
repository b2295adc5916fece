using UnityEngine;

/// <summary>
/// Model对象
/// </summary>
public class TrackableObject  
{
	/// <summary>
	/// Must carry a component implementing IDrariLorTrackingState, since IsTracked reads it.
	/// </summary>
	public GameObject mTrackableObj;

	/// <summary>
    /// Model的识别区域
    /// </summary>
    public enum TrackAeraInfo
    {
    	/// <summary>
        /// 地球地球1
        /// </summary>
        Sphere_Up,
        
        /// <summary>
        /// 地球地球2
        /// </summary>
        Sphere_Down,
        
        /// <summary>
        /// 地球地球1+2
        /// </summary>
        Sphere_Whole,
        
        /// <summary>
        /// 无效值
        /// </summary>
        None,
    }
    
    /// <summary>
    /// Model的识别区域
    /// </summary>
    public TrackAeraInfo mTrackableAera = TrackAeraInfo.None;


    /// <summary>
    /// Model类型
    /// </summary>
    public enum TrackableStyle
    { 
    	/// <summary>
        /// 实体目标
        /// </summary>
        TS_Model,
        
        /// <summary>
        /// 张贴目标
        /// </summary>
        TS_Image,
        
        /// <summary>
        /// 张贴目标
        /// </summary>
        TS_Card,
        
        /// <summary>
        /// 环境AR
        /// </summary>
        TS_EnvAR
    }
    
    /// <summary>
    /// Model类型
    /// </summary>
    public TrackableStyle mTrackableType;

	// 新建识别信息
    public static TrackableObject MakeNewTrackable(GameObject trackableObj, TrackAeraInfo aera, TrackableStyle type)
    {
        // Sets every field from the arguments, so the None default applies only to instances built
        // directly.
        TrackableObject newTrackObj = new TrackableObject();

        newTrackObj.mTrackableObj = trackableObj;
        newTrackObj.mTrackableAera = aera;
        newTrackObj.mTrackableType = type;

        return newTrackObj;
    }


	// 目标跟踪状态
    public bool IsTracked() 
    {
        GameObject obj = mTrackableObj;
    
        // Without an IDrariLorTrackingState component on the object, the next line throws.
        IDrariLorTrackingState checkObj = obj.GetComponent<IDrariLorTrackingState>();

        return checkObj.IsTrackingOn;
    }
}
