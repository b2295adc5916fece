/*
 * Finds an AR anchor pose at the screen centre for ARKit, and falls back to a point along the
 * camera ray when no plane is hit. GetAnchorTransform converts the centre pixel to viewport
 * coordinates and tries two hit-test types in order. HitTestWithResultType writes the first hit
 * into the shared mAnchorTransform field. On a miss that field is replaced by AnchorFinderHelper's
 * default result, so its status tells callers whether a plane was found. Start and Stop only yield
 * one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.iOS;

public class ARKitAnchorFinder : IAnchorFinder
{
    /// <summary>
    /// Holds the last result: a hit overwrites its fields, a miss replaces it, and
    /// GetAnchorTransform returns it either way.
    /// </summary>
    private AnchorFindResult mAnchorTransform = new AnchorFindResult();

    /// <summary>
    /// 射线最大距离
    /// </summary>
    public float maxRayDistance = 30000.0f;

    /// <summary>
    /// 碰撞检测层
    /// </summary>
    public LayerMask collisionLayer = 1024;

    public ARKitAnchorFinder() { }

    public IEnumerator Start()
    {
        yield return null;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public IEnumerator Stop()
    {
        yield return null;
    }

    /// <summary>
    /// 得到锚点位置
    /// </summary>
    public AnchorFindResult GetAnchorTransform(Camera camera)
    {
        // Integer division picks the centre pixel, e.g. a 1125×2436 screen gives (562, 1218).
        Vector3 screenPosition = new Vector3(Screen.width / 2, Screen.height / 2);

        bool hitTest = false;
        // ARKit hit tests take normalized 0–1 viewport coordinates, not pixels.
        Vector3 p = camera.ScreenToViewportPoint(screenPosition);
        ARPoint point = new ARPoint
        {
            x = p.x,
            y = p.y
        };

        // prioritize reults types
        ARHitTestResultType[] resultTypes = {
                ARHitTestResultType.ARHitTestResultTypeExistingPlaneUsingExtent,//使用扩展点Extent(适合大面积平面,性能损耗大)
                ARHitTestResultType.ARHitTestResultTypeEstimatedHorizontalPlane,//使用检测到的水平平面(查找小平面)
            };

        // Tries the extent-based plane test first and only falls back to the estimated horizontal
        // plane if that finds nothing.
        foreach (ARHitTestResultType resultType in resultTypes)
        {
            if (HitTestWithResultType(point, resultType))
            {
                hitTest = true;
                break;
            }
        }

        if (!hitTest)
        {
            //1.从相机位置向screenPosition发射一条射线
            mAnchorTransform = AnchorFinderHelper.GetDefaultTransformForRay(screenPosition, camera);
        }

        return mAnchorTransform;
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    bool HitTestWithResultType(ARPoint point, ARHitTestResultType resultTypes)
    {
        // No hit test runs while the AR manager is stopped or no session exists, so the caller
        // uses the ray point instead.
        if (!EnvARManager.Default.IsRunning)
        {
            return false;
        }

        UnityARSessionNativeInterface session = UnityARSessionNativeInterface.GetARSessionNativeInterface();
        if (session == null)
        {
            return false;
        }

        List<ARHitTestResult> hitResults = session.HitTest(point, resultTypes);
        if (hitResults.Count > 0)
        {
            // Only the first result is used, because the method returns inside the first pass of
            // the loop.
            foreach (var hitResult in hitResults)
            {
                Debug.Log("Got hit!");

                mAnchorTransform.Position = UnityARMatrixOps.GetPosition(hitResult.worldTransform);
                mAnchorTransform.Rotation = UnityARMatrixOps.GetRotation(hitResult.worldTransform);
                mAnchorTransform.Status = AnchorFinderStatus.Found;

                Debug.Log(string.Format("x:{0:0.######} y:{1:0.######} z:{2:0.######}",
                   mAnchorTransform.Position.x, mAnchorTransform.Position.y, mAnchorTransform.Position.z));

                return true;
            }
        }
        return false;
    }

}
