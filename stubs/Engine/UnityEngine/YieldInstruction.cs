// Stand-in for UnityEngine.YieldInstruction: base of values a coroutine may yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
