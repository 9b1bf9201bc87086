// Stand-in for the engine's scene file of c1cap2_2: a food shown above two sets of teeth, the child picks the teeth it goes with.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class GoodTeethGameScene
    {
        [Scene("c1cap2_2")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            GameObject foods = Obj("Foods", prefabs, 0, 2);
            // The right teeth are the ones whose name does not start with the food's group name.
            Sequence("Good", foods.transform, 0, 0, 1, "candy", "cake", "soda", "chips");
            Sequence("Bad", foods.transform, 0, 0, 1, "apple", "carrot", "milk", "fish");
            GameObject goodTeeth = Obj("GoodTeeth", null, -4, -2);
            Sprite("GoodTeethSprite", goodTeeth.transform, 0, 0, 1);
            GameObject badTeeth = Obj("BadTeeth", null, 4, -2);
            Sprite("BadTeethSprite", badTeeth.transform, 0, 0, 1);
            Add<GoodTeethGame>(Obj("GoodTeethGame"),
                ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_goodTeeth", goodTeeth), ("_badTeeth", badTeeth),
                ("_objectSequence", foods.AddComponent<ObjectSequence>()), ("_toAsk", 4));
        }
    }
}
