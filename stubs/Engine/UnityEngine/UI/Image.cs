// Stand-in for UnityEngine.UI.Image: a UI graphic; Dump shows its colour and material floats.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        internal override string DumpInfo() => ("color=" + Material.Rgba(color) + " " + material.FloatsInfo()).TrimEnd();
    }
}
