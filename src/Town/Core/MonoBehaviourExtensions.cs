using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Delayed calls run as coroutines of the behaviour, so they stop with it; the returned
    /// routine cancels the call.
    /// </summary>
    public static class MonoBehaviourExtensions
    {
        public static IEnumerator Invoke(this MonoBehaviour behaviour, Action action, float delay)
        {
            IEnumerator routine = Delayed(action, delay);
            behaviour.StartCoroutine(routine);
            return routine;
        }

        public static void StopIEnumerator(this MonoBehaviour behaviour, IEnumerator routine)
        {
            if (routine != null) {
                behaviour.StopCoroutine(routine);
            }
        }

        private static IEnumerator Delayed(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
