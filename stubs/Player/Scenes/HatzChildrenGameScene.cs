// Stand-in for the engine's scene file of c1cap1_7: three kids wearing one of three hats, the hats to pick from, three spots for each.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class HatzChildrenGameScene
    {
        [Scene("c1cap1_7")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[] hats = { "palarie0", "palarie1", "palarie2" };
            ObjectSequence hat = Sequence("Palarii", prefabs, 0, 0, 1, hats);
            ObjectSequence kids = Obj("Copii", prefabs).AddComponent<ObjectSequence>();
            for (int k = 0; k < 3; k++)
            {
                GameObject kid = Sprite("copil" + k, kids.transform, 0, 0, 1, false);
                kid.AddComponent<ObjectSequence>();
                foreach (string name in hats)
                    Sprite("pe_cap_" + name, kid.transform, 0, 1, 2, false);
            }
            Transform[] hatSpots = new Transform[3], kidSpots = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                hatSpots[i] = Obj("LocPalarie" + i, null, -4 + 4 * i, -4).transform;
                kidSpots[i] = Obj("LocCopil" + i, null, -4 + 4 * i, -1).transform;
            }
            Add<HatzChildrenGame>(Obj("HatzChildrenGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_fullEffect", Effect("EfectComplet", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_hatPrefab", hat), ("_kidPrefab", kids), ("_hatSpawnTransformPositions", hatSpots), ("_kidsSpawnTransformPositions", kidSpots));
        }
    }
}
