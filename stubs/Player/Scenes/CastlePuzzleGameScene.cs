// Stand-in for the engine's scene file of c1cap1_4: nine roads (a start tile and three shape tiles each, the first and last of the same shape) and three spots, one above the other, for the offered tiles.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class CastlePuzzleGameScene
    {
        [Scene("c1cap1_4")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            GameObject[] roads = new GameObject[9];
            for (int r = 0; r < roads.Length; r++)
            {
                roads[r] = Obj("Drum" + r, prefabs, 0, 3);
                for (int e = 0; e < 4; e++)
                {
                    ObjectSequence tile = Obj(e == 0 ? "start" : "dala" + e, roads[r].transform, -4.5f + 3 * e, 0).AddComponent<ObjectSequence>();
                    foreach (string kind in new[] { "patrat", "cerc", "triunghi" })
                        Sprite(kind, tile.transform, 0, 0, 1, false);
                    tile.setCurrentChildIndex((e % 2 + r) % 3);
                }
            }
            Transform[] spots = { Obj("Loc0", null, 0, 0.5f).transform, Obj("Loc1", null, 0, -1.5f).transform, Obj("Loc2", null, 0, -3.5f).transform };
            Add<CastlePuzzleGame>(Obj("CastlePuzzleGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_elements", spots), ("_roads", roads));
        }
    }
}
