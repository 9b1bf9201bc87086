using System.Text;
using TMPro;
using UnityEngine;

namespace SelbeRio.Interface.Android
{
    /// <summary>
    /// Keeps the input field on its object in licence key form: upper case, a dash after each
    /// 3 characters, at most 11 characters ("ABC-DEF-GHI").
    /// </summary>
    public class CodeField : MonoBehaviour
    {
        private const int MAX_LENGTH = 11;

        private TMP_InputField field;

        void Awake()
        {
            field = GetComponent<TMP_InputField>();
            field.onValueChanged.AddListener(Format);
        }

        private void Format(string text)
        {
            StringBuilder key = new StringBuilder();
            foreach (char c in text.ToUpper().Replace("-", ""))
            {
                if (key.Length % 4 == 3)
                {
                    key.Append('-');
                }
                key.Append(c);
            }
            if (key.Length > MAX_LENGTH)
            {
                key.Length = MAX_LENGTH;
            }
            // Setting the text raises onValueChanged again; the text is then already in form.
            if (key.ToString() != text)
            {
                field.text = key.ToString();
            }
        }
    }
}
