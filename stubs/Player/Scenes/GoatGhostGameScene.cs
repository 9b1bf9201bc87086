// Stand-in for the engine's scene file of c1cap1_6: three goats and the ghost goat, each a sequence of the same three shapes, and the hover outline.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class GoatGhostGameScene
    {
        [Scene("c1cap1_6")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[] shapes = { "cerc", "patrat", "triunghi" };
            ObjectSequence[] goats = new ObjectSequence[3];
            for (int i = 0; i < goats.Length; i++)
                goats[i] = Sequence("Capra" + i, prefabs, -4 + 4 * i, -2.5f, 1, shapes);
            ObjectSequence ghost = Obj("Fantoma", prefabs, 0, 2.5f).AddComponent<ObjectSequence>();
            foreach (string shape in shapes)
                Sprite("umbra_" + shape, ghost.transform, 0, 0, 1, false);
            GameObject outline = Sprite("Contur", null, 0, 0, 0, false);
            outline.SetActive(false);
            Add<GoatGhostGame>(Obj("GoatGhostGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_overlay", outline.transform),
                ("_goatSequencePrefabs", goats), ("_ghostGoatSequencePrefab", ghost));
        }
    }
}
