// Stand-in for the RSG promise library: the state shared by Promise and Promise<PromisedT> (pending, resolved or rejected, and who waits).
using System;
using System.Collections.Generic;

namespace RSG
{
    internal class Settlement<T>
    {
        private enum State
        {
            Pending,
            Resolved,
            Rejected
        }

        private State state = State.Pending;
        private T value;
        private Exception error;
        private List<Action> waiting = new List<Action>();

        public bool IsPending
        {
            get { return state == State.Pending; }
        }

        public void Resolve(T value)
        {
            this.value = value;
            Settle(State.Resolved);
        }

        public void Reject(Exception error)
        {
            this.error = error;
            Settle(State.Rejected);
        }

        // Runs one of the handlers when the promise settles, or at once if it has settled already.
        public void Await(Action<T> onResolved, Action<Exception> onRejected)
        {
            Action run = () =>
            {
                if (state == State.Resolved)
                {
                    onResolved(value);
                }
                else
                {
                    onRejected(error);
                }
            };
            if (state == State.Pending)
            {
                waiting.Add(run);
            }
            else
            {
                run();
            }
        }

        private void Settle(State newState)
        {
            if (state != State.Pending)
            {
                // Settling a second time throws InvalidOperationException here, where RSG's
                // Promise throws its PromiseStateException.
                throw new InvalidOperationException("The promise is already " + state.ToString().ToLowerInvariant() + ".");
            }
            state = newState;
            List<Action> handlers = waiting;
            waiting = new List<Action>();
            if (state == State.Rejected && handlers.Count == 0)
            {
                Promise.ReportUnhandled(error);
            }
            foreach (Action handler in handlers)
            {
                handler();
            }
        }
    }
}
