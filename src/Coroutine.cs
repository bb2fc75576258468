/*
 * Runs an enumerator as a Unity coroutine and captures a typed result. The first yielded value of
 * type T is stored in Value and ends the run, while other yields pass through to Unity.
 */
using System.Collections;
using UnityEngine;

public class Coroutine<T>
{
    public Coroutine(MonoBehaviour obj, IEnumerator routine)
    {
        Routine = obj.StartCoroutine(InternalRoutine(routine));
    }

    public T Value { get; private set; }

    public UnityEngine.Coroutine Routine { get; private set; }

    IEnumerator InternalRoutine(IEnumerator coroutine)
    {
        while (true)
        {
            if (!coroutine.MoveNext())
            {
                yield break;
            }

            var yielded = coroutine.Current;
            if (yielded is T)
            {
                Value = (T)yielded;
                yield break;
            }

            yield return coroutine.Current;
        }
    }
}
