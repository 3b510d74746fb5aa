/*
 * Holds event handlers without keeping their target objects alive. Each instance-method handler is
 * stored as its method plus a weak reference to its target. Static handlers and handlers whose
 * target is a compiler-generated closure are held strongly. Dispatch first drops handlers whose
 * target has been collected, then calls the rest in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Calnorex.Commons.Events
{
    /// <summary>
    /// An event that does not keep its listeners alive: a handler whose object has been collected
    /// is dropped. Handlers on lambdas' closures and static methods are kept as they are.
    /// </summary>
    public class WeakEvent<T> where T : EventArgs
    {
        private class WeakHandler
        {
            private readonly WeakReference target;
            private readonly Delegate strong;
            private readonly MethodInfo method;

            public WeakHandler(EventHandler<T> handler)
            {
                method = handler.Method;
                object owner = handler.Target;
                // A closure object is usually referenced only by its delegate, so holding it
                // weakly would let it be collected at once and the handler would silently vanish.
                // A static method has no target to weaken.
                if (owner == null || owner.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    strong = handler;
                }
                else
                {
                    target = new WeakReference(owner);
                }
            }

            public bool IsAlive
            {
                get { return strong != null || target.IsAlive; }
            }

            public bool Matches(EventHandler<T> handler)
            {
                if (strong != null)
                {
                    return strong.Equals(handler);
                }
                // The original delegate is not kept for weak handlers, so they match by method and
                // by the very same target instance.
                return method == handler.Method && ReferenceEquals(target.Target, handler.Target);
            }

            public void Invoke(object sender, T args)
            {
                if (strong != null)
                {
                    ((EventHandler<T>)strong)(sender, args);
                    return;
                }
                object owner = target.Target;
                // The target may have been collected since the IsAlive check. In that case the
                // call is skipped; otherwise a delegate is rebuilt from the live target and the
                // stored method on every dispatch.
                if (owner != null)
                {
                    ((EventHandler<T>)Delegate.CreateDelegate(typeof(EventHandler<T>), owner, method))(sender, args);
                }
            }
        }

        private readonly List<WeakHandler> handlers = new List<WeakHandler>();

        public void AddHandler(EventHandler<T> handler)
        {
            if (handler != null)
            {
                handlers.Add(new WeakHandler(handler));
            }
        }

        public void RemoveHandler(EventHandler<T> handler)
        {
            // RemoveAll drops every match, so a handler added twice is removed entirely. Handlers
            // whose target was collected are pruned in the same pass.
            handlers.RemoveAll(h => !h.IsAlive || h.Matches(handler));
        }

        /// <summary>
        /// Calls the live handlers in the order they were added.
        /// </summary>
        public void Dispatch(object sender, T args)
        {
            handlers.RemoveAll(h => !h.IsAlive);
            // The ToArray snapshot lets a handler add or remove handlers during dispatch without
            // breaking the loop. Those changes take effect on the next dispatch.
            foreach (WeakHandler handler in handlers.ToArray())
            {
                handler.Invoke(sender, args);
            }
        }
    }
}
