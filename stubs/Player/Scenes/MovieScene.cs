// Stand-in for the engine's scene file of "Movie": a camera, the movie player and its four buttons and controls.
using SelbeRio.Interface;
using UnityEngine.Video;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class MovieScene
    {
        [Scene("Movie")]
        private static void Build()
        {
            MainCamera();
            Add<MoviePlayer>(Obj("MoviePlayer"), ("videoPlayer", Obj("Video").AddComponent<VideoPlayer>()),
                ("skipButton", UIButton("skip", null).gameObject), ("backButton", UIButton("back", null).gameObject),
                ("restartButton", UIButton("restart", null).gameObject), ("continueButton", UIButton("continue", null).gameObject),
                ("controlUI", Obj("controls")));
        }
    }
}
