/*
 * Exposes one read-only flag saying whether tracking is currently on.
 */
using UnityEngine;

public interface IDrariLorTrackingState
{
    bool IsTrackingOn { get; }
}
