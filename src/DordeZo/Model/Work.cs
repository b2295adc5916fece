/*
 * A small promise type: Work<T> is finished by Resolve or Reject, and one continuation, set by
 * EndWith or Then, runs when it finishes, or at once if it already has. Then chains works into a
 * new Work whose outcome copies the one the continuation returns. ToUIThread moves the
 * continuation onto the Unity main thread through UnityMainThreadDispatcher. WorkHelpers wraps
 * Begin/End stream reads and web requests in this type.
 */
using System;
using System.IO;
using System.Net;
using DordeZo.Services;

namespace DordeZo.Model
{
    public class Work
    {
        /// <summary>
        /// Defer gives a pending work for the caller to finish. From and FromError return works
        /// that are already finished, so a handler added later runs immediately.
        /// </summary>
        public static Work<T> Defer<T>() { return new Work<T>(); }

        public static Work<T> From<T>(T result)
        {
            var task = Defer<T>();
            task.Resolve(result);
            return task;
        }

        public static Work<T> FromError<T>(string message) { return FromError<T>(new Exception(message)); }

        public static Work<T> FromError<T>(Exception ex)
        {
            var task = Defer<T>();
            task.Reject(ex);
            return task;
        }
    }

    public class Work<T> : IDisposable
    {
        /// <summary>
        /// Only one continuation is held: each EndWith or Then call replaces the previous one, so
        /// two handlers on the same work do not both run.
        /// </summary>
        Action OnEnd;

        public bool IsFinished { get; private set; }

        public bool IsCanceled { get; private set; }

        public bool HasError { get; private set; }

        public T Item { get; private set; }

        public Exception Error { get; private set; }

        private bool ShouldSwitchToUI;

        /// <summary>
        /// Cancel only stops the continuation; the work still records its result or error. With
        /// ToUIThread set, the handler is queued for the main thread; otherwise it runs on the
        /// calling thread.
        /// </summary>
        void RunOnEnd()
        {
            if (IsCanceled)
                return;

            if (ShouldSwitchToUI)
            {
                UnityMainThreadDispatcher.Instance().Enqueue(OnEnd);
            }
            else
            {
                OnEnd();
            }
        }

        public void Resolve(T item)
        {
            Item = item;
            IsFinished = true;
            HasError = false;
            if (OnEnd != null)
                RunOnEnd();
        }

        public void Cancel()
        {
            IsCanceled = true;
        }

        public void Reject(Exception error)
        {
            Error = error;
            IsFinished = true;
            HasError = true;
            if (OnEnd != null)
                RunOnEnd();
        }

        /// <summary>
        /// If the work has already finished, the handler runs right away, so it does not matter
        /// whether Resolve or EndWith comes first.
        /// </summary>
        public void EndWith(Action<Work<T>> handler)
        {
            OnEnd = () => handler(this);
            if (IsFinished)
                RunOnEnd();
        }

        /// <summary>
        /// The continuation receives this work even when it has an error, so checking HasError is
        /// up to the continuation. The returned work copies the error or item of the work the
        /// continuation returns.
        /// </summary>
        public Work<R> Then<R>(Func<Work<T>, Work<R>> then)
        {
            var task = Work.Defer<R>();
            OnEnd = () =>
            {
                if (then != null)
                    then(this).EndWith((ritask) =>
                    {
                        if (ritask.HasError)
                            task.Reject(ritask.Error);
                        else task.Resolve(ritask.Item);
                    });
            };
            if (IsFinished)
                RunOnEnd();

            return task;
        }

        /// <summary>
        /// Returns this for chaining, as in work.ToUIThread().EndWith(...). The flag is read when
        /// the handler runs, so it must be set before that moment.
        /// </summary>
        public Work<T> ToUIThread()
        {
            ShouldSwitchToUI = true;
            return this;
        }

        /// <summary>
        /// Wraps a value-returning continuation: its result becomes a resolved work, and an
        /// exception it throws becomes a rejected one. For example, work.Then(w =&gt;
        /// w.Item.Length) gives a Work&lt;int&gt;.
        /// </summary>
        public Work<R> Then<R>(Func<Work<T>, R> then)
        { 
            return Then((rit) =>
            {
                try
                {
                    return Work.From<R>(then(rit));
                }
                catch (Exception e)
                {
                    var task = Work.Defer<R>();
                    task.Reject(e);
                    return task;
                }
            });
        }

        /// <summary>
        /// Clears only Item; the finished and error flags remain.
        /// </summary>
        public void Dispose()
        {
            Item = default(T);
        }
    }

    public static class WorkHelpers
    {
        /// <summary>
        /// 스트림에서 데이타를 읽는다.
        /// </summary>
        public static Work<byte[]> WReadAllBytes(this Stream stream, int offset, int length)
        {
            var logger = IoC.Get<LoggerService>();

            var task = new Work<byte[]>();

            // Fills bytes from index offset up to length in chunks of at most 65536 bytes, leaving
            // the first offset entries zero. For length 100000 and offset 0, the reads ask for
            // 65536 and then 34464 bytes.
            var bytes = new byte[length];
            var tempBytes = new byte[1024 * 64];
            logger.LogMessage(DateTime.Now.Ticks + " : Start Read T ");
            try
            {
                // Declared before it is assigned so that the callback can call readTask again for
                // the next chunk.
                Action readTask = null;
                readTask = delegate
                {
                    stream.BeginRead(tempBytes, 0, Math.Min(tempBytes.Length, length - offset), delegate(System.IAsyncResult result)
                    {
                        var readLength = stream.EndRead(result);

                        // Each read asks for no more than the bytes still missing, so the copy
                        // stays within bytes.
                        Array.Copy(tempBytes, 0, bytes, offset, readLength);
                        offset += readLength;

                        // A zero-length read, which means end of stream, rejects the work if the
                        // data is short.
                        if (offset >= length)
                        {
                            logger.LogMessage(DateTime.Now.Ticks + " : End Read ");
                            task.Resolve(bytes);
                        }
                            
                        else if (readLength == 0)
                            task.Reject(new EndOfStreamException());
                        else
                            readTask();
                    }, stream);

                };

				readTask();
            }
            catch (Exception e)
            {
                task.Reject(e);
            }

            return task;
        }
    

        /// <summary>
        /// 웹스트림을 가져온다.
        /// </summary>
        public static Work<WebResponse> WGetResponse(this WebRequest request)
        {
            // Resolve runs in the request's completion callback, so without ToUIThread the
            // continuation runs on that callback's thread.
            var task = new Work<WebResponse>();

            var logger = IoC.Get<LoggerService>();

            try
            {
                logger.LogMessage("Start Req T: " + DateTime.Now.Ticks);
				request.BeginGetResponse(delegate(System.IAsyncResult result)
				{
                    // A failure in EndGetResponse here rejects the task.
                    if (result.IsCompleted == true)
					{
					    WebResponse response;
					    try
					    {
					        response = request.EndGetResponse(result);
					    }
					    catch (Exception ex)
					    {
					        task.Reject(ex);
					        return;
					    }
					    logger.LogMessage("End Res T: " + DateTime.Now.Ticks);
					    task.Resolve(response);
					}
					else
					{
					    // Rejects with a message-less exception when the result reports that it is
					    // not completed.
					    task.Reject(new Exception());
					}
				}, request);
            }
            catch (Exception e)
            {

                // A failure while starting the request writes a note to the console and rejects
                // the work.
                Console.Write("Error loading req");
                task.Reject(e);
            }

            return task;
        }
    }
}
