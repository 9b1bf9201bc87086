/*
 * Drives a side-scrolling 2D character. While it is alive, each mouse click adds an upward force
 * unless the click lands on a collider carrying one of the listed exception components. After
 * Update, every frame pins the horizontal velocity to speed and clamps the tilt. The character
 * starts dead, so its body stays kinematic until Init is called.
 */
using UnityEngine;
using SelbeRio.Common;

namespace SelbeRio.Characters
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class FlappyChar : MonoBehaviour
    {
        /// <summary>
        /// Component type names are looked up by string on the clicked object. A match suppresses
        /// the jump, so clicking such a button does not also flap.
        /// </summary>
        public string[] hitExceptionScriptNames = { "GameCloseButton" };
        public float forceToAdd = 2;
        public float speed = 4;
        public bool dead = true;

        private Rigidbody2D body;


        protected void Awake()
        {
            body = gameObject.GetComponent<Rigidbody2D>();
        }

        public void Init()
        {
            dead = false;
        }

        bool checkHit(RaycastHit2D hit)
        {
            return hit.collider != null;
        }

        void Update()
        {
            // Setting kinematic here freezes the body while dead, so the force added below has no
            // effect then.
            if (dead)
                body.isKinematic = true;
            else
                body.isKinematic = false;

            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePosition = EDUCam.Instance.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(mousePosition);

                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

                if (checkHit(hit))
                {
                    foreach (string hitExceptionScriptName in hitExceptionScriptNames)
                    {
                        if (hit.collider.gameObject.GetComponent(hitExceptionScriptName) != null)
                        {
                            return;
                        }
                    }
                }

                // jump
                body.AddForce(new Vector2(0, forceToAdd));
            }
        }

        void LateUpdate()
        {
            if (dead)
                return;

            body.velocity = new Vector2(speed, body.velocity.y);

            // Keeps the body's rotation between -45 and 45 degrees.
            body.rotation = Mathf.Clamp(body.rotation, -45, 45);
        }


    }
}
