/*
 * Runs a coroutine on a newly created GameObject of its own, so it does not depend on the caller's
 * object, and that object can be kept across scene loads. HelperRoutine advances the given routine
 * one step per frame. It then removes the host as DestroyMode says, both on a normal end and when
 * the routine throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRio.Common
{
    public class StandaloneCoroutineHelper : MonoBehaviour
    {
        public enum DestroyMode
        {
            ///<summary>Don't destroy the gameobject</summary>
            NONE = 0,
            ///<summary>Call UnityEngine.Object.Destroy(...) on the gameObject</summary>
            DELAYED = 1,
            ///<summary>Call UnityEngine.Object.DestroyImmediate(...) on the gameObject</summary>
            IMMIDIATE = 2,
        }

        public static Coroutine StartCoroutine(IEnumerator coroutine, string name, DestroyMode destroyMode = DestroyMode.DELAYED, bool persistTroughSceneLoad = false)
        {
            var gameObject = new GameObject(name);

            if (persistTroughSceneLoad)
            {
                GameObject.DontDestroyOnLoad(gameObject);
            }

            var helper = gameObject.AddComponent<StandaloneCoroutineHelper>();
            return helper.InternalStart(coroutine, destroyMode);
        }

        private Coroutine InternalStart(IEnumerator coroutine, DestroyMode destroyMode)
        {
            return base.StartCoroutine(HelperRoutine(coroutine, destroyMode));
        }

        private IEnumerator HelperRoutine(IEnumerator coroutine, DestroyMode destroyMode)
        {
            var canMoveNext = false;

            // Values yielded by the inner routine are discarded and each step is followed by a
            // one-frame wait, so yields such as WaitForSeconds do not delay it. After the last
            // MoveNext returns false, one more frame passes before the host is removed.
            do
            {
                try
                {
                    canMoveNext = coroutine.MoveNext();
                }
                catch
                {
                    // The host is removed before the exception is rethrown, so a failing routine
                    // does not leave its object behind.
                    DoDestroy(destroyMode);
                    throw;
                }

                yield return null;
            }
            while (canMoveNext);

            DoDestroy(destroyMode);
        }

        private void DoDestroy(DestroyMode destroyMode)
        {
            switch (destroyMode)
            {
                case DestroyMode.DELAYED:
                    Destroy(gameObject);
                    break;
                case DestroyMode.IMMIDIATE:
                    DestroyImmediate(gameObject);
                    break;
            }
        }
    }
}
