// Stand-in for the engine's scene file of c1cap2_1: a table to lay with the small or big plate, spoon, knife, fork and cup asked for.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class TablePiecesGameScene
    {
        [Scene("c1cap2_1")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[] kinds = { "plate", "spoon", "knife", "fork", "cup" };
            GameObject plates = Sprite("Plates", prefabs, 0, 0, 1);
            GameObject table = Obj("Table", null, 0, 3);
            GameObject[] tableObjects = new GameObject[kinds.Length * 2];
            for (int i = 0; i < kinds.Length; i++)
            {
                Sequence(kinds[i], plates.transform, 0, 0, 2, "small" + kinds[i], "big" + kinds[i]);
                tableObjects[2 * i] = Sprite("small" + kinds[i], table.transform, i * 1.5f - 3, 0, 1, false);
                tableObjects[2 * i + 1] = Sprite("big" + kinds[i], table.transform, i * 1.5f - 3, 1, 1, false);
            }
            foreach (GameObject go in tableObjects)
                go.SetActive(false);
            Add<TablePiecesGame>(Obj("TablePiecesGame"),
                ("_objAudioClips", Clips("farfuria mica", "farfurie mare", "lingura mica", "lingura mare", "cutitul mic",
                    "cutitul mare", "furculita mica", "furculita mare", "ceasca mica", "ceasca mare")),
                ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_fullEffect", Effect("EfectFinal", prefabs)),
                ("_badEffect", Effect("EfectGresit", prefabs)), ("_relistenButton", Sprite("Relisten", null, 7, 4, 5)),
                ("_allTableObjects", tableObjects),
                ("_plateSpawnTransforms", new[] { Obj("PlateSpawn1", null, -3, -2).transform, Obj("PlateSpawn2", null, 3, -2).transform }),
                ("_plateSequence", plates.AddComponent<ObjectSequence>()));
        }
    }
}
