/*
 * Runs rounds of a fill-the-gap puzzle. Start resets the sound manager, picks four road prefab
 * indexes (two from each of two ranges) and builds the first road. GetRandomRoad copies the road,
 * hides one of its pieces, and slides in two candidate copies: the hidden piece and a different
 * one. Mouse events from both candidates go through HandleShapeEvent, and _canClick blocks input
 * while a correct answer is animating. A correct click spawns the good effect, and that effect's
 * ParticleSystemDone event calls EffectDone, which either builds the next road or ends the game
 * with Die.
 */
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Games
{
    public class CastlePuzzleGame : CustomMainGameScript
    {
        [SerializeField]
        private AudioClip _goodFXClip = null;
        [SerializeField]
        private AudioClip _badFXClip = null;
        [SerializeField]
        private ParticleSystemCleaner _goodEffect = null;
        [SerializeField]
        private ParticleSystemCleaner _badEffect = null;
        [SerializeField]
        private Transform[] _elements = null;
        [SerializeField]
        private GameObject[] _roads = null;

        /// <summary>
        /// Road prefab indexes for the whole game, in play order; _roadIndex walks through them,
        /// one per solved road.
        /// </summary>
        private List<int> _roadsIndexes = new List<int>();
        private List<ObjectSequence> _roadElements = new List<ObjectSequence>();
        /// <summary>
        /// Maps each candidate root to its black hover outline built by CreateOverlay; filled by
        /// InitializeTarget and read by the hover handlers.
        /// </summary>
        private Dictionary<GameObject, GameObject> _shapeSequenceMap = new Dictionary<GameObject, GameObject>();
        private int _roadIndex;
        private SoundManager _sManager;
        private SoundClip _goodSound, _badSound;
        private GameObject _goodTarget, _badTarget;
        /// <summary>
        /// Set false once the correct candidate is clicked, so nothing reacts until the next road
        /// resets it.
        /// </summary>
        private bool _canClick = true;
        private GameObject _road;


        void Start()
        {
            SoundManager.reset();

            // The sound clips are registered after reset, so each game starts with only its own
            // two effects.
            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip);
            _badSound = _sManager.addSound(_badFXClip);

            RandomizeRoadIndexes();
            GetRandomRoad();

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void RandomizeRoadIndexes()
        {
            // Two indexes come from the first range and two from the second, so four roads are
            // played in total and EffectDone ends the game after the fourth.
            Randomizer normalRoadsRand = new Randomizer(0, 3, false);
            Randomizer difficultRoadsRand = new Randomizer(4, 8, false);

            AddRandomIndex(normalRoadsRand, 2);
            AddRandomIndex(difficultRoadsRand, 2);

        }

        private void AddRandomIndex(Randomizer randomizer, int count)
        {
            for (int i = 0; i < count; i++)
            {
                _roadsIndexes.Add(randomizer.getRandom());
            }
        }

        private void GetRandomRoad()
        {
            // Each road replaces the previous one, so the old road copy is destroyed first.
            if (_road != null)
                Destroy(_road);

            _road = Instantiate(_roads[_roadsIndexes[_roadIndex]]);
            _road.SetActive(true);
            // Keeps only road pieces whose child index is 5 or less and drops the first match,
            // because GetComponentsInChildren returns the road's own component first when it has
            // one.
            _roadElements = _road.GetComponentsInChildren<ObjectSequence>().Where(i => i.CurrentChildIndex <= 5).Skip(1).ToList();

            Randomizer randomElements = new Randomizer(_elements, true);
            Randomizer randomRoadElements = new Randomizer(_roadElements, true);

            if (_goodTarget != null)
            {
                Destroy(_goodTarget);
            }

            if (_badTarget != null)
            {
                Destroy(_badTarget);
            }

            // Retries until the two candidates show different child indexes. For example, if both
            // draws pick the same road piece, both copies show the same shape and the loop
            // repeats. Each retry destroys the last pair and clears the outline map, because
            // InitializeTarget uses Dictionary.Add and would throw on a leftover key.
            int goodIndex = 0, badIndex = 0;
            do
            {
                Destroy(_goodTarget);
                Destroy(_badTarget);
                _shapeSequenceMap.Clear();
                goodIndex = randomRoadElements.getRandom();
                badIndex = randomRoadElements.getRandom();

                _goodTarget = InitializeTarget(_roadElements[goodIndex].gameObject, _elements[randomElements.getRandom()].transform.position, true);
                _badTarget = InitializeTarget(_roadElements[badIndex].gameObject, _elements[randomElements.getRandom()].transform.position, false);


            } while (_goodTarget.GetComponent<ObjectSequence>().CurrentChildIndex == _badTarget.GetComponent<ObjectSequence>().CurrentChildIndex);

            // Both candidates end at the good candidate's x and keep their own y, so their final
            // column does not reveal which one is correct.
            float targetX = _goodTarget.transform.position.x;
            AnimateTarget(_goodTarget, targetX);
            AnimateTarget(_badTarget, targetX);

            _goodTarget.AddComponent<MouseEventSystem>().MouseEvent += HandleShapeEvent;
            _badTarget.AddComponent<MouseEventSystem>().MouseEvent += HandleShapeEvent;

            // This hidden piece is the gap; HandleGoodTarget later finds it as the only inactive
            // road element, which relies on every other element staying active.
            _roadElements[goodIndex].gameObject.SetActive(false);

            _canClick = true;
        }

        /// <summary>
        /// Copies a road piece at a slot position and raises its sprite's sorting order by 5 so it
        /// draws above the road. It adds a box collider to the visible child and registers a hover
        /// outline keyed by the new root object.
        /// </summary>
        private GameObject InitializeTarget(GameObject target, Vector3 position, bool isGood)
        {
            GameObject targetObj = Instantiate(target, position, transform.rotation);
            targetObj.name = isGood ? "Good Target" : "Bad Target";
            ObjectSequence targetSequence = targetObj.GetComponent<ObjectSequence>();

            SpriteRenderer spriteR = targetSequence.CurrentChild.GetComponent<SpriteRenderer>();
            spriteR.sortingOrder = spriteR.sortingOrder + 5;
            spriteR.gameObject.AddComponent<BoxCollider2D>();

            _shapeSequenceMap.Add(targetObj, CreateOverlay(targetSequence.CurrentChild.transform));

            return targetObj;
        }

        private void AnimateTarget(GameObject target, float x)
        {
            // DOTween From(12) starts the tween at x = 12 and moves to x over 0.5 s. The random
            // delay of up to 0.1 s staggers the two candidates.
            target.transform.DOMoveX(x, 0.5f).From(12).SetEase(Ease.OutExpo).SetDelay(0.1f * Random.value);
        }

        private void HandleShapeEvent(GameObject target, MouseEventType type)
        {
            // Hover and exit are ignored as well as clicks, so outlines stay frozen while the
            // correct answer flies in.
            if (!_canClick)
                return;

            if (type == MouseEventType.CLICK)
            {
                if (target == _goodTarget)
                {
                    // Locked before the handler runs, so a second click during the move tween
                    // cannot start another round.
                    _canClick = false;
                    HandleGoodTarget();
                }
                else
                {
                    HandleBadTarget(target);
                }
            }
            else if (type == MouseEventType.OVER)
            {
                HandleShapeOverEvent(target);
            }
            else if (type == MouseEventType.EXIT)
            {
                HandleShapeExitEvent(target);
            }
        }

        private void HandleGoodTarget()
        {
            Debug.Log("GOOD!");
            this._goodSound.Play();
            // The next road is triggered by this effect finishing, through EffectDone, not by the
            // move tween below completing.
            ParticleSystemCleaner effect = Instantiate(_goodEffect, Vector3.zero, transform.rotation);
            effect.ParticleSystemDone += EffectDone;

            // The gap is the road element deactivated in GetRandomRoad. When the tween completes,
            // the candidate is destroyed and that original piece is shown in its place.
            ObjectSequence targetSequence = _roadElements.Find((ObjectSequence elem) => !elem.gameObject.activeSelf);
            Transform p = targetSequence.transform;

            _goodTarget.transform.DOMove(p.position, 0.5f)
                .SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(_goodTarget);
                    targetSequence.gameObject.SetActive(true);
                });
        }

        private void HandleBadTarget(GameObject target)
        {
            // Unsubscribing makes the wrong candidate inert for the rest of the round. The other
            // candidate stays clickable.
            target.GetComponent<MouseEventSystem>().MouseEvent -= HandleShapeEvent;

            foreach (SpriteRenderer render in target.GetComponentsInChildren<SpriteRenderer>())
            {
                render.gameObject.AddComponent<EDUGrayscale>();
            }

            // Hides this candidate's outline, since its exit event will no longer arrive.
            HandleShapeExitEvent(target);
            Instantiate(_badEffect, target.transform.position, transform.rotation);
            this._badSound.Play();
            Debug.Log("BAD!");
        }

        private void HandleShapeOverEvent(GameObject target)
        {
            // The dictionary indexer throws for any object not registered by InitializeTarget, so
            // only the two candidates may raise these events.
            if (!_shapeSequenceMap[target].activeSelf)
                _shapeSequenceMap[target].SetActive(true);
        }

        private void HandleShapeExitEvent(GameObject target)
        {
            _shapeSequenceMap[target].SetActive(false);
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            // With four road indexes, the fourth solved road makes _roadIndex 4, which ends the
            // game.
            _roadIndex++;

            if (_roadIndex >= _roadsIndexes.Count)
            {
                Debug.Log("END GAME GOOD!");
                Die();
            }
            else
            {
                GetRandomRoad();
            }
        }


        /// <summary>
        /// Builds a hover outline. The piece is copied as its own child, centred on it, drawn
        /// behind it in black and scaled to 1.03, so only a thin dark rim shows. The collider is
        /// removed so the outline does not catch mouse events, and the outline starts hidden.
        /// </summary>
        private GameObject CreateOverlay(Transform piece)
        {
            Transform overlay = Instantiate(piece, piece);
            overlay.transform.localPosition = Vector3.zero;
            SpriteRenderer spriteR = overlay.GetComponent<SpriteRenderer>();
            spriteR.sortingOrder = -1;
            spriteR.color = Color.black;
            Destroy(overlay.GetComponent<Collider2D>());
            overlay.localScale = new Vector3(1.03f, 1.03f, 0);
            overlay.gameObject.SetActive(false);
            return overlay.gameObject;
        }
    }
}
