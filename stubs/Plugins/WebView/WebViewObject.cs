// Stand-in for unity-webview's WebViewObject (gree/unity-webview, global namespace): there is no native
// web view here. It keeps its callbacks, margins, visibility and the URLs it was asked to load (its
// history), says "[WebViewObject] LoadURL <url>" on the console and reports the page as loaded (progress
// 100, the ld callback called with the URL on the next frame).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback onJS, onError, onLoaded;
    private readonly List<string> history = new List<string>();
    private int left, top, right, bottom;
    private bool visibility;

    private string Url { get { return history.Count > 0 ? history[history.Count - 1] : null; } }

    public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
    {
        onJS = cb;
        onError = err;
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        history.Add(url);
        System.Console.WriteLine("[WebViewObject] LoadURL " + url);
        StartCoroutine(Loaded(url));
    }

    private IEnumerator Loaded(string url)
    {
        yield return null;
        onLoaded?.Invoke(url);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public void SetVisibility(bool v) { visibility = v; }

    public int Progress() { return history.Count > 0 ? 100 : 0; }

    public bool CanGoBack() { return history.Count > 1; }

    public void GoBack()
    {
        if (CanGoBack())
        {
            history.RemoveAt(history.Count - 1);
            System.Console.WriteLine("[WebViewObject] GoBack " + Url);
        }
    }
}
