using UnityEngine;

namespace SelbeRio.Data
{
    /// <summary>
    /// The language of the interface texts, read from Resources/Languages/ro.json on first use.
    /// </summary>
    public static class LanguageProvider
    {
        private static Language language;

        public static Language currentLanguage
        {
            get
            {
                if (language == null)
                {
                    language = new Language(Resources.Load<TextAsset>("Languages/ro").text);
                }
                return language;
            }
        }
    }
}
