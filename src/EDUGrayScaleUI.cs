using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class EDUGrayScaleUI : MonoBehaviour
{
    [SerializeField] private float intensity = 1.0f;
    private float oldIntensity = 1.0f;
    /// <summary>
    /// Static, so one material is shared by every greyed image. Changing _EffectAmount through any
    /// instance changes them all.
    /// </summary>
    private static Material grayScaleMaterial;
    private Image image;
    /// <summary>
    /// Keeps oldIntensity in step so Update does not apply the value again.
    /// </summary>
    public float Intensity
    {
        get { return intensity; }
        set
        {
            intensity = value;
            oldIntensity = intensity;
            SetEffectIntensity(intensity);
        }
    }

    void Awake()
    {
        if (grayScaleMaterial == null)
        {
            // Attempt to find shader at runtime. This is recommended
            // as it won't be included in the build if you *directly* access it in a script.
            Shader shader = Shader.Find("Sprites/EDUGrayScale");
            if (shader != null)
            {
                grayScaleMaterial = new Material(shader);
            }
        }

        image = GetComponent<Image>();

        if (image != null)
        {
            if (grayScaleMaterial != null)
            {
                image.material = grayScaleMaterial;
                SetEffectIntensity(intensity);
            }
            else
            {
                // Could not load the material for some reason!
                Debug.LogWarning(
                    "Could not load EDUGrayScale shader!!!!");
                
                //Just set partial transparency as canvas group parent doesnt accept graphic material shaders
                Color color = image.color;
                // Fallback when the shader is missing: the image is dimmed to 75% alpha instead.
                color.a = 0.75f;
                image.color = color;
            }
        }
        else
        {
            Debug.LogWarning("EDUGrayScale attached to gameObject with no Image component!");
        }
    }

    public void SetGrayScale()
    {
        SetEffectIntensity(1f);
    }

    public void SetColored()
    {
        SetEffectIntensity(0f);
    }

    public void SetEffectIntensity(float intensity)
    {
        // Values outside 0..1 are clamped. 0 is full colour, 1 is full grey.
        intensity = Mathf.Clamp(intensity, 0f, 1f);
        image.material.SetFloat("_EffectAmount", intensity);
    }

    /// <summary>
    /// Polls so that changes made to the serialized field, such as in the Inspector, are applied.
    /// </summary>
    private void Update()
    {
        if (oldIntensity != intensity)
            Intensity = intensity;
    }
}
