// Stand-in for the engine's scene file of c1cap1_2: the asked shape, three answer spots, a listen-again button, one voice clip per shape.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class ShapeTypeGameScene
    {
        [Scene("c1cap1_2")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[] kinds = { "cerc", "patrat", "triunghi" };
            ObjectSequence asked = Obj("FormaCeruta", prefabs, 0, 3).AddComponent<ObjectSequence>();
            ObjectSequence answer = Obj("Raspuns", prefabs).AddComponent<ObjectSequence>();
            foreach (string kind in kinds)
            {
                Sprite(kind, asked.transform, 0, 0, 1, false);
                Sequence(kind + "Raspuns", answer.transform, 0, 0, 1, kind + "1", kind + "2");
            }
            Transform[] spots = { Obj("Loc0", null, -4, -2).transform, Obj("Loc1", null, 0, -2).transform, Obj("Loc2", null, 4, -2).transform };
            Add<ShapeTypeGame>(Obj("ShapeTypeGame"), ("_shapeClips", Clips(kinds)), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_shapeSequence", asked),
                ("_answerShapePrefab", answer), ("_relistenButton", Sprite("Reasculta", null, 7, 4, 1)), ("_answerShapesTransform", spots), ("_toAsk", 3));
        }
    }
}
