// Stand-in for UnityMainThreadDispatcher (PimDeWitte's plug-in, global namespace): a MonoBehaviour
// that the project adds itself (Entry). Instance() finds it and throws when there is none, as the
// plug-in does; Enqueue may be called from any thread and its work runs in the dispatcher's Update.
// Coroutines are started on it with the MonoBehaviour's own StartCoroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<Action> executionQueue = new Queue<Action>();
    private static UnityMainThreadDispatcher instance;

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<UnityMainThreadDispatcher>();
        }
        if (instance == null)
        {
            throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added it to your scene.");
        }
        return instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (executionQueue)
        {
            executionQueue.Enqueue(() => StartCoroutine(action));
        }
    }

    public void Enqueue(Action action)
    {
        Enqueue(ActionWrapper(action));
    }

    private IEnumerator ActionWrapper(Action a)
    {
        a();
        yield return null;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        while (true)
        {
            Action next;
            lock (executionQueue)
            {
                if (executionQueue.Count == 0)
                {
                    return;
                }
                next = executionQueue.Dequeue();
            }
            next();
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        lock (executionQueue)
        {
            executionQueue.Clear();
        }
    }
}
