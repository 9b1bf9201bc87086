// Stand-in for the engine's scene file of c1cap2_6: the brownie runs in three lanes catching the gifts that come at it, a snowdrift in the bottom lane.
using Games;
using SelbeRio.Common;
using SelbeRio.Visual;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class BrownieGiftCollectGameScene
    {
        [Scene("c1cap2_6")]
        private static void Build()
        {
            MainCamera().gameObject.AddComponent<EDUCam>();
            Transform prefabs = Prefabs();
            Add<BackgroundRepeater>(Sprite("Background", null, 0, 0, 0, false));
            Obj("LaneTop", null, 0, 3.5f);
            Obj("LaneMiddle", null, 0, 0);
            Obj("LaneBottom", null, 0, -3.5f);
            GameObject gift = Obj("Gift", prefabs);
            Trigger(Sprite("present", gift.transform, 0, 0, 2), "Gift");
            Trigger(Sprite("Snowdrift", null, -6, -3.5f, 2), "Obstacle");
            GameObject brownie = Trigger(Sprite("Brownie", null, -6, 0, 3), "Untagged");
            brownie.AddComponent<Rigidbody2D>().isKinematic = true;
            GameObject stars = Obj("HitStars", brownie.transform);
            stars.SetActive(false);
            BrownieController controller = Add<BrownieController>(brownie,
                ("_brownieAnimator", brownie.AddComponent<Animator>()), ("_hitStarsEffect", stars));
            GameObject[] finalGifts = { Sprite("FinalGift1", null, -1, -2, 2, false), Sprite("FinalGift2", null, 1, -2, 2, false) };
            foreach (GameObject go in finalGifts)
                go.SetActive(false);
            GameObject fill = Sprite("ProgressBarFill", Obj("ProgressBar", null, -2, 4.6f).transform, 0, 0, 5, false);
            fill.transform.localScale = new Vector3(0, 1, 1);
            Add<BrownieGiftCollectGame>(Obj("BrownieGiftCollectGame"),
                ("_goodFXClip", Clip("bine")), ("_goodEffect", Effect("EfectBine", prefabs)),
                ("_brownieController", controller), ("elfTransform", Sprite("Elf", null, 12, 0, 3, false).transform),
                ("giftPrefab", gift.AddComponent<ObjectSequence>()), ("finalGifts", finalGifts), ("_toCollect", 3),
                ("progressBarFill", fill.transform));
        }

        private static GameObject Trigger(GameObject go, string tag)
        {
            go.tag = tag;
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            return go;
        }
    }
}
