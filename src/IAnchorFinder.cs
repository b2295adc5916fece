/*
 * Anchor-finding contract: Start and Stop run as coroutines; results are queried per camera.
 */
using System.Collections;
using UnityEngine;

public interface IAnchorFinder
{
    IEnumerator Start();
    IEnumerator Stop();
    AnchorFindResult GetAnchorTransform( Camera camera );
}
