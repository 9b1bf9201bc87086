/*
 * Runs a round-based choice between two tooth objects. Each round spawns a fresh copy of the
 * _objectSequence prefab, selects a top-level child, then sets that child's own index from the
 * Randomizer matching it. A click is correct when the tooth's name does not start with the
 * selected child's name. A correct click blocks input and plays the good effect; its EffectDone
 * callback either spawns the next round or calls Die after _toAsk rounds. Hovering a tooth shows a
 * black outline copy of its first child.
 */
using System.Collections.Generic;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

namespace Games
{
    public class GoodTeethGame : CustomMainGameScript
    {
        [SerializeField]
        private AudioClip _goodFXClip;
        [SerializeField]
        private AudioClip _badFXClip;

        [SerializeField]
        private ParticleSystemCleaner _goodEffect;

        [SerializeField]
        private ParticleSystemCleaner _badEffect;

        [SerializeField]
        private GameObject _goodTeeth;
        /// <summary>
        /// Links each tooth object to its outline overlay for the hover handlers.
        /// </summary>
        private readonly Dictionary<GameObject, GameObject> _teethMap = new Dictionary<GameObject, GameObject>();
        [SerializeField]
        private GameObject _badTeeth;

        [SerializeField]
        private ObjectSequence _objectSequence;
        private ObjectSequence _spawnedObjectSequence;
        /// <summary>
        /// One Randomizer per top-level child of the prefab, built once in Start and reused by
        /// every Spawn.
        /// </summary>
        private Randomizer[] _objectsRandomizers;

        [SerializeField]
        private int _toAsk;
        [SerializeField, ReadOnly]
        private int _asked;

        private bool _canClick;

        /// <summary>
        /// Teeth clicked wrongly this round; Spawn resets it, so a repeated click is ignored only
        /// within the same round.
        /// </summary>
        private List<GameObject> alreadyClicked;

        private SoundManager _soundManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;

        private void Start()
        {
            SoundManager.reset();

            _soundManager = SoundManager.getInstance();

            _goodSound = _soundManager.addSound(
                _goodFXClip,
                "SFX");
            _badSound = _soundManager.addSound(
                _badFXClip,
                "SFX");

            // Built only for the first two children of the prefab, so Spawn's lookup by
            // CurrentChildIndex needs that index to be 0 or 1.
            _objectsRandomizers = new[]
            {
                new Randomizer(_objectSequence.children[0].GetComponent<ObjectSequence>().children, false),
                new Randomizer(_objectSequence.children[1].GetComponent<ObjectSequence>().children, false)
            };

            _goodTeeth.AddComponent<MouseEventSystem>().MouseEvent += TeethClick;
            _badTeeth.AddComponent<MouseEventSystem>().MouseEvent += TeethClick;

            // Each overlay copies the first child of the tooth, not the tooth itself.
            _teethMap.Add(_goodTeeth, CreateOverlay(_goodTeeth.transform.GetChild(0)));
            _teethMap.Add(_badTeeth, CreateOverlay(_badTeeth.transform.GetChild(0)));

            // The first round is spawned here and counts toward _asked.
            Spawn();

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void Spawn()
        {
            alreadyClicked = new List<GameObject>();

            // Only one spawned sequence exists at a time; the previous round's copy is destroyed
            // first.
            if (_spawnedObjectSequence != null)
            {
                Destroy(_spawnedObjectSequence.gameObject);
            }

            _spawnedObjectSequence = Instantiate(_objectSequence);
            _spawnedObjectSequence.setRandomCurrentChildIndex();

            // The randomizer is chosen by the top-level index just selected, so each branch draws
            // from its own pool.
            _spawnedObjectSequence.CurrentChild.GetComponent<ObjectSequence>()
           .setCurrentChildIndex(_objectsRandomizers[_spawnedObjectSequence.CurrentChildIndex].getRandom(false));

            _canClick = true;
            _asked++;
        }

        private void TeethClick(GameObject target, MouseEventType type)
        {
            if (!_canClick)
            {
                return;
            }

            if (type == MouseEventType.CLICK && !alreadyClicked.Contains(target))
            {
                // The test is negated: clicking the tooth whose name begins with the current
                // child's name is the wrong answer, and the other tooth is right.
                if (!target.name.StartsWith(_spawnedObjectSequence.CurrentChild.name))
                {
                    _canClick = false;

                    Debug.Log("Good!");
                    _goodSound.Play();
                    // The effect plays at the origin; its completion starts the next round or ends
                    // the game.
                    Instantiate(_goodEffect, Vector3.zero, Quaternion.identity).ParticleSystemDone += EffectDone;
                }
                else
                {
                    _badSound.Play();
                    Debug.Log("Bad!");
                    alreadyClicked.Add(target);
                }
            }
            else
            {
                if (type == MouseEventType.OVER)
                {
                    HandleClotheOverEvent(target);
                }
                else if (type == MouseEventType.EXIT)
                {
                    HandleClotheExitEvent(target);
                }
            }
        }

        /// <summary>
        /// Because Spawn increments _asked, _toAsk = 3 plays three rounds: _asked becomes 1, 2 and
        /// 3 over the spawns, and the correct answer in round three meets 3 &gt;= 3 and calls Die.
        /// </summary>
        private void EffectDone(ParticleSystemEvent target)
        {
            if (_asked >= _toAsk)
            {
                Debug.Log("END GAME !");
                Die();
            }
            else
            {
                // Hides both outlines before the new round is spawned.
                HandleClotheExitEvent(_goodTeeth);
                HandleClotheExitEvent(_badTeeth);
                Spawn();
            }
        }

        private void HandleClotheOverEvent(GameObject target)
        {
            if (!_teethMap[target].activeSelf)
            {
                _teethMap[target].SetActive(true);
            }
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _teethMap[target].SetActive(false);
        }

        /// <summary>
        /// Builds the same black outline as the snowmen game's CreateOverlay: a collider-less copy
        /// behind the target at 1.03 scale, left inactive until hovered.
        /// </summary>
        private GameObject CreateOverlay(Transform target)
        {
            var overlayCharacter = Instantiate(target, target);
            overlayCharacter.transform.localPosition = Vector3.zero;

            var overlayRenderer = overlayCharacter.GetComponent<SpriteRenderer>();
            overlayRenderer.sortingOrder = -1;
            overlayRenderer.color = Color.black;

            Destroy(overlayCharacter.GetComponent<Collider2D>());

            overlayCharacter.localScale = new Vector3(1.03f, 1.03f, 0f);

            overlayCharacter.gameObject.SetActive(false);

            return overlayCharacter.gameObject;
        }
    }
}
