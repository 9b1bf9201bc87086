// Stand-in for the engine's scene file of c1cap2_3: Bubu to dress, first hat, scarf and gloves, then boots, jacket and pants.
using Games;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class DressBubuGameScene
    {
        [Scene("c1cap2_3")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            string[] clothes = { "greenhat", "redhat", "purplescarf", "bluescarf", "blueglove", "yellowglove",
                "brownboots", "redboots", "purplejacket", "greenjacket", "greypants", "yellowpants" };
            DressPart[] parts = new DressPart[2];
            for (int p = 0; p < 2; p++)
            {
                GameObject holder = Obj("DressPart" + p, prefabs);
                GameObject[] items = new GameObject[6];
                for (int i = 0; i < 6; i++)
                    items[i] = Sprite(clothes[p * 6 + i], holder.transform, -6 + i % 2 * 2, 3 - i / 2 * 2.5f, 2);
                parts[p] = Add<DressPart>(holder, ("_clothes", items), ("_part", p));
            }
            GameObject bubu = Sprite("Bubu", null, 4, 0, 1, false);
            GameObject[] worn = new GameObject[clothes.Length];
            for (int i = 0; i < clothes.Length; i++)
            {
                worn[i] = Sprite(clothes[i], bubu.transform, 0, 3 - i / 2 * 1.2f, 3, false);
                worn[i].SetActive(false);
            }
            Add<DressBubuGame>(Obj("DressBubuGame"),
                ("_stuffAudioClips", Clips("caciula verde", "caciula rosie", "esarfa mov", "esarfa albastra", "manusi albastre",
                    "manusi galbene", "cizme maro", "cizme rosii", "geaca mov", "geaca verde", "pantaloni gri", "pantaloni galbeni")),
                ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_replaySoundButton", Sprite("ReplaySound", null, 7, 4, 5)),
                ("_bubuClothes", worn), ("_dressPartsHolders", parts));
        }
    }
}
