// Stand-in for the engine's scene file of c1cap1_3: three jars of three pieces, a pink mark per piece place, three piece spots.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class JarPuzzleGameScene
    {
        [Scene("c1cap1_3")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            ObjectSequence jars = Obj("Borcane", null, 0, 2).AddComponent<ObjectSequence>();
            ObjectSequence pieces = Obj("Piese", prefabs).AddComponent<ObjectSequence>();
            GameObject[] marks = new GameObject[3];
            Transform[] spots = new Transform[3];
            for (int j = 0; j < 3; j++)
            {
                Transform jar = Obj("borcan" + j, jars.transform).transform;
                ObjectSequence kind = Obj("piese" + j, pieces.transform).AddComponent<ObjectSequence>();
                for (int p = 0; p < 3; p++)
                {
                    Sprite("bucata" + j + "_" + p, jar, p - 1, 0, 1, false);
                    Sprite("piesa" + j + "_" + p, kind.transform, 0, 0, 1, false).AddComponent<PolygonCollider2D>();
                }
                marks[j] = Sprite("roz" + j, null, j - 1, 2, 2, false);
                marks[j].SetActive(false);
                spots[j] = Obj("Loc" + j, null, -4 + 4 * j, -3).transform;
            }
            Add<JarPuzzleGame>(Obj("JarPuzzleGame"), ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)), ("_pinkOverlays", marks),
                ("_pieceTransformPositions", spots), ("_puzzlePiecePrefab", pieces), ("_jarPuzzleSequence", jars));
        }
    }
}
