// Stand-in for UnityEngine.UI.Text: a UI text label.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        internal override string DumpInfo()
        {
            return "\"" + m_Text + "\"";
        }
    }
}
