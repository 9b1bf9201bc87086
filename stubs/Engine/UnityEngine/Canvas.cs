// Stand-in for UnityEngine.Canvas: a UI root with a sorting order.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }

        internal override string DumpInfo() => "order=" + sortingOrder;
    }
}
