/*
 * Buffers log lines in a locked queue and writes them to a file only when WriteLog is called.
 * Error and Log are static shortcuts to the shared Default instance. Files live in a "log" folder
 * under StorageService's root, one per local date. ClearOldLog removes files older than seven
 * days. File deletion and appending are pushed to BackgroundThreadDispatcher instead of being done
 * by the caller.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DordeZo.Services
{
    public class LoggerService
    {
        public static readonly LoggerService Default = new LoggerService();

        /// <summary>
        /// Shared by the logging methods and WriteLog; every access locks on the queue itself.
        /// </summary>
        private Queue<string> logQueue = new Queue<string>();

        public LoggerService()
        {
        }

        public static void Error(string message, System.Exception ex = null)
        {
            Default.LogError(message, ex);
        }

        public static void Log(params string[] message)
        {
            // Parts are joined with spaces: Log("a", "b") queues "Log:a b\n".
            Default.LogMessage(string.Join(" ", message));
        }

        private void pushLog(string log)
        {
            lock (logQueue)
            {
                logQueue.Enqueue(log);
            }
        }

        public void LogError(string message, System.Exception ex)
        {
            string log = "Error:" + message;
            if (ex != null)
                log += "\n" + ex.Message + "\n" + ex.StackTrace + "\n";
            // Every entry ends with a newline. With an exception, its message and stack trace
            // follow on their own lines.
            pushLog(ex != null ? log : log + "\n");
        }

        public void LogMessage(string message)
        {
            string log = "Log:" + message + "\n";
            pushLog(log);
        }

        /// <summary>
        /// Creates the storage root and its log subfolder when missing, then returns the log folder
        /// path.
        /// </summary>
        private string logFolderPath()
        {
            string path = StorageService.Default.RootFolder;

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            path = path + "/log";
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        public void ClearOldLog()
        {
            string folder = logFolderPath();

            string[] paths = Directory.GetFiles(folder);
            // Nothing is deleted while the folder holds seven or fewer files, however old they
            // are.
            if (paths.Length <= 7)
                return;

            foreach (string path in paths)
            {
                // 清除七天前的Log文件
                var date = File.GetCreationTime(path);
                var now = System.DateTime.Now;
                // Age is measured from the creation time: a file 7.5 days old is deleted, and one
                // exactly 7 days old is kept.
                if ((now - date).TotalDays > 7)
                {
                    BackgroundThreadDispatcher.Instance.Push(() =>
                    {
                        File.Delete(path);
                    });
                }

            }
        }

        public string logFilesPath()
        {
            var logFolderPath1 = logFolderPath();
            // Each entry goes to the file for today's date, so all writes on one day append to the
            // same file.
            var dateName = System.DateTime.Now.ToString("yyyy-MM-dd");
            var logFilePath = logFolderPath1 + "/" + dateName + ".log";
            return logFilePath;
        }

        public void WriteLog()
        {
            string texts = string.Empty;

            // The queue is drained under the lock, and entries are joined in the order they were
            // queued.
            lock (logQueue)
            {
                while (logQueue.Count > 0)
                {
                    string log = logQueue.Dequeue();
                    texts += log;
                }
            }

            // The append happens later on the background thread; an empty queue still appends an
            // empty string.
            BackgroundThreadDispatcher.Instance.Push(() =>
            {
                var logFilePath = logFilesPath();
                File.AppendAllText(logFilePath, texts);
            });
        }

        public void CommitLog()
        {
        }
    }
}
