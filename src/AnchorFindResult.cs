/*
 * Holds the result of one anchor query: a pose and the finder's status.
 */
using UnityEngine;

public class AnchorFindResult
{
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public AnchorFinderStatus Status { get; set; }
}
