// Stand-in for the engine's scene file of c1cap2_5: a Christmas tree decorated in three rounds, one decoration picked from each set.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class ChristmasTreeGameScene
    {
        [Scene("c1cap2_5")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[][] sets = { new[] { "star", "bell", "ball" }, new[] { "candy", "sock", "angel" }, new[] { "snowflake", "heart", "gift" } };
            Transform tree = Sprite("PlasmaTree", null, 3, 0, 1, false).transform;
            ObjectSequence[] treeSets = new ObjectSequence[sets.Length];
            Transform[] containers = new Transform[sets.Length];
            for (int s = 0; s < sets.Length; s++)
            {
                treeSets[s] = Sequence("TreeSet" + (s + 1), tree, 0, 0, 2);
                foreach (string name in sets[s])
                    Sprite("tree " + name, treeSets[s].transform, 0, 0, 2, false);
                treeSets[s].gameObject.SetActive(false);
                containers[s] = Obj("Decorations" + (s + 1), null, -5, 0).transform;
                for (int i = 0; i < sets[s].Length; i++)
                    Sprite(sets[s][i], containers[s], 0, 3 - i * 3, 3);
                containers[s].gameObject.SetActive(false);
            }
            Add<ChristmasTreeGame>(Obj("ChristmasTreeGame"),
                ("_bellsClip", Clip("bells")), ("_goodFXClip", Clip("bine")),
                ("_fullEffect", Effect("EfectFinal", prefabs)), ("_goodEffect", Effect("EfectBine", prefabs)),
                ("_plasmaTreeTransform", tree), ("_treeSets", treeSets), ("_decorationsContainers", containers),
                ("_decorationsOverlays", Blanks("overlay", 3)));
        }
    }
}
