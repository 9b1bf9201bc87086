/*
 * Drives a side-scrolling skier. Each frame it pushes the Rigidbody2D right at a constant speed,
 * handles jumps on Space or left click, swaps the pose shown by the ObjectSequence and fills a
 * progress bar. A trigger with an Obstacle-tagged collider freezes the skier in a fallen pose,
 * raises SkierHit and schedules a respawn 2 s later, 25 units behind the hit point. Passing MaxX
 * raises OnFinish once and stops all further updates.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using System.Collections;
using UnityEngine;

namespace Games
{
    public class SkierController : MonoBehaviour
    {
        /// <summary>
        /// Finish line in world x; it is also the divisor for the progress bar, so it must not be
        /// zero.
        /// </summary>
        public float MaxX;
        [SerializeField] private float jumpForce = 5f;
        [SerializeField] private float moveSpeed = 3f;
        [SerializeField] private GameObject _snowEffect;
        [SerializeField] private ObjectSequence _skierSequence;
        [SerializeField] private Transform groundCheck;
        [SerializeField] private LayerMask groundLayer;
        [SerializeField] private Rigidbody2D rb;
        [SerializeField] private bool finishReached = false;
        [SerializeField] private bool isGrounded = true;
        [SerializeField, ReadOnly] private bool isFell = false;
        [SerializeField] private Transform mainCameraPos;

        [SerializeField] private Transform progressBarFill;
        private float progressBarFillScaleXMax = 4.15f;

        private Coroutine _hitCoroutine;
        private Vector3 _lastCheckpointPosition;

        /// <summary>
        /// Off from the first obstacle hit until respawn, so one fall reacts to a single trigger.
        /// </summary>
        private bool _detectCollisions = true;

        public event System.Action<bool> SkierHit;
        public event System.Action OnFinish;

        public event System.Action OnJump; 

        private void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            var eventSystem = gameObject.AddComponent<ColliderEventSystem>();
            eventSystem.TriggerEntered += HandleTrigger;
            finishReached = false;
            isGrounded = true;
        }

        private void HandleTrigger(ColliderEventSystem eventTarget, Collider2D other)
        {
            if(!_detectCollisions)
            {
                return;
            }
            if(other.CompareTag("Obstacle"))
            {
                _detectCollisions = false;
                _skierSequence.setCurrentChildIndex(2);
                isFell = true;
                // Turning off simulation holds the skier in place during the fall;
                // RespawnFromLastCheckpoint turns it back on.
                rb.simulated = false;
                SkierHit?.Invoke(false);
                _snowEffect.SetActive(false);

                // Respawn point is 25 units back and 2.2 up: a hit at (100, -3) respawns at (75,
                // -0.8).
                var delta = 25f;
                _lastCheckpointPosition = new Vector3(transform.position.x - delta, transform.position.y + 2.2f);

                if(other.transform.parent.TryGetComponent<ObjectSequence>(out var obstacleSequence))
                {
                    // For an obstacle whose sequence shows child 3, the threshold is 1.5 times the
                    // obstacle's x (x = 40 gives 60); a skier left of it is tweened onto the
                    // obstacle over 0.5 s.
                    if(obstacleSequence.CurrentChildIndex == 3)
                    {
                        var obstaclePos = other.transform.position.x;
                        var obstacleThreshold = obstaclePos + obstaclePos / 2;
                        if(this.transform.position.x < obstacleThreshold)
                        {
                            transform.DOMove(other.transform.position, 0.5f);
                        }

                    }
                }

                Invoke(nameof(RespawnFromLastCheckpoint), 2f);
            }
        }

        public void RespawnFromLastCheckpoint()
        {
            transform.position = _lastCheckpointPosition;
            _detectCollisions = true;

            isFell = false;
            rb.simulated = true;
        }

        private void Update()
        {
            // Nothing runs while fallen or after the finish, so velocity, input and the bar stay
            // frozen.
            if (finishReached || isFell)
                return;

            if (transform.position.x > MaxX)
            {
                _snowEffect.SetActive(false);
                Debug.Log("END GAME!");
                finishReached = true;
                OnFinish?.Invoke();
                return;
            }

            // Only horizontal velocity is overwritten; y is kept so gravity and jump impulses
            // still act.
            rb.velocity = new Vector2(moveSpeed, rb.velocity.y);

            if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                // isGrounded comes back through a fixed 1.7 s timer rather than a ground contact
                // test, so at most one jump starts per 1.7 s.
                if (isGrounded)
                {
                    isGrounded = false;
                    Jump();

                    Invoke(nameof(ReGround), 1.7f);
                }
            }

            // Snow shows only while grounded; child 1 is the airborne pose and child 0 the skiing
            // pose, each set only when not already shown.
            _snowEffect.SetActive(isGrounded);
            if (!isGrounded)
            {
                if (_skierSequence.CurrentChildIndex != 1)
                    _skierSequence.setCurrentChildIndex(1);
            }
            else
            {
                if (_skierSequence.CurrentChildIndex != 0)
                    _skierSequence.setCurrentChildIndex(0);
            }

            // Progress as a percentage of MaxX, mapped onto the bar with a 0.066 offset and capped
            // at 4.15: with MaxX = 100 and x = 50, 4.15 × 0.5 + 0.066 = 2.141.
            var progressBarFillScaleX = (transform.position.x * 100) / MaxX;
            var progressBarFillScaleXCalculated = progressBarFillScaleXMax * (progressBarFillScaleX / 100)
                + 0.066f;
            if (progressBarFillScaleXCalculated > progressBarFillScaleXMax)
                progressBarFillScaleXCalculated = progressBarFillScaleXMax;
            progressBarFill.localScale = new Vector3(progressBarFillScaleXCalculated, 
                progressBarFill.localScale.y, progressBarFill.localScale.z);
        }

        private void ReGround()
        {
            isGrounded = true;
        }

        private void Jump()
        {
            // Listeners are notified before the upward impulse is applied.
            OnJump?.Invoke();
            rb.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }

        /// <summary>
        /// Blinks all child sprites five times, half transparent then opaque for 0.25 s each, 2.5 s
        /// in all.
        /// </summary>
        private IEnumerator DoBlink()
        {
            var renderers = GetComponentsInChildren<SpriteRenderer>(true);
            for (var i = 0; i < 5; ++i)
            {
                foreach (var renderer in renderers)
                {
                    renderer.color = new Color(1f, 1f, 1f, 0.5f);
                }
                yield return new WaitForSeconds(0.25f);
                foreach (var renderer in renderers)
                {
                    // Vector4.one converts to opaque white, restoring the sprites' full tint.
                    renderer.color = Vector4.one;
                }
                yield return new WaitForSeconds(0.25f);
            }
        }
    }
}
