using UnityEngine;

namespace SelbeRio.Interface
{
    /// <summary>
    /// Marks the menu scene and names the book its entries belong to.
    /// </summary>
    public class CustomInterface : MonoBehaviour
    {
        public int bookIndex = 1;
    }
}
