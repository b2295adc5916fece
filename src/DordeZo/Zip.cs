/*
 * Extracts every file entry of a zip archive into a target directory, optionally with a password.
 * It reads entries in archive order with SharpZipLib's ZipInputStream, creates each file's folders
 * as needed, and copies its bytes in 2048-byte chunks, replacing or keeping existing files
 * according to overWrite.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

namespace DordeZo
{
    public static class Zip
    {

        /// <summary>
        /// 解压功能(解压压缩文件到指定目录)
        /// </summary>
        /// <param name="zipedFile">压缩文件</param>
        /// <param name="strDirectory">解压文件目录</param> 
        /// <param name="password">解压密码</param>
        /// <param name="overWrite">是否覆盖已存在的文件</param> 
        public static bool UnZip(string zipedFile, string strDirectory, string password = "", bool overWrite = true)
        {
            // A missing archive is reported on the console and returns false before any directory
            // is touched.
            if (!File.Exists(zipedFile))
            {
                Console.WriteLine("Cannot find file '{0}'", zipedFile);
                return false;
            }
            // An empty target means the process's current directory, so entries are written
            // relative to it.
            if (strDirectory == string.Empty)
            {
                strDirectory = Directory.GetCurrentDirectory();
            }
            if (!strDirectory.EndsWith("/"))
            {
                strDirectory += "/";
            }

            using (ZipInputStream zipfiles = new ZipInputStream(File.OpenRead(zipedFile)))
            {
                zipfiles.Password = password;//解压密码

                ZipEntry theEntry;
                while ((theEntry = zipfiles.GetNextEntry()) != null)
                {
                    string directoryName = string.Empty;
                    string pathToZip = string.Empty;
                    pathToZip = theEntry.Name;

                    if (pathToZip != string.Empty)
                    {
                        directoryName = Path.GetDirectoryName(pathToZip) + "\\";
                    }

                    string fileName = Path.GetFileName(pathToZip);

                    // Entries whose name ends in a folder separator have no file name and are
                    // skipped; folders are made only by CreateDirectory when a file inside them is
                    // written, so empty folders in the archive are not created.
                    if (fileName != string.Empty)
                    {
                        string filePath = Path.Combine(strDirectory, pathToZip);
                        // Writes when the file is new or overWrite is true; otherwise the entry's
                        // data is left unread and GetNextEntry moves past it.
                        if ((File.Exists(filePath) && overWrite == true) == true || (File.Exists(filePath) == false))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                            using (FileStream streamWriter = File.Create(filePath))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    // Read returns 0 at the end of the current entry, not of the
                                    // whole archive, which ends this copy loop.
                                    size = zipfiles.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                streamWriter.Close();
                            }
                        }
                    }
                }
                zipfiles.Close();
            }
            return true;
        }
    }
}
