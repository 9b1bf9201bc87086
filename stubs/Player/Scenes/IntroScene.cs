// Stand-in for the engine's scene file of "Intro": the picture of the chosen entry (one sequence per chapter), skip and back buttons.
using System.Linq;
using SelbeRio.Visual;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class IntroScene
    {
        [Scene("Intro")]
        private static void Build()
        {
            MainCamera();
            ObjectSequence pictures = Obj("Pictures").AddComponent<ObjectSequence>();
            Sequence("c1", pictures.transform, 0, 0, 0, Enumerable.Range(1, 8).Select(n => "c1i" + n).ToArray());
            Sequence("c2", pictures.transform, 0, 0, 0, Enumerable.Range(1, 7).Select(n => "c2i" + n).ToArray());
            Add<Intro>(Obj("Intro"), ("_introImageSequence", pictures),
                ("_skipButton", Sprite("skip", null, 6, -4, 5)), ("_backButton", Sprite("back", null, -6, -4, 5)));
        }
    }
}
