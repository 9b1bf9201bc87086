// Stand-in for UnityEngine.MonoBehaviour: coroutines and Invoke by method name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Finish();
            }
        }

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        public void Invoke(string methodName, float time) => Invocation.Add(this, methodName, time, -1f);

        /// <summary>
        /// Rates at or below zero call once; Unity throws on nonzero rates up to 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invocation.Add(this, methodName, time, repeatRate);

        public void CancelInvoke() => Invocation.Cancel(this);
    }
}
