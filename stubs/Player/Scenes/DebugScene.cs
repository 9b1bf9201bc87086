// Stand-in for the engine's scene file of "Debug": a button per scene that loads it, and the indicator of the last game's end.
using SelbeRio.Interface.DebugUtils;
using UnityEngine;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class DebugScene
    {
        [Scene("Debug")]
        private static void Build()
        {
            MainCamera();
            Transform buttons = Obj("Scenes").transform;
            foreach (string scene in new[] { "DRM", "Interface", "Interface_Capitol", "Intro", "Outro", "Movie" })
                AddButton(scene, buttons);
            for (int n = 1; n <= 8; n++)
                AddButton("c1cap1_" + n, buttons);
            for (int n = 1; n <= 7; n++)
                AddButton("c1cap2_" + n, buttons);
            GameObject state = Sprite("state", null, 7, 4, 1, false);
            Add<DebugBuildStateIndicator>(state, ("sRenderer", state.GetComponent<SpriteRenderer>()));
        }

        private static void AddButton(string scene, Transform parent)
        {
            Button button = UIButton(scene, parent);
            UIText("Text", button.transform);
            button.gameObject.AddComponent<DebugSceneButton>();
        }
    }
}
