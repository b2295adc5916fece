/*
 * Runs queued actions on a single worker thread that starts when the shared Instance is created.
 * Push may be called from any thread. Every 60 ms the worker drains the whole queue under the same
 * lock, so actions run in the order they were pushed, and callers of Push wait while a batch is
 * running.
 */
using System;
using System.Collections.Generic;
using System.Threading;


class BackgroundThreadDispatcher
{
    private Queue<Action> _executionQueue = new Queue<Action>();

    private Thread myThread;
    private bool isRunning;

    public static readonly BackgroundThreadDispatcher Instance = new BackgroundThreadDispatcher();

    BackgroundThreadDispatcher()
    {
        isRunning = true;
        myThread = new Thread(new ThreadStart(threadFunction));
        myThread.Start();
    }

    ~BackgroundThreadDispatcher()
    {
        isRunning = false;
        myThread.Join();
    }

    void threadFunction()
    {
        while (isRunning)
        {
            Thread.Sleep(60);
            Run();

        }
    }

    void Run()
    {
        lock (_executionQueue)
        {
            while (_executionQueue.Count > 0)
            {
                // An exception thrown by an action is caught here, so the thread keeps running.
                try
                {
                    // The lock stays held while the action runs. Monitor locks are reentrant, so
                    // an action can call Push on this thread without blocking.
                    _executionQueue.Dequeue().Invoke();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }
    }

    public void Push(Action act)
    {
        lock (_executionQueue)
        {
            _executionQueue.Enqueue(act);
        }
    }
}
