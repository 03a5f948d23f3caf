using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls an action after a delay, from an object that lives across scene loads. The returned
/// routine cancels the call. A call whose behaviour is destroyed by then is dropped.
/// </summary>
public class InvokeHelper : MonoBehaviour
{
    private static InvokeHelper runner;

    private static InvokeHelper Runner {
        get {
            if (runner == null) {
                GameObject go = new GameObject("InvokeHelper");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<InvokeHelper>();
            }
            return runner;
        }
    }

    public static IEnumerator Invoke(Action action, float delay)
    {
        IEnumerator routine = Delayed(action, delay);
        Runner.StartCoroutine(routine);
        return routine;
    }

    public static void CancelInvoke(IEnumerator routine)
    {
        if (routine != null && runner != null) {
            runner.StopCoroutine(routine);
        }
    }

    private static IEnumerator Delayed(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        UnityEngine.Object target = action.Target as UnityEngine.Object;
        if (!(action.Target is UnityEngine.Object) || target != null) {
            action();
        }
    }
}
