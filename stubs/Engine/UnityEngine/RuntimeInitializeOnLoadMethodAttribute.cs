// Stand-in for UnityEngine.RuntimeInitializeOnLoadMethodAttribute: static methods the engine calls at Boot, before the first scene.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
        }
    }
}
