// Stand-in helper (no Unity counterpart): the hidden per-frame tick shared by the plug-in stand-ins
// (DOTween's tweens, EasyTouch's gestures, UniRx's main-thread queue), as each real plug-in runs its
// own hidden MonoBehaviour. The runner object is made on first use and again at the first frame after
// Engine.Reset destroyed it; Reset also raises Engine.Resetting, on which each plug-in clears its static
// state.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class PluginRunner : MonoBehaviour
{
    private static PluginRunner instance;
    private static readonly List<Action> ticks = new List<Action>();

    static PluginRunner()
    {
        // After Engine.Reset destroyed the runner, the next frame makes it again (ticks stay known,
        // e.g. a project singleton's ObserveOnMainThread subscription outlives a reset).
        UnityEngine.StandIn.Engine.FrameStarting += Ensure;
    }

    /// <summary>Adds a tick (once) and makes sure a runner object exists to call it each frame.</summary>
    public static void Use(Action tick)
    {
        if (!ticks.Contains(tick))
        {
            ticks.Add(tick);
        }
        Ensure();
    }

    private static void Ensure()
    {
        if (instance == null)
        {
            var go = new GameObject("[PluginRunner]");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PluginRunner>();
        }
    }

    private void Update()
    {
        foreach (var tick in ticks.ToArray())
        {
            try
            {
                tick();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
