// Stand-in for the engine's scene file of c1cap1_1: three shape slots whose first kind, the circle, is the answer.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class CircleShapeGameScene
    {
        [Scene("c1cap1_1")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            ObjectSequence[] slots = new ObjectSequence[3];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = Obj("Forme" + i, prefabs, -4 + 4 * i, 0).AddComponent<ObjectSequence>();
                foreach (string kind in new[] { "cerc", "patrat", "triunghi" })
                    Sequence(kind, slots[i].transform, 0, 0, 1, kind + "1", kind + "2", kind + "3");
            }
            Add<CircleShapeGame>(Obj("CircleShapeGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_shapeSequences", slots));
        }
    }
}
