// Stand-in for TMPro.TextMeshPro: world-space text with a sorting order.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        [SerializeField] private int m_sortingOrder;

        public int sortingOrder
        {
            get { return m_sortingOrder; }
            set { m_sortingOrder = value; }
        }
    }
}
