// Stand-in for the project's iOS photo-album bridge (IOSAlbumCamera, a native plug-in): saving to the
// photo album copies the image file into an "Album" folder under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public class IOSAlbumCamera
{
    public static bool iosSaveImageToPhotosAlbum(string readAddr)
    {
        try
        {
            string album = Path.Combine(Application.persistentDataPath, "Album");
            Directory.CreateDirectory(album);
            File.Copy(readAddr, Path.Combine(album, Path.GetFileName(readAddr)), true);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("[IOSAlbumCamera] cannot save " + readAddr + ": " + e.Message);
            return false;
        }
    }
}
