// Stand-in for the engine's scene file of c1cap1_5: three objects cut in halves "0_…"/"1_…", one overlay sprite per half index, three piece spots.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class HalfPuzzleGameScene
    {
        [Scene("c1cap1_5")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            ObjectSequence puzzle = Obj("Obiecte", prefabs, 0, 2).AddComponent<ObjectSequence>();
            foreach (string thing in new[] { "mar", "para", "casa" })
            {
                Transform whole = Obj(thing, puzzle.transform).transform;
                Sprite("0_" + thing, whole, -0.5f, 0, 1);
                Sprite("1_" + thing, whole, 0.5f, 0, 1);
            }
            Transform[] spots = { Obj("Loc0", null, -4, -3).transform, Obj("Loc1", null, 0, -3).transform, Obj("Loc2", null, 4, -3).transform };
            Add<HalfPuzzleGame>(Obj("HalfPuzzleGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_fullEffect", Effect("EfectComplet", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_puzzlePieceSpawnTransform", spots), ("_puzzleObjectSequencePrefab", puzzle), ("mouseOverlays", Blanks("contur", 2)));
        }
    }
}
