// Stand-in for the engine's scene files: marks a static method that builds the named scene.
using System;

namespace Player
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SceneAttribute : Attribute
    {
        public string Name { get; }

        public SceneAttribute(string name)
        {
            Name = name;
        }
    }
}
