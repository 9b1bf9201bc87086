// Stand-in for TMPro.TMP_TextInfo: the links found in a text's <link> tags.
using System.Text.RegularExpressions;

namespace TMPro
{
    public class TMP_TextInfo
    {
        private static readonly Regex LinkTag = new Regex("<link=[\"']?([^\"'>]*)[\"']?>(.*?)</link>", RegexOptions.Singleline);

        public TMP_Text textComponent;
        public int linkCount;
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];

        internal TMP_TextInfo(TMP_Text textComponent)
        {
            this.textComponent = textComponent;
            MatchCollection matches = LinkTag.Matches(textComponent.text ?? "");
            linkCount = matches.Count;
            linkInfo = new TMP_LinkInfo[linkCount];
            for (int i = 0; i < linkCount; i++)
            {
                Group text = matches[i].Groups[2];
                linkInfo[i] = new TMP_LinkInfo
                {
                    textComponent = textComponent,
                    linkTextfirstCharacterIndex = text.Index,
                    linkTextLength = text.Length,
                    linkId = matches[i].Groups[1].Value,
                    linkText = text.Value
                };
            }
        }
    }
}
