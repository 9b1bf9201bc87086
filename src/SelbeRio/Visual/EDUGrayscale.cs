/*
 * On Awake, swaps the sprite's material for one built from the grayscale shader, or dims the
 * sprite's alpha if that shader can't be found, and records which of the two it did. OnDestroy
 * undoes only that change. Without a SpriteRenderer, both methods do nothing beyond the warning.
 */
using UnityEngine;

namespace SelbeRio.Visual
{
    /// <summary>
    /// Greys the SpriteRenderer on its object while it exists; removing it colours the sprite again.
    /// </summary>
    public class EDUGrayscale : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;
        private Material previousMaterial;
        private float previousAlpha;
        /// <summary>
        /// Tells OnDestroy whether to restore the material or the alpha, never both.
        /// </summary>
        private bool usedMaterial;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                Debug.LogWarning("EDUGrayscale attached to gameObject with no SpriteRenderer component!");
                return;
            }

            // Reading material gives this renderer its own instance, and that instance is what
            // OnDestroy puts back.
            previousMaterial = spriteRenderer.material;
            previousAlpha = spriteRenderer.color.a;
            Shader shader = Shader.Find("Sprites/EDUGrayScale");
            if (shader != null)
            {
                Material grayScaleMaterial = new Material(shader);
                grayScaleMaterial.SetFloat("_EffectAmount", 1f);
                spriteRenderer.material = grayScaleMaterial;
                usedMaterial = true;
            }
            else
            {
                Debug.LogWarning("Could not load EDUGrayScale shader!!!!");
                // Fallback when the shader is missing: the sprite is dimmed to 75% alpha instead.
                Color color = spriteRenderer.color;
                color.a = 0.75f;
                spriteRenderer.color = color;
            }
        }

        void OnDestroy()
        {
            if (spriteRenderer == null)
            {
                return;
            }
            if (usedMaterial)
            {
                // The alpha is left untouched on this path, since Awake did not change it.
                spriteRenderer.material = previousMaterial;
            }
            else
            {
                Color color = spriteRenderer.color;
                // Restores the alpha saved in Awake, for example 1 back from 0.75, which
                // overwrites any alpha change made while this component existed.
                color.a = previousAlpha;
                spriteRenderer.color = color;
            }
        }
    }
}
