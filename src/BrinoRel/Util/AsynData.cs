/*
 * Runs a coroutine through a wrapper that records each value it yields. A caller can wait on the
 * Coroutine and then read the last yielded value from result.
 */
using UnityEngine;
using System.Collections;

namespace BrinoRel.Util
{
    public class AsynDataCoroutine<T>
    {
        public Coroutine coroutine { get; private set; }
        public T result;
        IEnumerator target;
        public static AsynDataCoroutine<T> CoroutineWithData(MonoBehaviour owner, IEnumerator target)
        {
            AsynDataCoroutine<T> coroutine = new AsynDataCoroutine<T>();
            coroutine.target = target;
            coroutine.coroutine = owner.StartCoroutine(coroutine.Run());
            return coroutine;
        }
        IEnumerator Run()
        {
            while (target.MoveNext())
            {
                // Every yielded value is cast to T, so a yield of any other type throws
                // InvalidCastException; yielding it again keeps Unity's wait objects working.
                result = (T)target.Current;
                yield return result;
            }
        }
    }
    public static class AsynData
    {
        public static void StartCoroutine(this MonoBehaviour mono, IEnumerator enumtarget)
        {
        }
    }
}
