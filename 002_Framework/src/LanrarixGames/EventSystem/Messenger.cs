/*
 * Keeps one static table from message name to a list of handler delegates of any Action signature,
 * filled by AddListener and emptied by RemoveListener or Cleanup. Broadcast walks a copy of the
 * name's list, rechecks each handler against the current table, and calls only those whose
 * delegate type casts to the broadcast's. Listeners run in the order they were added, on the
 * caller's thread, before Broadcast returns.
 */
using System;
using System.Collections.Generic;

namespace LanrarixGames.EventSystem
{
    /// <summary>
    /// Synchronous messages keyed by name. A message with no listener is dropped; a listener
    /// removed during a broadcast is not called afterwards. Listeners whose argument types differ
    /// from the broadcast's are skipped.
    /// </summary>
    public class Messenger
    {
        /// <summary>
        /// One table for the whole app: names are global, and listeners stay until they are removed
        /// or Cleanup runs, even after their owner is destroyed.
        /// </summary>
        private static readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        /// <summary>
        /// Protected, so the class is used only through its static members or a subclass.
        /// </summary>
        protected Messenger()
        {
        }

        private static void Add(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(eventType, out list))
            {
                list = new List<Delegate>();
                _listeners[eventType] = list;
            }

            // Duplicates are kept, so a handler added twice is called twice per broadcast.
            list.Add(handler);
        }

        private static void Remove(string eventType, Delegate handler)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(eventType, out list))
            {
                // IndexOf finds the first equal delegate, so one Remove undoes one Add. An unknown
                // name or handler does nothing, and an emptied list stays in the table.
                var index = list.IndexOf(handler);
                if (index >= 0)
                {
                    // A fresh list, so a broadcast in progress keeps its own snapshot.
                    list = new List<Delegate>(list);
                    list.RemoveAt(index);
                    _listeners[eventType] = list;
                }
            }
        }

        private static IEnumerable<T> Listeners<T>(string eventType) where T : class
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(eventType, out list))
            {
                yield break;
            }

            // The copy is taken when the broadcast's foreach first asks for an item, so a handler
            // added after that waits for the next broadcast.
            foreach (var handler in list.ToArray())
            {
                List<Delegate> current;
                // Skip a handler removed by an earlier listener of this broadcast.
                if (!_listeners.TryGetValue(eventType, out current) || !current.Contains(handler))
                {
                    continue;
                }

                // A handler registered with other argument types fails this cast and is skipped,
                // for example an Action<int> under a name that is then broadcast with no argument.
                var typed = handler as T;
                if (typed != null)
                {
                    yield return typed;
                }
            }
        }

        public static void Cleanup()
        {
            // Clears every name, so a broadcast under way finds its name gone and calls none of
            // its remaining handlers.
            _listeners.Clear();
        }

        public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
        public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
        public static void AddListener<T, U>(string eventType, Action<T, U> handler) { Add(eventType, handler); }
        public static void AddListener<T, U, V>(string eventType, Action<T, U, V> handler) { Add(eventType, handler); }
        public static void AddListener<T, U, V, W>(string eventType, Action<T, U, V, W> handler) { Add(eventType, handler); }

        public static void RemoveListener(string eventType, Action handler) { Remove(eventType, handler); }
        public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U>(string eventType, Action<T, U> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U, V>(string eventType, Action<T, U, V> handler) { Remove(eventType, handler); }
        public static void RemoveListener<T, U, V, W>(string eventType, Action<T, U, V, W> handler) { Remove(eventType, handler); }

        public static void Broadcast(string eventType)
        {
            // An exception from a handler leaves this loop, so the later handlers of that
            // broadcast are not called.
            foreach (var h in Listeners<Action>(eventType)) h();
        }

        public static void Broadcast<T>(string eventType, T arg1)
        {
            foreach (var h in Listeners<Action<T>>(eventType)) h(arg1);
        }

        public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            foreach (var h in Listeners<Action<T, U>>(eventType)) h(arg1, arg2);
        }

        public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            foreach (var h in Listeners<Action<T, U, V>>(eventType)) h(arg1, arg2, arg3);
        }

        public static void Broadcast<T, U, V, W>(string eventType, T arg1, U arg2, V arg3, W arg4)
        {
            foreach (var h in Listeners<Action<T, U, V, W>>(eventType)) h(arg1, arg2, arg3, arg4);
        }
    }
}
