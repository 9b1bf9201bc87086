// Stand-in for TMPro.TextMeshPro: world-space text with a sorting order.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
