/*
 * A snapshot of the current tracking result: target name, state and area. FromTrackableObject
 * fills it from a tracked TrackableObject, with TS2TOS mapping the style to a state. It falls back
 * to Clear when the object is null or not tracked. ARManager reuses one instance and refills it
 * every frame, so anyone holding the reference sees it change.
 */
using UnityEngine;

public class TrackingResultInfo 
{
    // 跟踪目标状态
    public enum TrackingObjectState
    { 
        // 已识别图目标
        TOS_Model = 0,

        // 图片目标
        TOS_Image = 1,

        // 卡片目标
        TOS_Card = 2,

        // 无跟踪目标
        TOS_Lost = 3,

        // 环境AR追踪
        TOS_EnvAR = 4,

        // 实体目标的旧名(物体识别)
        TOS_Marker = TOS_Model
    };

    // 是否是实体目标
    public bool IsEntity
    {
        get 
        {
            // Card counts as an entity but Image does not. Because TOS_Marker has the same value
            // as TOS_Model, it also yields true.
            return (mCurTrackingObjState == TrackingObjectState.TOS_Model || mCurTrackingObjState == TrackingObjectState.TOS_Card);
        }
    }

    // 跟踪状态
    public TrackingObjectState mCurTrackingObjState = TrackingObjectState.TOS_Lost;

    // 跟踪区域
    public TrackableObject.TrackAeraInfo mCurTrackableAera = TrackableObject.TrackAeraInfo.None;

    // 跟踪目标类型转换
    public static TrackingObjectState TS2TOS(TrackableObject.TrackableStyle style)
    {
        // Any style not matched below, such as a value cast from outside the enum, keeps TOS_Lost.
        TrackingObjectState state = TrackingObjectState.TOS_Lost;
        if (style == TrackableObject.TrackableStyle.TS_Model)
            state = TrackingObjectState.TOS_Model;
        else if (style == TrackableObject.TrackableStyle.TS_Card)
            state = TrackingObjectState.TOS_Card;
        else if (style == TrackableObject.TrackableStyle.TS_Image)
            state = TrackingObjectState.TOS_Image;
        else if (style == TrackableObject.TrackableStyle.TS_EnvAR)
            state = TrackingObjectState.TOS_EnvAR;

        return state;
    }

    /// <summary>
    /// 目标名
    /// </summary>
    public string msTackableName = string.Empty;

    /// <summary>
    /// 清楚所有信息
    /// </summary>
    public void Clear()
    {
        // The area is left unchanged, so after a Clear, TrackableAeraName can still report the
        // previous target's area.
        msTackableName = string.Empty;
        mCurTrackingObjState = TrackingObjectState.TOS_Lost;
    }

    /// <summary>
    /// 从TrackableObject中创建
    /// </summary>
    /// <param name="obj">TrackableObject</param>
    public void FromTrackableObject(TrackableObject obj)
    {
        // The null check comes first and short-circuits, so IsTracked is never called on null.
        // IsTracked itself needs the tracking-state component on the GameObject.
        if (obj == null || !obj.IsTracked())
        {
            Clear();
            return;
        }

        // The name is taken from the tracked GameObject's name.
        this.msTackableName = obj.mTrackableObj.name;
        this.mCurTrackableAera = obj.mTrackableAera;
        this.mCurTrackingObjState = TS2TOS(obj.mTrackableType);
    }

    // 跟踪区域名
    public string TrackableAeraName
    {
        get 
        {
            // Each enum member maps to a lowercase string. For example, Sphere_Whole gives
            // "whole".
            if (mCurTrackableAera == TrackableObject.TrackAeraInfo.None)
            {
                return "none";
            }
            else if (mCurTrackableAera == TrackableObject.TrackAeraInfo.Sphere_Up)
            {
                return "up";
            }
            else if (mCurTrackableAera == TrackableObject.TrackAeraInfo.Sphere_Down)
            {
                return "down";
            }
            else if (mCurTrackableAera == TrackableObject.TrackAeraInfo.Sphere_Whole)
            {
                return "whole";
            }
            else 
            {
                // This is reached only by values outside the four enum members.
                return "Unknown";
            }
        }
    }
}
