using UnityEngine;

/// <summary>
/// Gives this install one device id: made once as a new GUID, kept in PlayerPrefs, and sent to the
/// server with every request, so the server can count the devices bound to a product.
/// </summary>
public static class DeviceIDManager
{
    private const string DeviceIDKey = "DeviceID";
    private static string deviceID;

    public static string GetDeviceID()
    {
        if (string.IsNullOrEmpty(deviceID))
        {
            deviceID = PlayerPrefs.GetString(DeviceIDKey, string.Empty);
            if (string.IsNullOrEmpty(deviceID))
            {
                deviceID = System.Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DeviceIDKey, deviceID);
                PlayerPrefs.Save();
            }
        }
        return deviceID;
    }
}
