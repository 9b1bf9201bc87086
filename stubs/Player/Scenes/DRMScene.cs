// Stand-in for the engine's scene file of "DRM", the first scene: a camera and the licence check.
using SelbeRio.Common;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class DRMScene
    {
        [Scene("DRM")]
        private static void Build()
        {
            MainCamera().gameObject.AddComponent<EDUCam>();
            Obj("DRM").AddComponent<SelbeRio.Interface.DRM.DRM>();
        }
    }
}
