// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: a yieldable operation done when its request is.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool isDone => request.isDone;
    }
}
