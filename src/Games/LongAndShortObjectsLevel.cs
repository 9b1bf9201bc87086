/*
 * Builds one matching level out of long and short object sequences. Each long/short pair gets the
 * same child index, drops in from above, and gets a mouse handler and a hidden black outline
 * overlay. The first click sends an object to the first bubble position. A second click on an
 * object with the same child index completes the pair; a mismatch counts as a bad click.
 * `CanClick` locks input during animations. `SelectionComplete` tells the owner whether
 * `_selections` pairs have now been found.
 */
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Games
{
    public class LongAndShortObjectsLevel : MonoBehaviour
    {
        [SerializeField] private Transform _bubblePosition1;
        [SerializeField] private Transform _bubblePosition2;
        [SerializeField] private ObjectSequence[] _longObjects;
        [SerializeField] private ObjectSequence[] _shortObjects;
        [SerializeField] private int _selections;

        public bool CanClick = true;

        public event UnityAction<bool, GameObject[]> SelectionComplete;
        public event UnityAction OnBadSelectionClick;

        private int _foundSelections;

        /// <summary>
        /// Maps each clickable sequence object to its outline overlay; the hover handlers index it
        /// directly, so every object that raises mouse events must be a key.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> _shapesMap = new Dictionary<GameObject, GameObject>();

        private GameObject _shape1, _shape2;
        /// <summary>
        /// -1 means no first object is held; otherwise it holds the child index of the first pick,
        /// which the second pick must equal.
        /// </summary>
        private int _firstSelectedIndex = -1;
        /// <summary>
        /// Objects rejected since the last successful pick; further clicks on them are ignored
        /// until the list is replaced.
        /// </summary>
        private List<ObjectSequence> alreadyClicked;

        private void Start()
        {
            CreateLevel();

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void CreateLevel()
        {
            alreadyClicked = new List<ObjectSequence>();
            ObjectSequence[] tempLongObjects = _longObjects;
            ObjectSequence[] tempShortObjects = _shortObjects;

            // The randomizer is built from the children of the first long object's current child,
            // and one draw is taken per long object, giving each pair its shared index.
            Randomizer randomizer = new Randomizer(_longObjects[0].CurrentChild.GetComponent<ObjectSequence>().children);
            List<int> indexes = new List<int>();

            for (int i = 0; i < tempLongObjects.Length; i++)
            {
                indexes.Add(randomizer.getRandom());
            }

            // The loop runs over the long array's length and reads the short array at the same
            // positions, so there must be at least as many short objects as long ones.
            ArrayUtils.randomize(ref tempShortObjects);
            ArrayUtils.randomize(ref tempLongObjects);

            for (int i = 0; i < tempLongObjects.Length; i++)
            {
                ObjectSequence longSequence = tempLongObjects[i].CurrentChild.GetComponent<ObjectSequence>();
                ObjectSequence shortSequence = tempShortObjects[i].CurrentChild.GetComponent<ObjectSequence>();

                int randomIndex = indexes[i];

                shortSequence.setCurrentChildIndex(randomIndex);
                longSequence.setCurrentChildIndex(randomIndex);

                var initialLongObjectY = longSequence.transform.position.y;
                var initialShortObjectY = shortSequence.transform.position.y;

                // Entries are staggered: pair 0 starts at once and pair 3 after 0.3s, and each
                // falls from y=7 to its placed y over 0.75s.
                float delay = 0.1f * i;
                float duration = 0.75f;

                longSequence.transform.DOMoveY(initialLongObjectY, duration).From(7f).SetDelay(delay).SetEase(Ease.OutExpo);
                shortSequence.transform.DOMoveY(initialShortObjectY, duration).From(7f).SetDelay(delay).SetEase(Ease.OutExpo);

                longSequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnObjectClick;
                shortSequence.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnObjectClick;

                // `Dictionary.Add` throws on a duplicate key, so each sequence object may appear
                // only once across both arrays.
                _shapesMap.Add(longSequence.gameObject, CreateOverlay(longSequence.transform));
                _shapesMap.Add(shortSequence.gameObject, CreateOverlay(shortSequence.transform));
            }

            CanClick = true;
        }

        private GameObject CreateOverlay(Transform target)
        {
            // The object is cloned as its own child and stripped of its sequence, children and
            // collider, leaving a plain sprite that gets no clicks; sorting order -1, black and
            // scale 1.03 make it show as a rim behind the object.
            var overlayObject = Instantiate(target, target);

            Destroy(overlayObject.GetComponent<ObjectSequence>());
            foreach (Transform child in overlayObject)
                Destroy(child.gameObject);
            overlayObject.transform.localPosition = Vector3.zero;

            SpriteRenderer sprite = overlayObject.GetComponent<SpriteRenderer>();
            sprite.sortingOrder = -1;
            sprite.color = Color.black;

            Destroy(overlayObject.GetComponent<Collider2D>());

            overlayObject.localScale = new Vector3(1.03f, 1.03f, 0);

            overlayObject.gameObject.SetActive(false);
            return overlayObject.gameObject;
        }

        private void OnObjectClick(ObjectSequence target, MouseEventType type)
        {
            if (!CanClick)
                return;

            if (type == MouseEventType.CLICK && !alreadyClicked.Contains(target))
            {
                var currentClickedIndex = (int)target.CurrentChildIndex;
                bool isFirstSelection = _firstSelectedIndex == -1;
                // Every accepted click locks input. A first pick is unlocked when its move ends,
                // and a bad second pick is unlocked at once. A matched pair stays locked until the
                // owner sets `CanClick`.
                CanClick = false;
                if (isFirstSelection)
                {
                    _shape1 = target.gameObject;
                    _firstSelectedIndex = currentClickedIndex;
                    AnimateObject(target.transform, 0.75f, _bubblePosition1.position);
                    return;
                }

                // For example, a first pick with index 2 matches a second pick with index 2. A
                // second pick with index 1 is a bad click, and the first pick stays held.
                if (currentClickedIndex == _firstSelectedIndex)
                {
                    _shape2 = target.gameObject;
                    _foundSelections++;
                    AnimateObject(target.transform, 0.75f, _bubblePosition2.position, true);
                }
                else
                {
                    CanClick = true;
                    Debug.Log("Bad click!");
                    alreadyClicked.Add(target);
                    OnBadSelectionClick?.Invoke();
                }

            }
            else if (type == MouseEventType.OVER)
                HandleClotheOverEvent(target.gameObject);
            else if (type == MouseEventType.EXIT)
                HandleClotheExitEvent(target.gameObject);
        }

        private void AnimateObject(Transform target, float scale, Vector3 position, bool moveNext = false)
        {
            // Unsubscribing keeps a picked object from being clicked again, including as its own
            // partner, and it also stops its hover events.
            target.GetComponent<SequenceMouseEvent>().MouseEvent -= OnObjectClick;
            target.DOScale(scale, 0.5f);
            target.DOMove(position, 0.5f).OnComplete(() =>
            {
                if (moveNext)
                {
                    // With `_selections` = 3, the third match reports true and the counter returns
                    // to 0 for a possible reuse.
                    var endLevel = _foundSelections >= _selections;
                    SelectionComplete?.Invoke(endLevel, new GameObject[] { _shape1, _shape2 });

                    // This is cleared after the event has been raised, so the next click starts a
                    // new pair.
                    _firstSelectedIndex = -1;

                    if (endLevel)
                        _foundSelections = 0;
                }
                else
                {
                    CanClick = true;
                }
                // Clearing after each successful pick lets an object rejected against one first
                // pick be tried again against the next.
                alreadyClicked = new List<ObjectSequence>();
            });
        }

        private void HandleClotheOverEvent(GameObject target)
        {
            if (!_shapesMap[target].activeSelf)
                _shapesMap[target].SetActive(true);
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _shapesMap[target].SetActive(false);
        }
    }
}
