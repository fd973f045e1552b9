// Stand-in for the RSG promise library's IPromise and IPromise<PromisedT>: the chaining calls the game makes.
using System;

namespace RSG
{
    public interface IPromise
    {
        IPromise Then(Action onResolved);

        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<PromisedT>
    {
        IPromise Then(Action<PromisedT> onResolved);

        IPromise Then(Func<PromisedT, IPromise> onResolved);

        IPromise<PromisedT> Catch(Action<Exception> onRejected);
    }
}
