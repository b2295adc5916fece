/*
 * Reads a file from Unity's StreamingAssets folder with a WWW request, either into the instance
 * property CurrentData or, through the static LoadData, into a callback. Both hand back
 * coroutines: nothing loads until the caller runs the iterator, and a failed request delivers null
 * instead of bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


using UnityEngine;

class StreamingAssetsLoader
{
    public byte[] CurrentData { get; private set; }
    //---------------------------
    //---------------------------
    private IEnumerator _loadByWWW( string file )
    {
        // Cleared first so a failed or unfinished load never shows an earlier file's bytes.
        CurrentData = null;
        String path = Path.Combine( Application.streamingAssetsPath, file );
        if ( !path.Contains( "://" ) ) path = "file://" + path;
        using ( WWW www = new WWW( path ) )
        {
            yield return www;
            // Any non-empty error gives null rather than partial bytes.
            byte[] data = string.IsNullOrEmpty( www.error ) ? www.bytes : null;
            CurrentData = data;
        }
    }
    //---------------------------
    private IEnumerator _loadByFile( string file )
    {
        CurrentData = null;

        String path = Path.Combine( Application.streamingAssetsPath, file );
        byte[] data = null;
        if(File.Exists(path))
        {
            data = File.ReadAllBytes( path );
        }

        CurrentData = data;
        yield break;
    }

    public IEnumerator Load( string file)
    {
        IEnumerator iter = null;
        // Returns the iterator without running it; CurrentData is set only after the caller has
        // driven it to the end, for example with StartCoroutine.
        iter = _loadByWWW(file);
        return iter;

    }

    //---------------------------
    //---------------------------
    private static IEnumerator _loadByWWW(string file, Action<byte[]> callback)
    {
        String path = Path.Combine( Application.streamingAssetsPath, file );
        if ( !path.Contains( "://" ) ) path = "file://" + path;
        using ( WWW www = new WWW( path ) )
        {
            yield return www;
            byte[] data = string.IsNullOrEmpty( www.error ) ? www.bytes : null;
            if ( callback != null )
            {
                callback( data );
            }
        }
    }
    //---------------------------
    private static IEnumerator _loadByFile( string file, Action<byte[]> callback )
    {
        String path = Path.Combine( Application.streamingAssetsPath, file );
        byte[] data = null;
        if ( File.Exists( path ) )
        {
            data = File.ReadAllBytes( path );
        }
        if ( callback != null )
        {
            callback( data );
        }
        yield break;
    }
    //---------------------------
    //---------------------------
    public static IEnumerator LoadData( string file, Action<byte[]> callback )
    {
        // Yielding the inner iterator makes Unity run it as a nested coroutine, so this finishes
        // only after the download and the callback.
        yield return _loadByWWW( file, callback );

    }
    //---------------------------
    //---------------------------
}
