/*
 * Points TTUIPage's synchronous UI loader at Resources.Load, once; any later Bind call does
 * nothing.
 */
using UnityEngine;

public class TTUIBind : MonoBehaviour {

    static bool isBind = false;
    public static void Bind()
    {
        if (!isBind)
        {
            isBind = true;

            TTUIPage.delegateSyncLoadUI = Resources.Load;
        }
    }
}
