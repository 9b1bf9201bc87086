// Stand-in for the engine's scene file of "Outro": the closing narration with continue and replay buttons.
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class OutroScene
    {
        [Scene("Outro")]
        private static void Build()
        {
            MainCamera();
            Add<Outro>(Obj("Outro"), ("_continuaButton", Sprite("continua", null, 4, -4, 5)), ("_replayButton", Sprite("replay", null, -4, -4, 5)));
        }
    }
}
