// Stand-in for the engine's scene file of c1cap2_7: a skier going right along the slope, jumping over a rock, to the flag.
using Games;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class SkierGameScene
    {
        [Scene("c1cap2_7")]
        private static void Build()
        {
            Camera camera = MainCamera();
            Transform prefabs = Prefabs();
            Obj("Ground", null, 0, -3).AddComponent<BoxCollider2D>().size = new Vector2(200, 1);
            GameObject skier = Obj("Skier", null, 0, -2);
            Rigidbody2D body = skier.AddComponent<Rigidbody2D>();
            skier.AddComponent<BoxCollider2D>();
            ObjectSequence poses = Obj("SkierPoses", skier.transform).AddComponent<ObjectSequence>();
            foreach (string pose in new[] { "skiing", "jumping", "fallen" })
                Sprite(pose, poses.transform, 0, 0, 3, false);
            GameObject rocks = Obj("Obstacle", null, 30, -2.25f);
            rocks.AddComponent<ObjectSequence>();
            GameObject rock = Sprite("rock", rocks.transform, 0, 0, 2);
            rock.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            rock.tag = "Obstacle";
            rock.GetComponent<BoxCollider2D>().isTrigger = true;
            GameObject fill = Sprite("ProgressBarFill", Obj("ProgressBar", null, -2, 4.6f).transform, 0, 0, 5, false);
            SkierController controller = Add<SkierController>(skier,
                ("_snowEffect", Obj("SnowEffect", skier.transform)), ("_skierSequence", poses), ("groundCheck", skier.transform),
                ("rb", body), ("mainCameraPos", camera.transform), ("progressBarFill", fill.transform));
            Add<SkierGame>(Obj("SkierGame"),
                ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")), ("_jumpFXClip", Clip("jump")), ("_skiingFXClip", Clip("skiing", 2)),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_snowEffects", new[] { Obj("Snow1", null, 0, 3), Obj("Snow2", null, 20, 3) }),
                ("_skierController", controller), ("_flag", Sprite("Flag", null, 40, -2, 1, false).transform));
        }
    }
}
