using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace Calnorex.Commons.Events
{
    /// <summary>
    /// Delivers BasicEventArgs to the handlers added for the event's type. A handler can be added
    /// for one target id only, or with a filter on the event.
    /// </summary>
    public class BasicEventManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private class HandlerEntry
        {
            public Delegate Handler;
            public object TargetId;
            public Func<BasicEventArgs, bool> Filter;
            public Action<object, BasicEventArgs> Invoke;
            public bool Removed;
        }

        private readonly Dictionary<Type, List<HandlerEntry>> handlers = new Dictionary<Type, List<HandlerEntry>>();

        #region Adding handlers

        public void AddHandler<T>(EventHandler<T> handler) where T : BasicEventArgs
        {
            AddHandler(typeof(T), handler, null, null);
        }

        /// <summary>
        /// The handler only hears events whose TargetId equals targetId.
        /// </summary>
        public void AddHandler<T>(EventHandler<T> handler, object targetId) where T : BasicEventArgs
        {
            AddHandler(typeof(T), handler, targetId, null);
        }

        /// <summary>
        /// The handler only hears events for which the filter answers true.
        /// </summary>
        public void AddHandler<T>(EventHandler<T> handler, Func<T, bool> filter) where T : BasicEventArgs
        {
            AddHandler(typeof(T), handler, null, args => filter((T)args));
        }

        /// <summary>
        /// For an event type known only at run time; T is a base of eventType.
        /// </summary>
        public void AddHandler<T>(Type eventType, EventHandler<T> handler, object targetId) where T : BasicEventArgs
        {
            AddHandler(eventType, handler, targetId, null);
        }

        private void AddHandler<T>(Type eventType, EventHandler<T> handler, object targetId, Func<BasicEventArgs, bool> filter) where T : BasicEventArgs
        {
            List<HandlerEntry> list;
            if (!handlers.TryGetValue(eventType, out list))
            {
                list = new List<HandlerEntry>();
                handlers.Add(eventType, list);
            }
            list.Add(new HandlerEntry {
                Handler = handler,
                TargetId = targetId,
                Filter = filter,
                Invoke = (sender, args) => handler(sender, (T)args)
            });
        }

        #endregion

        #region Removing handlers

        public void RemoveHandler<T>(EventHandler<T> handler) where T : BasicEventArgs
        {
            RemoveEntries(typeof(T), entry => entry.Handler.Equals(handler));
        }

        /// <summary>
        /// Removes the handler only where it was added for targetId.
        /// </summary>
        public void RemoveHandler<T>(EventHandler<T> handler, object targetId) where T : BasicEventArgs
        {
            RemoveEntries(typeof(T), entry => entry.Handler.Equals(handler) && Equals(entry.TargetId, targetId));
        }

        public void RemoveHandler<T>(Type eventType, EventHandler<T> handler) where T : BasicEventArgs
        {
            RemoveEntries(eventType, entry => entry.Handler.Equals(handler));
        }

        /// <summary>
        /// Removes every handler of every event whose method belongs to listener.
        /// </summary>
        public void RemoveHandlers(object listener)
        {
            foreach (Type eventType in new List<Type>(handlers.Keys))
            {
                RemoveEntries(eventType, entry => ReferenceEquals(entry.Handler.Target, listener));
            }
        }

        private void RemoveEntries(Type eventType, Predicate<HandlerEntry> match)
        {
            List<HandlerEntry> list;
            if (handlers.TryGetValue(eventType, out list))
            {
                // Marked as well as removed, so a dispatch already under way skips them.
                foreach (HandlerEntry entry in list)
                {
                    if (match(entry))
                    {
                        entry.Removed = true;
                    }
                }
                list.RemoveAll(entry => entry.Removed);
            }
        }

        #endregion

        /// <summary>
        /// Calls, in the order they were added, the handlers of the event's type whose target id
        /// and filter accept it. Handlers may add and remove handlers while it runs.
        /// </summary>
        public void Dispatch(object sender, BasicEventArgs args)
        {
            List<HandlerEntry> list;
            if (!handlers.TryGetValue(args.GetType(), out list) || list.Count == 0)
            {
                return;
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Dispatch {0} ({1}) to {2} handlers", args.Name, args.TargetId, list.Count);
            }
            foreach (HandlerEntry entry in list.ToArray())
            {
                if (entry.Removed)
                {
                    continue;
                }
                if (entry.TargetId != null && !entry.TargetId.Equals(args.TargetId))
                {
                    continue;
                }
                if (entry.Filter != null && !entry.Filter(args))
                {
                    continue;
                }
                entry.Invoke(sender, args);
            }
        }
    }
}
