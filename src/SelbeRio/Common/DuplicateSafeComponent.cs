/*
 * Base for components where only one instance per type argument T should run. The first Awake
 * claims a static flag and runs SafeStart; later instances log an error and disable themselves.
 * Because the flag is static in a generic class, each T has its own flag.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace SelbeRio.Common
{
    ///<summary>
    /// This component ensures only one instance is active at a time
    ///</summary>
    public abstract class DuplicateSafeComponent<T> : MonoBehaviour
    {
        private static bool masterInstanceFound = false;
        private bool thisIsMaster = false;

        protected abstract void SafeStart();

        public void Awake()
        {
            if (masterInstanceFound)
            {
                Debug.LogError("A " + GetType().Name + " has more then 1 instance active.");
                enabled = false;
                return;
            }

            thisIsMaster = true;
            masterInstanceFound = true;
            SafeStart();
        }

        /// <summary>
        /// Only the claiming instance clears the flag, which lets a later instance claim it.
        /// </summary>
        public void OnDestroy()
        {
           if (thisIsMaster)
            {
                Debug.Log("Clearing masterInstanceFound for: "+GetType().Name);
                masterInstanceFound = false;
           }
        }
    }
}
