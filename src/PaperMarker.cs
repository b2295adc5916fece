/*
 * Runs the child Animator while the item is centered and freezes it on its current frame
 * otherwise.
 */
using UnityEngine;

public class PaperMarker : SelectItem
{
    protected override void OnCenter()
    {
        Animator animator = GetComponentInChildren<Animator>();
        animator.speed = 1;
    }

    protected override void OnNotCenter()
    {
        Animator animator = GetComponentInChildren<Animator>();
        animator.speed = 0;
    }
}
