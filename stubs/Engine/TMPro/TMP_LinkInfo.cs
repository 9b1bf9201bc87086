// Stand-in for TMPro.TMP_LinkInfo: one <link="id">text</link> of a text.
namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string linkId;

        public string GetLinkID() => linkId;
    }
}
