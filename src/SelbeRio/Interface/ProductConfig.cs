using UnityEngine;

namespace SelbeRio.Interface
{
    /// <summary>
    /// The product's constants, read once from Resources/ProductConfig.json.
    /// </summary>
    public class ProductConfig
    {
        private static ProductConfig instance;

        public string PRODUCT_ID;
        public string PACKAGE_NAME;
        public string SAVEFILE_FOLDER_NAME;
        public string SETTINGS_FILE_NAME;
        public string VERSION_FILE_NAME;
        public string UPDATE_URL;
        public string ACTIVATION_SECRET;
        public bool ActivatorVerboseLoging;

        public static ProductConfig getInstance()
        {
            if (instance == null)
            {
                // JsonUtility fills public fields by matching names, so each JSON key must equal a
                // field name exactly, such as "UPDATE_URL". Keys without a matching field are
                // ignored. Later calls reuse this object without reading the file again.
                instance = JsonUtility.FromJson<ProductConfig>(Resources.Load<TextAsset>("ProductConfig").text);
            }
            return instance;
        }
    }
}
