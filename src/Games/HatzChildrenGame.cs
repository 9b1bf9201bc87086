/*
 * Runs rounds in which several kids wear the same hat, except one kid whose hat is hidden, and the
 * player picks the matching hat from a row of candidates. PutQ clears the previous round, shuffles
 * the spawn points, draws the target hat variant and builds the kids and hats one frame apart,
 * then enables clicks. A correct click flies the hat onto the bareheaded kid. The chained good and
 * full effects then reach FullEffectDone, which starts another PutQ or calls Die once the hat
 * randomizer has no numbers left. A wrong hat is grayed out and loses its click handler.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

namespace Games
{
    public class HatzChildrenGame : CustomMainGameScript
    {

        [SerializeField]
        private AudioClip _goodFXClip;
        [SerializeField]
        private AudioClip _badFXClip;

        [SerializeField]
        private ParticleSystemCleaner _goodEffect;
        [SerializeField]
        private ParticleSystemCleaner _fullEffect;
        [SerializeField]
        private ParticleSystemCleaner _badEffect;
        [SerializeField]
        private ObjectSequence _hatPrefab;
        [SerializeField]
        private ObjectSequence _kidPrefab;
        [SerializeField]
        private Transform[] _hatSpawnTransformPositions;
        [SerializeField]
        private Transform[] _kidsSpawnTransformPositions;

        private Randomizer _hatRandom;
        private Randomizer _kidRandom;

        /// <summary>
        /// Spawned roots that Clear destroys at the start of each round.
        /// </summary>
        private readonly List<GameObject> _spawnedHat = new List<GameObject>();
        private readonly List<GameObject> _spawnedKids = new List<GameObject>();

        /// <summary>
        /// Maps each candidate hat child to its outline overlay; it is replaced each round, so
        /// lookups cover only the current hats.
        /// </summary>
        private Dictionary<GameObject, GameObject> _hatMap = new Dictionary<GameObject, GameObject>();
        /// <summary>
        /// Off while a round is being built and after a correct pick, so clicks during animations
        /// are ignored.
        /// </summary>
        private bool _canClick;
        /// <summary>
        /// The hat hidden on the kid at index 2, where the correct hat flies to.
        /// </summary>
        private Transform _missingHatTransform;
        private SoundManager _soundManager;

        private SoundClip _goodSound;
        private SoundClip _badSound;

        private void Start()
        {
            SoundManager.reset();
            _soundManager = SoundManager.getInstance();
            _goodSound = _soundManager.addSound(_goodFXClip, "SFX");
            _badSound = _soundManager.addSound(_badFXClip, "SFX");

            _kidRandom = new Randomizer(_kidPrefab.children, false);

            _hatRandom = new Randomizer(_hatPrefab.children, false);
            StartCoroutine(PutQ());

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private IEnumerator PutQ()
        {
            Clear();

            // Waits a frame so the objects queued for Destroy by Clear are gone before new ones
            // spawn.
            yield return null;

            //Randomize spawn points
            ArrayUtils.randomize(ref _kidsSpawnTransformPositions);
            // Shuffling both arrays places the correct hat, always built at i = 0, and the
            // bareheaded kid, always i = 2, at random spots. The loop needs at least three kid
            // positions and at least as many hat positions as kid positions.
            ArrayUtils.randomize(ref _hatSpawnTransformPositions);

            var hatIndex = _hatRandom.getRandom(false);

            // Decoy hats come from a separate randomizer over the same variants, with the target
            // index added as a block.
            Randomizer badHatRandomnes = new Randomizer(_hatPrefab.children, false);
            badHatRandomnes.randomRule.addBlock(hatIndex);

            for (int i = 0; i < _kidsSpawnTransformPositions.Length; i++)
            {
                //Build kids
                var kid = Instantiate(_kidPrefab, _kidsSpawnTransformPositions[i].position, Quaternion.identity);

                // Kid variants are recycled once used up, so there can be more spawn points than
                // variants.
                if (!_kidRandom.randomRule.hasNumbersLeft())
                {
                    _kidRandom.randomRule.Reset();
                }
                kid.setCurrentChildIndex(_kidRandom.getRandom(false));

                var kidHat = kid.CurrentChild.GetComponent<ObjectSequence>();
                // Every kid's hat shows the target variant.
                kidHat.setCurrentChildIndex(hatIndex);

                //Build the hats
                var hat = Instantiate(_hatPrefab, _hatSpawnTransformPositions[i].position, Quaternion.identity);
                // Hats grow in from zero scale, each 0.1 s after the previous one; for example,
                // the third hat (i = 2) starts after 0.2 s.
                hat.transform.DOScale(1, .5f).SetDelay((i * .1f)).From(0).SetEase(Ease.OutBack);
                if (i == 0)
                {
                    hat.setCurrentChildIndex(hatIndex);
                }
                else
                {
                    hat.setCurrentChildIndex(badHatRandomnes.getRandom(false));
                }

                hat.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += HandleHatMouseEvents;
                _hatMap.Add(hat.CurrentChild, CreateOverlay(hat.CurrentChild.transform));

                _spawnedHat.Add(hat.gameObject);
                _spawnedKids.Add(kid.gameObject);

                //Add the move animation because I can't do it to the prefab .-.

                var kidEndPosition = kid.transform.position.y;
                // Kids slide up from y = -9.5 to their spawn height with the same staggered delay.
                kid.transform.DOMoveY(kidEndPosition, .5f).From(-9.5f).SetDelay((i * 0.1f)).SetEase(Ease.OutExpo);
                yield return null;
                // The kid at i = 2 loses its hat, and that spot becomes the target for the correct
                // pick.
                if (i == 2)
                {
                    kidHat.CurrentChild.SetActive(false);
                    _missingHatTransform = kidHat.CurrentChild.transform;
                }

            }

            // Clicks are allowed only after every kid and hat exists, because the click handlers
            // need _missingHatTransform and the overlay map.
            _canClick = true;
        }

        private void Clear()
        {
            if (_spawnedHat != null)
            {
                foreach (var s in _spawnedHat)
                {
                    Destroy(s);
                }
            }

            if (_spawnedKids != null)
            {
                foreach (var s in _spawnedKids)
                {
                    Destroy(s);
                }
            }

            _spawnedHat.Clear();
            _spawnedKids.Clear();
            _hatMap = new Dictionary<GameObject, GameObject>();
        }


        private void HandleHatMouseEvents(GameObject target, MouseEventType type)
        {
            if (!_canClick) return;
            switch (type)
            {
                case MouseEventType.CLICK:
                    {
                        // Each hat reacts to one click only; after unsubscribing it also receives
                        // no more hover events.
                        target.GetComponent<MouseEventSystem>().MouseEvent -= HandleHatMouseEvents;

                        // The clicked child's sibling index is compared with the last block
                        // recorded by _hatRandom's rule to decide whether this is the correct hat.
                        if (target.transform.GetSiblingIndex() == _hatRandom.randomRule.getLastBlock())
                        {
                            //Make it stand out
                            var sprRenderer = target.GetComponent<SpriteRenderer>();
                            // The raised sorting order keeps the hat drawn above the others while
                            // it moves.
                            sprRenderer.sortingOrder += 1;
                            _canClick = false;
                            //Animate it here.
                            Debug.Log("GOOD!");
                            _goodSound.Play();
                            target.transform.DOMove(_missingHatTransform.position, .5f)
                                .SetEase(Ease.Linear)
                                .OnComplete(() =>
                                {
                                    target.SetActive(false);
                                    _missingHatTransform.gameObject.SetActive(true);
                                    // The effect spawns where the hat stopped, on the kid, and its
                                    // completion chains into the full effect.
                                    Instantiate(_goodEffect, target.transform.position, Quaternion.identity).ParticleSystemDone += EffectDone;

                                });
                        }
                        else
                        {
                            _badSound.Play();
                            Instantiate(_badEffect, target.transform.position, Quaternion.identity);
                            // The grayscale component marks the wrong pick, which can no longer be
                            // clicked.
                            target.AddComponent<EDUGrayscale>();
                            Debug.Log("BAD!");
                        }
                        break;
                    }
                case MouseEventType.OVER:
                    {
                        HandleClotheOverEvent(target);
                        break;
                    }
                case MouseEventType.EXIT:
                    {
                        HandleClotheExitEvent(target);
                        break;
                    }
            }
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            Instantiate(_fullEffect, Vector3.zero, Quaternion.identity).ParticleSystemDone += FullEffectDone;
        }

        private void FullEffectDone(ParticleSystemEvent target)
        {
            // The game ends once the hat randomizer has no numbers left; otherwise a new round is
            // built.
            if (!_hatRandom.randomRule.hasNumbersLeft())
            {
                //Done
                Debug.Log("END GAME !");
                Die();
            }
            else
            {
                StartCoroutine(PutQ());
            }
        }

        private void HandleClotheOverEvent(GameObject target)
        {
            if (!_hatMap[target].activeSelf)
            {
                _hatMap[target].SetActive(true);
            }
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _hatMap[target].SetActive(false);
        }

        /// <summary>
        /// Builds the same outline overlay as DressPart: a black copy behind the hat, 3% larger,
        /// with no collider, inactive until hovered.
        /// </summary>
        private GameObject CreateOverlay(Transform target)
        {
            var clonedClothe = Instantiate(target, target);
            clonedClothe.transform.localPosition = Vector3.zero;
            var renderer = clonedClothe.GetComponent<SpriteRenderer>();
            renderer.sortingOrder = -1;
            renderer.color = Color.black;
            Destroy(clonedClothe.GetComponent<Collider2D>());
            clonedClothe.localScale = new Vector3(1.03f, 1.03f);
            clonedClothe.gameObject.SetActive(false);
            return clonedClothe.gameObject;
        }





    }

}
