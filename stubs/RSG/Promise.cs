// Stand-in for the RSG promise library's Promise: a promise without a value that its owner resolves or rejects.
using System;

namespace RSG
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class Promise : IPromise
    {
        // Raised when a promise is rejected and nothing waits on it (no Then or Catch attached).
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private readonly Settlement<object> settlement = new Settlement<object>();

        internal static void ReportUnhandled(Exception exception)
        {
            if (UnhandledException != null)
            {
                UnhandledException(null, new ExceptionEventArgs(exception));
            }
        }

        public static IPromise Resolved()
        {
            Promise promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public void Resolve()
        {
            settlement.Resolve(null);
        }

        public void Reject(Exception ex)
        {
            settlement.Reject(ex);
        }

        public void ReportProgress(float progress)
        {
            // Nobody in the game listens to progress, so there is no one to tell.
        }

        public IPromise Then(Action onResolved)
        {
            Promise result = new Promise();
            settlement.Await(v =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                result.Resolve();
            }, result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            Promise result = new Promise();
            settlement.Await(v => result.Resolve(), ex =>
            {
                try
                {
                    onRejected(ex);
                }
                catch (Exception inner)
                {
                    result.Reject(inner);
                    return;
                }
                result.Resolve();
            });
            return result;
        }
    }
}
