/*
 * On Awake, copies the device ID from DeviceIDManager into deviceID, keeping any serialized value
 * when the returned ID is null or empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZXing;

/// <summary>
/// 基础信息收集
/// </summary>
public class BaseInfoCollection : MonoBehaviour
{

    /// <summary>
    /// 设备ID
    /// </summary>
    public string deviceID;

    private void Awake()
    {
        var id = DeviceIDManager.GetDeviceID();

        if (!string.IsNullOrEmpty(id))
        {
            deviceID = id;
        }

    }
}
