// Stand-in for UnityEngine.ExecuteInEditMode: editor-only marker, no runtime effect.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
