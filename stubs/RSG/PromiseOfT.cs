// Stand-in for the RSG promise library's Promise<PromisedT>: a promise of a value that its owner resolves or rejects.
using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// Unlike RSG's Promise&lt;PromisedT&gt;, which also has a resolver constructor, Done, Finally
    /// and progress calls, this stub has only All, Resolve, Reject, one Catch and two Then
    /// overloads.
    /// </summary>
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private readonly Settlement<PromisedT> settlement = new Settlement<PromisedT>();

        // Resolves with all the values, in the order given, when every promise has resolved; rejects with the first rejection.
        public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
        {
            Promise<IEnumerable<PromisedT>> result = new Promise<IEnumerable<PromisedT>>();
            List<IPromise<PromisedT>> list = new List<IPromise<PromisedT>>(promises);
            PromisedT[] values = new PromisedT[list.Count];
            int remaining = list.Count;
            if (remaining == 0)
            {
                result.Resolve(values);
                return result;
            }
            for (int i = 0; i < list.Count; i++)
            {
                int index = i;
                list[i].Then(value =>
                {
                    values[index] = value;
                    remaining--;
                    if (remaining == 0 && result.settlement.IsPending)
                    {
                        result.Resolve(values);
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

        public void Resolve(PromisedT value)
        {
            settlement.Resolve(value);
        }

        public void Reject(Exception ex)
        {
            settlement.Reject(ex);
        }

        public IPromise Then(Action<PromisedT> onResolved)
        {
            Promise result = new Promise();
            settlement.Await(value =>
            {
                try
                {
                    onResolved(value);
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

        // Settles as the promise that onResolved returns settles.
        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            Promise result = new Promise();
            Then(value => { onResolved(value).Then(result.Resolve).Catch(result.Reject); }).Catch(result.Reject);
            return result;
        }

        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            Promise<PromisedT> result = new Promise<PromisedT>();
            settlement.Await(value => result.Resolve(value), ex =>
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
                result.Resolve(default(PromisedT));
            });
            return result;
        }
    }
}
