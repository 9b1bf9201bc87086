// Stand-in for UnityEngine.Canvas: a UI root with a sorting order.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        internal override string DumpInfo()
        {
            return "order=" + m_SortingOrder;
        }
    }
}
