/*
 * Loads the position, size, colour, font size, sorting order and alignment of the loading-screen
 * text from a JSON text asset in Resources, or builds built-in defaults when that asset is absent.
 * JsonUtility fills the public fields, and GetConfig then parses the alignment string into the
 * private _alignment, which GetAlignment returns.
 */
using System;
using TMPro;
using UnityEngine;

namespace SelbeRio.Interface
{
    public class LoadingScreenTextConfig
    {
        public string Text;
        public Vector3 Position;
        public int FontSize;
        public float Width;
        public float Height;
        public Color TextColor;
        private TextAlignmentOptions _alignment;
        public string TextAlignment;
        public int SortingOrder;

        // Private constructor to prevent direct instantiation
        private LoadingScreenTextConfig() { }

        // Method to get the TextAlignmentOptions
        public TextAlignmentOptions GetAlignment()
        {
            return _alignment;
        }

        /// <summary>
        /// Each call loads and parses the asset again and returns a new object.
        /// </summary>
        public static LoadingScreenTextConfig GetConfig()
        {
            TextAsset jsonFile = Resources.Load<TextAsset>("loadingScreenTextConfig"); // Load without extension

            if (jsonFile != null)
            {
                var settings = JsonUtility.FromJson<LoadingScreenTextConfig>(jsonFile.text); // Parse JSON into object

                // Convert and store enum separately
                if (Enum.TryParse(settings.TextAlignment, out TextAlignmentOptions alignment))
                {
                    settings._alignment = alignment;
                }
                else
                {
                    settings._alignment = TextAlignmentOptions.Center; // Default
                    settings.TextAlignment = "Center"; // Reset to be JSON-safe
                    Debug.LogWarning("Invalid TextAlignment value, defaulting to Center");
                }

                return settings;
            }
            else
            {
                // Fallback with every field set, keeping the alignment string and the enum in
                // step. The object is logged through JsonUtility, so the printed JSON has the same
                // shape GetConfig parses.
                var cfg = new LoadingScreenTextConfig()
                {
                    Text = "Vă rugăm să așteptați!\nSe verifică fișierele...",
                    FontSize = 11,
                    Position = new Vector3(0.0f, -3.5f, 0.0f),
                    Width = 16.0f,
                    Height = 2.5f,
                    SortingOrder = 5,
                    TextColor = Color.white,
                    _alignment = TextAlignmentOptions.Center,
                    TextAlignment = "Center",
                };

                Debug.Log(JsonUtility.ToJson(cfg));

                return cfg;
            }
        }
    }
}
