/*
 * Moves the character between three lanes and reacts to what it touches. Update turns a click's
 * world y, or the Up and Down keys, into a lane of -1, 0 or 1, and Move tweens the object to y =
 * 3.5 times that lane. A trigger listener added in Start handles contacts: on an Obstacle it
 * raises BrownieHit and reloads the current scene two seconds later, and on a Gift it raises
 * BrownieGiftCollect with the parent's ObjectSequence. It destroys whatever it touched.
 * StopWalking freezes input for good.
 */
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Events;

namespace Games
{
    public class BrownieController : MonoBehaviour
    {
        [SerializeField]
        private Animator _brownieAnimator;
        [SerializeField]
        private float offset = 1.8f;
        [SerializeField]
        private float moveDuration = 0.5f;
        [SerializeField]
        private GameObject _hitStarsEffect;

        public event UnityAction<Transform> BrownieHit;
        public event UnityAction<ObjectSequence> BrownieGiftCollect;
        public event UnityAction SideClick;

        private Tween moveTween;
        private int _sideIndex;
        private bool _canMove = true;

        private void Start()
        {
            gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnBrownieTrigger;
        }

        public void StopWalking()
        {
            _canMove = false;

            var animator = GetComponent<Animator>();
            animator.enabled = false;
        }

        private void OnBrownieTrigger(ColliderEventSystem eventTarget, Collider2D other)
        {
            if (other.CompareTag("Obstacle"))
            {
                Debug.Log("[Brownie] Brownie hit!");

                _hitStarsEffect.SetActive(true);

                BrownieHit?.Invoke(other.transform);

                // The reload is an Invoke by name, so renaming BrownieWasHit would silently break
                // it.
                Invoke("BrownieWasHit", 2);
            }
            else if (other.CompareTag("Gift"))
            {
                other.transform.DOKill();

                Debug.Log("[Brownie] Gift collected!");

                Instantiate(_hitStarsEffect, other.transform.position, Quaternion.identity);

                BrownieGiftCollect?.Invoke(other.transform.parent.GetComponent<ObjectSequence>());
            }

            // This runs for any tag, so untagged colliders touching the character are destroyed
            // too.
            Destroy(other.gameObject);
        }

        private void BrownieWasHit()
        {
            Navigator.getInstance().LoadLevel(Navigator.getInstance().currentScene);
        }

        private void Update()
        {
            if (!_canMove)
            {
                return;
            }

            var mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);

            if (Input.GetMouseButtonDown(0))
            {
                var side = GetSideFromMousePosition(mousePosition);
                _sideIndex = side;
                Move(side);
            }

            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                ChangeSide(1);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                ChangeSide(-1);
            }
        }

        private void ChangeSide(int direction)
        {
            // The lane is clamped, so pressing Up in the top lane keeps lane 1 but still calls
            // Move and raises SideClick.
            _sideIndex = Mathf.Clamp(_sideIndex + direction, -1, 1);
            Move(_sideIndex);
        }

        private int GetSideFromMousePosition(Vector3 mousePosition)
        {
            // With offset 1.8, a click at y = -2 picks lane -1, one at y = 0.5 picks lane 0, and
            // one at y = 1.8 picks lane 1.
            if (mousePosition.y <= -offset)
                return -1;
            else if (mousePosition.y >= offset)
                return 1;
            return 0;
        }

        private void Move(int side)
        {
            SideClick?.Invoke();

            // Killing the running tween lets a new input retarget mid-move instead of two tweens
            // competing for y.
            moveTween?.Kill();
            float targetY = 3.5f * side;
            moveTween = transform.DOMoveY(targetY, moveDuration).SetEase(Ease.OutExpo);
        }
    }
}
