// Stand-in for the engine's scene file of c1cap2_4: two snowmen, of squares on the right and of circles on the left, built shape by shape.
using Games;
using UnityEngine;
using static Player.SceneKit;

namespace Player.Scenes
{
    public static class GeometricSnowmenGameScene
    {
        [Scene("c1cap2_4")]
        private static void Build()
        {
            MainCamera();
            Transform prefabs = Prefabs();
            GameObject circleShape = Sprite("circleShape", null, -2, -3.5f, 3, false);
            circleShape.AddComponent<CircleCollider2D>();
            Add<GeometricSnowmenGame>(Obj("GeometricSnowmenGame"),
                ("_goodFXClip", Clip("bine")), ("_badFXClip", Clip("gresit")),
                ("_shapesHeadSprites", Blanks("head", 2)),
                ("_leftSnowmanClothes", Hidden(Sprite("leftHat", null, -3, 3, 2, false), Sprite("leftScarf", null, -3, 1.5f, 2, false))),
                ("_rightSnowmanClothes", Hidden(Sprite("rightHat", null, 3, 3, 2, false), Sprite("rightScarf", null, 3, 1.5f, 2, false))),
                ("_blinkSquares", Renderers(Sprite("blinkSquareBottom", null, 3, 0, 1, false), Sprite("blinkSquareTop", null, 3, 2, 1, false))),
                ("_blinkCircles", Renderers(Sprite("blinkCircleTop", null, -3, 2, 1, false), Sprite("blinkCircleBottom", null, -3, 0, 1, false))),
                ("_goodEffect", Effect("EfectBine", prefabs)), ("_fullEffect", Effect("EfectFinal", prefabs)),
                ("_badEffect", Effect("EfectGresit", prefabs)),
                ("_clickableShapes", new[] { Sprite("squareShape", null, 2, -3.5f, 3), circleShape }),
                ("_squares", new[] { Sprite("square", null, 3, 0, 2, false), Sprite("square", null, 3, 2, 2, false) }),
                ("_circles", new[] { Sprite("circle", null, -3, 0, 2, false), Sprite("circle", null, -3, 2, 2, false) }));
        }

        private static GameObject[] Hidden(params GameObject[] objects)
        {
            foreach (GameObject go in objects)
                go.SetActive(false);
            return objects;
        }

        private static SpriteRenderer[] Renderers(params GameObject[] objects)
        {
            return System.Array.ConvertAll(objects, go => go.GetComponent<SpriteRenderer>());
        }
    }
}
