// Stand-in for UnityEngine.Behaviour: the enabled flag with OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { Runtime.SetEnabled(this, value); } }
    }
}
