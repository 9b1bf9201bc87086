/*
 * Runs rounds in which every shape prefab is copied in shuffled order and rises into place. Only
 * one copy belongs to the target group, outer child index 0, and clicking it is the correct
 * answer. CreateGame builds a round, ShapeMouseEvent handles clicks and hover outlines, and the
 * good effect's completion calls EffectDone. EffectDone starts another round until _shapeRandom's
 * rule has no numbers left, then calls Die. _canClick and _shapeSequenceMap are shared by all
 * three.
 */
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using System.Collections.Generic;
using UnityEngine;


namespace Games
{
    public class CircleShapeGame : CustomMainGameScript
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
        private ObjectSequence[] _shapeSequences = null;
        
        private Randomizer _shapeTypeRandom;
        private List<GameObject> _shapeSequenceList = new List<GameObject>();
        private Dictionary<GameObject, GameObject> _shapeSequenceMap = new Dictionary<GameObject, GameObject>();
        /// <summary>
        /// Picks which nested shape the correct copy shows each round; running out of its numbers
        /// ends the game.
        /// </summary>
        private Randomizer _shapeRandom;
        private SoundManager _sManager;
        private SoundClip _goodSound, _badSound;
        private bool _canClick = true;


        void Start()
        {
            SoundManager.reset();

            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip);
            _badSound = _sManager.addSound(_badFXClip);

            _shapeTypeRandom = new Randomizer(_shapeSequences[0].children, false);
            // Built from the first prefab's first child, so the number of rounds depends on how
            // many nested shapes that child holds.
            _shapeRandom = new Randomizer(_shapeSequences[0].children[0].GetComponent<ObjectSequence>().children, false);

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            CreateGame();
        }

        private void CreateGame()
        {
            Clear();

            // The serialized array itself is shuffled in place, so a different prefab becomes the
            // first copy, and therefore the correct one, from round to round.
            ArrayUtils.randomize(ref _shapeSequences);

            Randomizer randomSequences = new Randomizer(_shapeSequences[0].children, false);
            // Index 0 marks the target group. The first copy is set to it directly, and 0 is added
            // to this randomizer's block rule for the other copies.
            randomSequences.randomRule.addBlock(0);


            float delay = 0.1f;
            float duration = 0.5f;
            for (int i = 0; i < _shapeSequences.Length; i++)
            {
                ObjectSequence shapeSequence = Instantiate(_shapeSequences[i]);
                
                shapeSequence.gameObject.SetActive(true);
                _shapeSequenceList.Add(shapeSequence.gameObject);

                // Each copy is snapped to y = -6.5 and tweened back to its prefab height with a
                // staggered delay; for example, copy 3 starts rising after 0.3 s.
                float originalPos = shapeSequence.transform.localPosition.y;
                float shapeDelay = i * delay;
                shapeSequence.transform.localPosition = new Vector3(shapeSequence.transform.localPosition.x, -6.5f, shapeSequence.transform.localPosition.z);
                shapeSequence.transform.DOMoveY(originalPos, duration).From(-6.5f).SetEase(Ease.OutExpo).SetDelay(shapeDelay);

                int r = (i == 0) ? i : randomSequences.getRandom();
                shapeSequence.setCurrentChildIndex(r);

                ObjectSequence childSequence = shapeSequence.CurrentChild.GetComponent<ObjectSequence>();
                if (i == 0)
                {
                    childSequence.setCurrentChildIndex(_shapeRandom.getRandom());
                }
                else
                {
                    childSequence.setRandomCurrentChildIndex();
                }

                // Any EDUGrayscale component on the chosen child is removed so the shape starts in
                // colour.
                if (childSequence.CurrentChild.GetComponent<EDUGrayscale>() != null)
                {
                    Destroy(childSequence.CurrentChild.GetComponent<EDUGrayscale>());
                }


                // The clickable nested child is the key, since that is the object whose
                // MouseEventSystem reports events.
                _shapeSequenceMap.Add(childSequence.CurrentChild, CreatePieceOverlay(childSequence.CurrentChild.transform));

                childSequence.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += ShapeMouseEvent;
            }
            _canClick = true;
        }

        /// <summary>
        /// Destroys the previous round's copies, whose outlines are children and go with them, then
        /// replaces the outline map.
        /// </summary>
        private void Clear()
        {
            if (_shapeSequenceList != null)
            {
                foreach (GameObject item in _shapeSequenceList)
                {
                    Destroy(item.gameObject);
                }
            }
            _shapeSequenceList.Clear();
            _shapeSequenceMap = new Dictionary<GameObject, GameObject>();
        }

        private void ShapeMouseEvent(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK && _canClick)
            {
                // The copies have no parent, so root is the copy's outer sequence; outer index 0
                // means the target group.
                uint index = target.transform.root.GetComponent<ObjectSequence>().CurrentChildIndex;

                if (index == 0)
                {
                    _canClick = false;
                    Debug.Log("GOOD!");

                    this._goodSound.Play();
                    // Every other shape is greyed out, leaving the chosen one in colour while the
                    // effect plays.
                    foreach (KeyValuePair<GameObject, GameObject> entry in _shapeSequenceMap)
                    {
                        if (entry.Key != target)
                            entry.Key.AddComponent<EDUGrayscale>();
                    }

                    ParticleSystemCleaner effect = Instantiate(_goodEffect, Vector3.zero, transform.rotation);
                    effect.ParticleSystemDone += EffectDone;
                }
                else
                {
                    // A wrong shape stops receiving events, is greyed out and loses its outline;
                    // the player may keep trying the others.
                    target.GetComponent<MouseEventSystem>().MouseEvent -= ShapeMouseEvent;
                    this._badSound.Play();

                    Instantiate(_badEffect, target.transform.position, transform.rotation);
                    target.AddComponent<EDUGrayscale>();
                    _shapeSequenceMap[target].SetActive(false);
                    Debug.Log("BAD!");
                }
            }

            // Runs after the click branch, so a correct click has already cleared _canClick and
            // the outlines stop changing.
            if (_canClick)
            {
                if (type == MouseEventType.OVER)
                {
                    if (!_shapeSequenceMap[target].activeSelf)
                        _shapeSequenceMap[target].SetActive(true);
                }
                else if (type == MouseEventType.EXIT)
                {
                    _shapeSequenceMap[target].SetActive(false);
                }
            }
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            if (!_shapeRandom.randomRule.hasNumbersLeft())
            {
                Debug.Log("END GAME GOOD!");
                Die();
            }
            else
            {
                CreateGame();
            }
        }

        /// <summary>
        /// Builds a black copy of the piece as its own child at scale 1.03, drawn behind it with
        /// its collider removed. Shown on hover, it outlines the shape.
        /// </summary>
        private GameObject CreatePieceOverlay(Transform piece)
        {
            Transform overlay = Instantiate(piece, piece);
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
