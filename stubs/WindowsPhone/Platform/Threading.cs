// Stand-in for Silverlight's System.Windows.Threading: one dispatcher, whose actions the shell
// runs on its own thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherOperation
    {
    }

    public class Dispatcher
    {
        private readonly Queue<Action> actions = new Queue<Action>();
        private readonly Thread thread;

        internal Dispatcher(Thread thread)
        {
            this.thread = thread;
        }

        internal static Dispatcher Current { get; set; }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        public DispatcherOperation BeginInvoke(Action action)
        {
            lock (actions)
            {
                actions.Enqueue(action);
            }
            return new DispatcherOperation();
        }

        public DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            return BeginInvoke(() => method.DynamicInvoke(args));
        }

        internal Action Next()
        {
            lock (actions)
            {
                return actions.Count > 0 ? actions.Dequeue() : null;
            }
        }
    }
}
