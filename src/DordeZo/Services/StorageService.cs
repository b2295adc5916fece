/*
 * Stores data under Application.persistentDataPath in two ways: as JSON objects in "<key>.data"
 * files, and as raw byte or text files at relative paths. Save serializes with Json.NET and logs
 * failures instead of throwing, while Get returns a caller-given default when no file exists.
 * Default is a shared instance, and every new instance creates the root folder if it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;

namespace DordeZo.Services
{
    public class StorageService
    {
        LoggerService logger;

        public static readonly StorageService Default = new StorageService();

        protected static readonly Dictionary<string, string> Storage = new Dictionary<string, string>();

        public string RootFolder = Application.persistentDataPath + "/";

        public StorageService()
        {
            logger = LoggerService.Default;
            if (!Directory.Exists(RootFolder))
            {
                Directory.CreateDirectory(RootFolder);
            }
        }

        public void Save<T>(string key, T value)
        {
            try
            {
                var json = JsonConvert.SerializeObject(value);
                var localpath = GetLocalPath(key + ".data");
                File.WriteAllText(localpath, json);
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so callers get no signal that the save
                // failed.
                logger.LogError("Faild to Serialize Object", ex);
            }
        }

        public T Get<T>(string key)
        {
            // default(T) is null for reference types and zero for numbers, so a missing key can't
            // be told apart from a stored default.
            return Get(key, default(T));
        }

        public T Get<T>(string key, T defaultValue)
        {
            var localpath = GetLocalPath(key + ".data");
            if (File.Exists(localpath))
            {
                var strjson = File.ReadAllText(localpath);
                // A file with malformed JSON makes DeserializeObject throw, and nothing here
                // catches it.
                var result = JsonConvert.DeserializeObject<T>(strjson);
                return result;
            }
            return defaultValue;
        }

        public void DeleteData(string key)
        {
            var localpath = GetLocalPath(key + ".data");
            if (!File.Exists(localpath))
            {
                // Deleting a key that has no file does nothing.
                return;
            }
            File.Delete(localpath);
        }

        public void SaveFile(string path, byte[] content)
        {
            // path is relative to RootFolder. If path is rooted, Path.Combine returns it
            // unchanged.
            string localPath = Path.Combine(RootFolder, path);
            FileInfo fileInfo = new FileInfo(localPath);
            // Missing parent folders are created, so nested paths such as "a/b/c.bin" can be
            // written.
            if (!fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }
            logger.LogMessage("Save Cache: " + localPath);
            File.WriteAllBytes(localPath, content);
        }

        public byte[] GetFile(string path)
        {
            string localPath = Path.Combine(RootFolder, path);
            FileInfo fileInfo = new FileInfo(localPath);
            if (!fileInfo.Exists)
            {
                // A missing file gives an empty array rather than null, so callers check Length.
                return new byte[] { };
            }
            logger.LogMessage("From Cache: " + localPath);
            int count = (int) fileInfo.Length;

            return File.ReadAllBytes(localPath);
        }

        public string GetString(string path, System.Text.Encoding encoding = null)
        {
            // UTF-8 is used when no encoding is passed.
            encoding = encoding ?? System.Text.Encoding.UTF8;
            string localPath = Path.Combine(RootFolder, path);
            FileInfo fileInfo = new FileInfo(localPath);
            if (!fileInfo.Exists)
            {
                return string.Empty;
            }
            logger.LogMessage("From Cache: " + localPath);
            int count = (int)fileInfo.Length;
            return File.ReadAllText(localPath, encoding);
        }

        public bool ExistFile(string path)
        {
            string localPath = Path.Combine(RootFolder, path);
            logger.LogMessage("Check Exist: " + localPath);
            return File.Exists(localPath);
        }

        public string GetLocalPath(string path, bool asFileUrl = false)
        {
            string localPath = Path.Combine(RootFolder, path);
            if (asFileUrl)
            {
                return new Uri(localPath).AbsoluteUri;
            }
            return localPath;
        }

        public string MediaHost
        {
            get
            {
                // Reads a value saved under the key "MediaHost" by Save, or null if none exists.
                return Get<string>("MediaHost");
            }
        }

        public DateTime LastSaveTime(string key)
        {
            string localPath = GetLocalPath(key + ".data");

            if (!File.Exists(localPath))
            {
                // DateTime.MaxValue stands for a missing file. Otherwise the write time is
                // returned in UTC.
                return DateTime.MaxValue;
            }

            DateTime lastTime = File.GetLastWriteTimeUtc(localPath);

            return lastTime;
        }
    }
}
