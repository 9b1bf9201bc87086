/*
 * Steps a renderer's main texture offset one whole unit along x, first repeatOffset seconds after
 * Start and then every repeatInterval seconds, while the static Repeat flag, shared by every
 * instance, is true.
 */
using UnityEngine;

namespace Games
{

    public class BackgroundRepeater : MonoBehaviour
    {
        public float repeatInterval = 1f;
        public float repeatOffset = 1f;
        private Material spriteMaterial;
        private float nextRepeatTime;
        public static bool Repeat = true;

        private void Start()
        {
            Renderer spriteRenderer = GetComponent<Renderer>();
            spriteMaterial = spriteRenderer.material;
            nextRepeatTime = Time.time + repeatOffset;
        }

        private void Update()
        {
            if (!Repeat)
            {
                return;
            }

            if (Time.time >= nextRepeatTime)
            {
                RepeatSprite();
                // Advancing from the due time rather than the current time avoids drift, and after
                // a stall it fires once per frame until caught up.
                nextRepeatTime += repeatInterval;
            }
        }

        private void RepeatSprite()
        {
            Vector2 materialOffset = spriteMaterial.mainTextureOffset;
            materialOffset.x += 1f;
            spriteMaterial.mainTextureOffset = materialOffset;
        }
    }
}
