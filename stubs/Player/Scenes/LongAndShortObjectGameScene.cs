// Stand-in for the engine's scene file of c1cap1_8: two levels, each two long and two short objects of two kinds, and the bubble places.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class LongAndShortObjectGameScene
    {
        [Scene("c1cap1_8")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            LongAndShortObjectsLevel[] levels = { Level("Nivel0", prefabs, "creion", "sfoara"), Level("Nivel1", prefabs, "tren", "sarpe") };
            Add<LongAndShortObjectGame>(Obj("LongAndShortObjectGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_bubbleTransform", Obj("Bula", null, 0, 3).transform), ("_levelCompleteEffect", Effect("EfectNivel", prefabs)),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_bubbleEffect", Effect("EfectBula", prefabs)),
                ("_levels", levels));
        }

        private static LongAndShortObjectsLevel Level(string name, Transform prefabs, params string[] kinds)
        {
            GameObject level = Obj(name, prefabs);
            ObjectSequence[] longs = { Item(level, "lung", -6, kinds), Item(level, "lung", -3, kinds) };
            ObjectSequence[] shorts = { Item(level, "scurt", 3, kinds), Item(level, "scurt", 6, kinds) };
            return Add<LongAndShortObjectsLevel>(level, ("_bubblePosition1", Obj("Bula1", level.transform, -1.5f, 3).transform),
                ("_bubblePosition2", Obj("Bula2", level.transform, 1.5f, 3).transform), ("_longObjects", longs), ("_shortObjects", shorts), ("_selections", 2));
        }

        /// <summary>A holder whose only child is the clickable object: a sprite with a collider showing one kind.</summary>
        private static ObjectSequence Item(GameObject level, string length, float x, string[] kinds)
        {
            ObjectSequence holder = Obj(length + x, level.transform, x, -1).AddComponent<ObjectSequence>();
            GameObject item = Sprite("obiect", holder.transform, 0, 0, 1);
            item.AddComponent<ObjectSequence>();
            foreach (string kind in kinds)
                Sprite(kind + "_" + length, item.transform, 0, 0, 1, false);
            return holder;
        }
    }
}
