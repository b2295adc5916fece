/*
 * Builds a fallback anchor result: a point 800 units along the camera ray through a screen
 * position, with a default rotation and a Finding status.
 */
using UnityEngine;

public class AnchorFinderHelper
{
    public static AnchorFindResult GetDefaultTransformForRay(Vector3 screenPosition, Camera camera)
    {
        //1.从相机位置向screenPosition发射一条射线
        Ray ray = camera.ScreenPointToRay(screenPosition);
        Vector3 point = ray.GetPoint(800);
        return new AnchorFindResult
        {
            Position = point,
            Rotation = new Quaternion(),
            Status = AnchorFinderStatus.Finding
        };
    }
}
