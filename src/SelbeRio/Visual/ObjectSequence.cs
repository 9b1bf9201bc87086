using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Shows one of its direct children at a time.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField] private int _currentChildIndex;

        /// <summary>
        /// The direct children in sibling order, read on each access.
        /// </summary>
        public GameObject[] children
        {
            get
            {
                GameObject[] result = new GameObject[transform.childCount];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = transform.GetChild(i).gameObject;
                }
                return result;
            }
        }

        /// <summary>
        /// ushort, so callers can read it into both int and uint.
        /// </summary>
        public ushort CurrentChildIndex
        {
            get { return (ushort)_currentChildIndex; }
        }

        public GameObject CurrentChild
        {
            get { return transform.GetChild(_currentChildIndex).gameObject; }
        }

        private void Awake()
        {
            setCurrentChildIndex(_currentChildIndex);
        }

        public void setCurrentChildIndex(int index)
        {
            _currentChildIndex = index;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == index);
            }
        }

        public void setRandomCurrentChildIndex()
        {
            setCurrentChildIndex(Random.Range(0, transform.childCount));
        }
    }
}
