// Stand-in for UnityEngine.WaitForSeconds: resume a coroutine after scaled game seconds.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
