// Stand-in for TMPro.TMP_TextInfo: the links found in a text's <link> tags.
using System.Text.RegularExpressions;

namespace TMPro
{
    public class TMP_TextInfo
    {
        private static readonly Regex LinkTag = new Regex("<link=[\"']?([^\"'>]*)[\"']?>.*?</link>", RegexOptions.Singleline);

        public TMP_LinkInfo[] linkInfo;

        internal TMP_TextInfo(TMP_Text textComponent)
        {
            MatchCollection matches = LinkTag.Matches(textComponent.text);
            // Sized exactly; TMP's linkInfo array may exceed its linkCount.
            linkInfo = new TMP_LinkInfo[matches.Count];
            for (int i = 0; i < matches.Count; i++)
            {
                linkInfo[i].linkId = matches[i].Groups[1].Value;
            }
        }
    }
}
