/*
 * Moves a 2D rocket left and right between minX and maxX from the arrow keys or A/D, and gives it
 * a capped upward push through addJump. Collision and trigger contacts are not handled here; they
 * are forwarded as RocketCharHit and RocketCharTriggered events carrying this instance, so
 * listeners decide what a contact means.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SelbeRio.Characters
{
    public class RocketChar : MonoBehaviour
    {
        public event UnityAction<RocketChar, Collider2D, Collision2D> RocketCharHit;
        public event UnityAction<RocketChar, Collider2D> RocketCharTriggered;

        public float minX;
        public float maxX;

        public GameObject leftArrow;
        public GameObject rightArrow;

        [ReadOnly]
        public Rigidbody2D body;

        public string[] exceptioNames = { "Arrow" };

        public bool canMove = true;
        public float horizontalSpeed = 0.5f;
        public float jumpMaxForce = 500;

        bool goLeft = false;
        bool goRight = false;

        void Awake()
        {
            body = GetComponent<Rigidbody2D>();

            if (leftArrow != null)
            {
                leftArrow.SetActive(false);
            }

            if (rightArrow != null)
            {
                rightArrow.SetActive(false);
            }
        }

        /// <summary>
        /// Cancels any downward motion, then tops the push up to jumpMaxForce, where currentSpeed
        /// is the force that would have produced the current upward velocity in one physics step.
        /// With mass 1, fixedDeltaTime 0.02 and velocity.y 4, currentSpeed is 200 and a force of
        /// 300 is added; at velocity.y 10 it reaches 500 and nothing is added.
        /// </summary>
        public void addJump()
        {
            if (body.velocity.y < 0)
            {
                // Zeroing the whole vector also drops any horizontal velocity.
                body.velocity = Vector2.zero;
            }

            float currentSpeed = body.velocity.y / Time.fixedDeltaTime * body.mass;
            if (jumpMaxForce - currentSpeed > 0)
            {
                body.AddForce(new Vector2(0, jumpMaxForce - currentSpeed));
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (RocketCharTriggered != null)
            {
                RocketCharTriggered(this, collider);
            }
        }

        private void OnCollisionEnter2D(Collision2D col)
        {
            if (RocketCharHit != null)
            {
                RocketCharHit(this, col.collider, col);
            }
        }

        /// <summary>
        /// The move methods run from here, where Time.deltaTime equals the fixed time step.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || goLeft)
            {
                moveLeft();
            }

            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || goRight)
            {
                moveRight();
            }
        }

        public void moveLeft()
        {
            if (!canMove)
            {
                return;
            }

            float movement = horizontalSpeed * Time.deltaTime;

            var pos = gameObject.transform.position;
            // A step that would pass minX is skipped entirely, so the rocket stops short of the
            // bound instead of snapping onto it; moveRight treats maxX the same way.
            if (pos.x - movement >= minX)
            {
                pos.x -= movement;
            }
            gameObject.transform.position = pos;
        }

        public void moveRight()
        {
            if (!canMove)
            {
                return;
            }

            float movement = horizontalSpeed * Time.deltaTime;

            var pos = gameObject.transform.position;
            if (pos.x + movement <= maxX)
            {
                pos.x += movement;
            }
            gameObject.transform.position = pos;
        }
    }
}
