/*
 * Per-name locking within the process. Acquire blocks while another holder owns the same name,
 * then returns a token; disposing that token frees the name and wakes the waiting threads.
 */
using System;
using System.Collections.Generic;

namespace Talrotro.SmartClient.Util
{
    public static class NameLock
    {
        private class Entry : IDisposable
        {
            private readonly string _name;

            public Entry(string name)
            {
                _name = name;
            }

            public void Dispose()
            {
                NameLock.Release(_name);
            }
        }

        private static readonly Dictionary<string, Entry> _locked = new Dictionary<string, Entry>();
        private static readonly object _synch = new object();

        public static IDisposable Acquire(string name)
        {
            lock(_synch)
            {
                Entry e;
                // This is a loop, not an if, because a wake-up may come from the release of
                // another name or be taken by another waiter, so each waiter checks its own name
                // again.
                while(_locked.TryGetValue(name, out e))
                {
                    System.Threading.Monitor.Wait(_synch);
                }

                e = new Entry(name);
                _locked.Add(name, e);

                return e;
            }
        }

        private static void Release(string name)
        {
            lock(_synch)
            {
                _locked.Remove(name);
                // PulseAll, not Pulse, because waiters for every name share one monitor, and
                // waking only one might wake a thread waiting on a different name.
                System.Threading.Monitor.PulseAll(_synch);
            }
        }
    }
}
