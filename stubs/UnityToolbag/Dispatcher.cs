// Plain stand-in for the Dispatcher of the UnityToolbag asset: runs actions on the main thread.
// A Dispatcher object in the scene drains the queue in its Update.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace UnityToolbag
{
    public class Dispatcher : MonoBehaviour
    {
        private static readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>Queues an action for the main thread.</summary>
        public static void InvokeAsync(Action action)
        {
            lock (queue) queue.Enqueue(action);
        }

        /// <summary>Runs an action on the main thread at once; from another thread, waits until it has run.</summary>
        public static void Invoke(Action action)
        {
            if (Thread.CurrentThread == Host.mainThread || Host.mainThread == null)
            {
                action();
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                InvokeAsync(() =>
                {
                    try { action(); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    if (queue.Count == 0) return;
                    action = queue.Dequeue();
                }
                Host.Invoke(action);
            }
        }
    }
}
