/*
 * Game lifecycle stages; Default is zero, so unset fields start there.
 */
using UnityEngine;

public enum GameState
{
    Default,
    Inited,
    Playing,
    Paused,
    Finished,
    Unknown
}
