/*
 * Test anchor finder that returns a fixed pose with a status that follows MockController's Found
 * toggle; Start and Stop finish at once.
 */
using System.Collections;
using UnityEngine;

public class MockAnchorFinder : IAnchorFinder
{
    public AnchorFindResult GetAnchorTransform(Camera camera)
    {
        // Requires MockController.Default, which MockController.Start assigns.
        var mc = MockController.Default;
        return new AnchorFindResult
        {
            Position = new Vector3(11.85156f, -165.9146f, 368.3403f),
            Rotation = Quaternion.Euler(-0.012f, -18.884f, 0.016f),
            Status = mc.Found ? AnchorFinderStatus.Found : AnchorFinderStatus.NotReady
        };
    }

    public IEnumerator Start()
    {
        yield break;
    }

    public IEnumerator Stop()
    {
        yield break;
    }
}
