// Stand-in for UnityEngine.AsyncOperation: yielded by coroutines, which resume once isDone.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;

        public virtual float progress => isDone ? 1f : 0f;
    }
}
