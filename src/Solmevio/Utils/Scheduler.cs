using System;
using System.Collections;
using Lorrorio.Core;
using UnityEngine;

namespace Solmevio.Utils
{
    /// <summary>
    /// Runs an action later, on a coroutine of its own object: after a wait instruction (the next
    /// frame when there is none) or after a delay in seconds; or runs a coroutine.
    /// </summary>
    public class Scheduler : SingletonBehaviour<Scheduler>
    {
        public static Coroutine Execute(IEnumerator routine)
        {
            return Instance.StartCoroutine(routine);
        }

        public static void Execute(Action action)
        {
            Execute(action, (YieldInstruction)null);
        }

        public static void Execute(Action action, YieldInstruction wait)
        {
            Instance.StartCoroutine(Run(action, wait));
        }

        public static void Execute(Action action, float delay)
        {
            Instance.Call(action, delay);
        }

        public void Call(Action action, float delay)
        {
            StartCoroutine(Run(action, new WaitForSeconds(delay)));
        }

        private static IEnumerator Run(Action action, YieldInstruction wait)
        {
            yield return wait;
            action();
        }
    }
}
