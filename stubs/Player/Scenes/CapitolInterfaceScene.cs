// Stand-in for the engine's scene file of "Interface_Capitol": the chapter screen with one inactive root of numbered elements per play-list chapter.
using SelbeRio.Interface.CapitolInterface;
using SelbeRio.Interface.InterfacePlayList;
using SimpleJSON;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class CapitolInterfaceScene
    {
        [Scene("Interface_Capitol")]
        private static void Build()
        {
            MainCamera();
            GameObject indicator = Obj("indicator");
            InterfaceIndicator look = Add<InterfaceIndicator>(indicator, ("indicators",
                new[] { Sprite("lessonLook", indicator.transform, 0, 0, 3, false), Sprite("gameLook", indicator.transform, 0, 0, 3, false) }));
            // Children "1","2",…: CapButtonResolver makes the odd ones lessons (top row), the even ones games (bottom row).
            JSONNode chapters = JSONNode.Parse(Resources.Load<TextAsset>("ActionList").text)["chapters"];
            GameObject[] capitols = new GameObject[chapters.Count];
            for (int i = 0; i < capitols.Length; i++)
            {
                capitols[i] = Obj("capitol" + (i + 1));
                for (int k = 0; k < chapters[i]["actions"].Count; k++)
                    Sprite((k + 1).ToString(), capitols[i].transform, -7 + k / 2 * 2, k % 2 == 0 ? 1 : -1, 1, false);
                capitols[i].AddComponent<CapButtonResolver>();
                capitols[i].SetActive(false);
            }
            Add<CapitolInterface>(Obj("CapitolInterface"), ("backButton", Sprite("back", null, -7, -4, 2)),
                ("playButton", Sprite("play", null, 7, -4, 2)), ("indicator", look), ("capitols", capitols),
                ("capitolInterfaceSounds", new AudioClip[0]));
        }
    }
}
