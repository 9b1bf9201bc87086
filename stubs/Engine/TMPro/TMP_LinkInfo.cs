// Stand-in for TMPro.TMP_LinkInfo: one <link="id">text</link> of a text.
namespace TMPro
{
    public struct TMP_LinkInfo
    {
        public TMP_Text textComponent;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string linkId;
        internal string linkText;

        public string GetLinkID()
        {
            return linkId;
        }

        public string GetLinkText()
        {
            return linkText;
        }
    }
}
