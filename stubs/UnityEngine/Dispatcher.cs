// Stand-in part: Unity's main-thread callback queue. SDK stand-ins post their events here; the
// engine stand-in runs them at the start of the next frame, as the real SDKs' callbacks arrive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Dispatcher
    {
        static readonly Queue<Action> queue = new Queue<Action>();

        public static void Post(Action action)
        {
            queue.Enqueue(action);
        }

        internal static void Clear()
        {
            queue.Clear();
        }

        internal static void Run()
        {
            int n = queue.Count;
            for (int i = 0; i < n; i++)
            {
                try
                {
                    queue.Dequeue()();
                }
                catch (Exception e)
                {
                    EngineLoop.Report(e);
                }
            }
        }
    }
}
