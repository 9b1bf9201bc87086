// Stand-in for UnityEngine.AsyncOperation: yielded by coroutines, which resume once isDone.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public virtual bool isDone => true;
    }
}
