/*
 * Logs a session through LoggerService: Start schedules writeLog every WriteLogRepeatSecond
 * seconds after a 30-second delay, records the start time and device id, and then clears old logs.
 */
using System;
using UnityEngine;

public class LogManager : MonoBehaviour
{
    public int WriteLogRepeatSecond = 120;

    private void startLog()
    {
        DateTime startTime = DateTime.Now;
        string time = startTime.ToLongTimeString();
        DordeZo.Services.LoggerService.Default.LogMessage("Start Time: " + time);
        {
            string uid = DeviceIDManager.GetDeviceID();
            DordeZo.Services.LoggerService.Default.LogMessage("User: " + uid);
        }
    }

    private void Start()
    {
        // InvokeRepeating finds writeLog by its name string, so renaming that method stops the
        // periodic writes without any error.
        InvokeRepeating("writeLog", 30, WriteLogRepeatSecond);
        startLog();

        DordeZo.Services.LoggerService.Default.ClearOldLog();
    }
    private void writeLog()
    {
        DordeZo.Services.LoggerService.Default.WriteLog();
    }
    private void commitLog()
    {
        DordeZo.Services.LoggerService.Default.CommitLog();
    }
}
