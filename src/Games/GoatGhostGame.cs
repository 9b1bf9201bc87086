/*
 * Runs a matching game in rounds: a ghost goat shows one shape, and the player must click the goat
 * showing that same shape among several decoys. CreateGame draws the round's shape, shuffles the
 * goat prefabs, gives the first one that shape and the others shapes from a second randomizer that
 * has it blocked, and records every spawned goat's shape in _goatMap. GoatClick checks clicks
 * against the last block of _goatRandom's rule; a wrong goat is grayed out and disabled, and the
 * right one flies to the ghost in OnGood. When the good effect ends, EffectComplete either starts
 * another CreateGame round or calls Die once _goatRandom's rule has no numbers left.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

namespace Games
{
    public class GoatGhostGame : CustomMainGameScript
    {
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private AudioClip _badFXClip;
        [SerializeField] private ParticleSystemCleaner _goodEffect;
        [SerializeField] private ParticleSystemCleaner _badEffect;

        [SerializeField] private Transform _overlay;
        [SerializeField] private ObjectSequence[] _goatSequencePrefabs;
        [SerializeField] private ObjectSequence _ghostGoatSequencePrefab;

        /// <summary>
        /// Shape index shown by each spawned goat, ghost included; entries stay in the map after
        /// their objects are destroyed until the next round clears it.
        /// </summary>
        private readonly Dictionary<ObjectSequence, int> _goatMap = new Dictionary<ObjectSequence, int>();

        /// <summary>
        /// Lives for the whole game; its rule decides both the expected shape on a click and when
        /// the game ends.
        /// </summary>
        private Randomizer _goatRandom;
        private bool _canClick = true;

        private SoundManager _sManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;

        private void Start()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip, "SFX");
            _badSound = _sManager.addSound(_badFXClip, "SFX");

            // Built over the ghost sequence's children, the same list of shapes every goat can
            // display.
            _goatRandom = new Randomizer(_ghostGoatSequencePrefab.children);
            StartCoroutine(CreateGame());

            //capture mouse events
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private IEnumerator CreateGame()
        {
            // Clicks stay off until the slide-in has run for one second.
            _canClick = false;
            int goatChildIndex = _goatRandom.getRandom();

            Randomizer goatShapeRandom = new Randomizer(_ghostGoatSequencePrefab.children);
            // This round's shape is added as a block to a fresh randomizer used only for the decoy
            // goats.
            goatShapeRandom.randomRule.addBlock(goatChildIndex);

            DestroyExistingGoats();

            //Spawn and animate goats
            ArrayUtils.randomize(ref _goatSequencePrefabs);
            int length = _goatSequencePrefabs.Length;
            for (int i = 0; i < length; i++)
            {
                ObjectSequence goat = Instantiate(_goatSequencePrefabs[i],
                    _goatSequencePrefabs[i].transform.position,
                    transform.rotation);
                goat.gameObject.SetActive(true);

                // Index 0 gets the round's shape; every other goat draws from goatShapeRandom.
                goat.setCurrentChildIndex(i == 0 ? goatChildIndex : goatShapeRandom.getRandom());

                goat.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += GoatClick;
                _goatMap.Add(goat, goat.CurrentChildIndex);

                float posX = _goatSequencePrefabs[i].transform.position.x;
                // Each goat slides in from x = 12 with a delay of i times a random 0.1 to 0.5 s,
                // so later goats tend to arrive later.
                goat.transform.DOMoveX(posX, 0.75f).From(12f).SetEase(Ease.OutExpo).SetDelay(i * Random.Range(0.1f, 0.5f));
            }

            // The ghost is put in the map but gets no SequenceMouseEvent, so it cannot be clicked.
            ObjectSequence ghostGoat = Instantiate(_ghostGoatSequencePrefab, _ghostGoatSequencePrefab.transform.position,
                transform.rotation);
            ghostGoat.gameObject.SetActive(true);
            ghostGoat.setCurrentChildIndex(goatChildIndex);
            _goatMap.Add(ghostGoat, ghostGoat.CurrentChildIndex);

            float position = ghostGoat.transform.position.x;
            // The ghost slides in from the opposite side, x = -12.
            ghostGoat.transform.DOMoveX(position, 0.75f).From(-12f).SetEase(Ease.OutExpo);

            yield return new WaitForSeconds(1f);
            _canClick = true;
        }

        private void DestroyExistingGoats()
        {
            foreach (ObjectSequence goat in _goatMap.Keys)
            {
                // Unity's overloaded null check skips goats already destroyed by OnGood.
                if (goat != null)
                {
                    Destroy(goat.gameObject);
                }
            }

            _goatMap.Clear();
        }

        private void GoatClick(ObjectSequence target, MouseEventType type)
        {
            if (!_canClick)
            {
                return;
            }

            if (type == MouseEventType.CLICK)
            {
                // A goat missing from the map leaves shapeIndex at 0.
                _goatMap.TryGetValue(target, out int shapeIndex);

                if (shapeIndex == _goatRandom.randomRule.getLastBlock())
                {
                    _canClick = false;
                    _goodSound.Play();
                    OnGood(target);
                }
                else
                {
                    Debug.Log("Bad!");
                    _badSound.Play();
                    Instantiate(_badEffect, target.transform.position, transform.rotation);
                    // Unsubscribing stops this goat from reacting to clicks or hovers again.
                    target.GetComponent<SequenceMouseEvent>().MouseEvent -= GoatClick;

                    //disable and gray out bad goat
                    var renderers = target.GetComponentsInChildren<SpriteRenderer>();
                    // Stops any slide-in still running so the grayed goat stays where it is.
                    target.transform.DOKill();

                    foreach (SpriteRenderer spriteRenderer in renderers)
                    {
                        spriteRenderer.gameObject.AddComponent<EDUGrayscale>();
                    }
                }

                _overlay.gameObject.SetActive(false);
            }

            else if (type == MouseEventType.OVER)
            {
                // Only placed when hidden, so moving onto another goat before an EXIT does not
                // move it.
                if (!_overlay.gameObject.activeSelf)
                {
                    _overlay.gameObject.SetActive(true);
                    _overlay.position = target.transform.position;
                }
            }
            else if (type == MouseEventType.EXIT)
            {
                _overlay.gameObject.SetActive(false);
            }
        }

        private void OnGood(ObjectSequence target)
        {
            Debug.Log("Good!");
            // The correct goat grows and moves to the ghost's prefab position in half a second.
            target.transform.DOScale(1.35f, 0.5f);
            target.transform.DOMove(_ghostGoatSequencePrefab.transform.position, 0.5f).SetEase(Ease.OutExpo)
                .OnComplete(() =>
                {
                    ParticleSystemCleaner eff = Instantiate(_goodEffect, target.transform.position, transform.rotation);
                    // The next round is started from EffectComplete once this effect finishes.
                    eff.ParticleSystemDone += EffectComplete;

                    // Every other map entry, including the ghost, is destroyed once the correct
                    // goat arrives.
                    var others = _goatMap.Keys.Where(goat => goat != target);

                    foreach (ObjectSequence obj in others)
                    {
                        if (obj != null)
                        {
                            obj.transform.DOKill();
                            Destroy(obj.gameObject);
                        }
                    }
                });
        }

        private void EffectComplete(ParticleSystemEvent target)
        {
            // Ends the game when _goatRandom's rule has no numbers left; otherwise a new round is
            // built.
            if (!_goatRandom.randomRule.hasNumbersLeft())
            {
                Debug.Log("END GAME GOOD!");
                Die();
                return;
            }

            StartCoroutine(CreateGame());
        }
    }
}
