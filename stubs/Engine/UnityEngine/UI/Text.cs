// Stand-in for UnityEngine.UI.Text: a UI text label.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";

        internal override string DumpInfo() => "\"" + text + "\"";
    }
}
