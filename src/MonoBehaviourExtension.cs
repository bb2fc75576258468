/*
 * Extensions that let any MonoBehaviour start a value-capturing Coroutine<T> at once, or create a
 * CoroutineController that waits for Start.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtension
{
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        return new Coroutine<T>(obj, coroutine);
    }

    public static CoroutineController CreateCoroutineController(this MonoBehaviour obj, IEnumerator coroutine)
    {
        return new CoroutineController(obj, coroutine);
    }
}
