// Stand-in for UniRx (neuecc): ReactiveProperty<T>, the Subscribe(Action<T>)
// extension and ObserveOnMainThread. As in UniRx, subscribing hands over the current value first and
// then every change of Value; setting an equal value notifies nobody; disposing the subscription stops
// it. ObserveOnMainThread queues each value and delivers it on the next frame's tick (PluginRunner),
// from whatever thread it was pushed.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>
    {
        private T value;
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                IObserver<T>[] current;
                lock (observers)
                {
                    current = observers.ToArray();
                }
                foreach (var o in current)
                {
                    o.OnNext(value);
                }
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            lock (observers)
            {
                observers.Add(observer);
            }
            observer.OnNext(value);
            return new Subscription(() =>
            {
                lock (observers)
                {
                    observers.Remove(observer);
                }
            });
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    internal sealed class Subscription : IDisposable
    {
        private Action dispose;
        public Subscription(Action dispose) { this.dispose = dispose; }
        public void Dispose()
        {
            dispose?.Invoke();
            dispose = null;
        }
    }

    internal sealed class ActionObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) { onNext(value); }
        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }
    }

    /// <summary>An observable that hands each value of its source to the frame loop.</summary>
    internal sealed class MainThreadObservable<T> : IObservable<T>
    {
        private static readonly Queue<Action> queue = new Queue<Action>();
        private readonly IObservable<T> source;

        static MainThreadObservable()
        {
            UnityEngine.StandIn.Engine.Resetting += () => { lock (queue) { queue.Clear(); } };
        }

        public MainThreadObservable(IObservable<T> source) { this.source = source; }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            bool disposed = false;
            // Only values are passed on. A completion from the source is dropped, and an error is
            // thrown on the thread that pushed it. UniRx's ObserveOnMainThread delivers OnError
            // and OnCompleted on the main thread as well.
            var inner = source.Subscribe(new ActionObserver<T>(v =>
            {
                lock (queue)
                {
                    queue.Enqueue(() => { if (!disposed) observer.OnNext(v); });
                }
            }));
            PluginRunner.Use(Drain);
            return new Subscription(() => { disposed = true; inner.Dispose(); });
        }

        private static void Drain()
        {
            while (true)
            {
                Action next;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    next = queue.Dequeue();
                }
                next();
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }
    }

    public static class Observable
    {
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return new MainThreadObservable<T>(source);
        }
    }
}
