/*
 * Registers its game object as a notebook attachment for a location once the locations service has
 * finished loading, and hides the object right away.
 */
using System.Collections;
using UnityEngine;

public class AttachmentModel : MonoBehaviour
{
    public string LocationId = string.Empty;
    public string FileName = string.Empty;

    private void Awake()
    {
        // The coroutine runs on the dispatcher because deactivating this object on the next line
        // would stop coroutines the object owns.
        UnityMainThreadDispatcher.Instance().StartCoroutine(pushAttachment());
        this.gameObject.SetActive(false);
    }

    IEnumerator pushAttachment()
    {
        yield return new WaitUntil(() => DordeZo.Services.LocationsService.Default.LocationState == DordeZo.Services.ServiceState.Finished);
        DordeZo.Services.LocationsService.Default.PushNotebookAttachmentObject("moon", LocationId, FileName, this.gameObject);
    }
}
