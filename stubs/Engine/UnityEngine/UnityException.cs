// Stand-in for UnityEngine.UnityException: engine misuse errors (e.g. off-thread object creation).
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
