// Stand-in for the RSG promise library's Promise: a promise without a value that its owner resolves or rejects.
using System;
using System.Collections.Generic;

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

        // Resolves when every promise has resolved; rejects with the first rejection.
        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        public static IPromise All(IEnumerable<IPromise> promises)
        {
            Promise result = new Promise();
            List<IPromise> list = new List<IPromise>(promises);
            int remaining = list.Count;
            if (remaining == 0)
            {
                result.Resolve();
                return result;
            }
            foreach (IPromise promise in list)
            {
                promise.Then(() =>
                {
                    remaining--;
                    if (remaining == 0 && result.settlement.IsPending)
                    {
                        result.Resolve();
                    }
                }).Catch(ex =>
                {
                    if (result.settlement.IsPending)
                    {
                        result.Reject(ex);
                    }
                });
            }
            return result;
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

        public IPromise Then(Func<IPromise> onResolved)
        {
            Promise result = new Promise();
            settlement.Await(v =>
            {
                try
                {
                    onResolved().Then(() => result.Resolve()).Catch(ex => result.Reject(ex));
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                }
            }, result.Reject);
            return result;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved)
        {
            Promise<ConvertedT> result = new Promise<ConvertedT>();
            settlement.Await(v =>
            {
                try
                {
                    onResolved().Then(value => result.Resolve(value)).Catch(ex => result.Reject(ex));
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                }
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
