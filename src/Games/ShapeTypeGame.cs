/*
 * Runs a shape quiz where each round a voice names a randomly chosen shape and the player must
 * click the single matching answer among distractors. Create draws the asked index and shuffles
 * the answer slots. It gives the first slot the correct shape and the rest other indexes, then
 * wires hover overlays and click handlers, with _shapesMap linking each clickable child to its
 * overlay. A correct click plays the good sound, whose completion calls MoveNext to start the next
 * round or call Die after _toAsk rounds. A wrong click removes that answer.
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
    public class ShapeTypeGame : CustomMainGameScript
    {
        [SerializeField]
        private AudioClip[] _shapeClips;
        [SerializeField]
        private AudioClip _goodFXClip;
        [SerializeField]
        private AudioClip _badFXClip;
        [SerializeField]
        private ParticleSystemCleaner _goodEffect;
        [SerializeField]
        private ParticleSystemCleaner _badEffect;
        [SerializeField]
        private ObjectSequence _shapeSequence;
        [SerializeField]
        private ObjectSequence _answerShapePrefab;
        [SerializeField]
        private GameObject _relistenButton;

        [SerializeField]
        private Transform[] _answerShapesTransform;

        [SerializeField]
        private int _toAsk;
        [SerializeField, ReadOnly]
        private int _asked;

        private ObjectSequence _askedShape;
        private Randomizer _shapeTypeRandom;
        private bool _canClick;
        private int _count;
        private int _goodShapeCount;

        private SoundManager _sManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;

        private string _askedShapeString;

        private Dictionary<GameObject, GameObject> _shapesMap = new Dictionary<GameObject, GameObject>();

        private List<ObjectSequence> badShapes;


        void Start()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();

            _goodSound = _sManager.addSound(_goodFXClip, "SFX");
            _badSound = _sManager.addSound(_badFXClip, "SFX");
            _sManager.addSounds(_shapeClips, "VOICE");

            // Relisten replays only on release and only while the round still accepts clicks.
            _relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

            // This randomizer tracks which shape types were already asked, and Clear resets it
            // once none are left, so types repeat only after a full cycle.
            _shapeTypeRandom = new Randomizer(_shapeSequence.children);

            Create();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        void DoRelisten(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.UP && _canClick)
            {
                PlaySound(_askedShapeString);
            }
        }

        void Create()
        {
            Clear();

            int randomSequenceIndex = _shapeTypeRandom.getRandom();
            _askedShape = Instantiate(_shapeSequence);
            _askedShape.setCurrentChildIndex(randomSequenceIndex);

            // Start the Good shapes counter, 1 good shape is the max.
            _goodShapeCount = 1;

            // Shuffling first means the slot at index 0, which gets the correct shape, lands at a
            // random position.
            ArrayUtils.randomize(ref _answerShapesTransform);

            Randomizer createRandom = new Randomizer(_answerShapePrefab.children); // We don't want the asked shape among the wrong answers, so we block it.
            createRandom.randomRule.addBlock(randomSequenceIndex);

            for (int i = 0; i < _answerShapesTransform.Length; ++i)
            {
                ObjectSequence s = Instantiate(_answerShapePrefab, _answerShapesTransform[i].transform.position, transform.rotation);

                if (i < _goodShapeCount)
                {
                    s.setCurrentChildIndex(randomSequenceIndex);
                } else
                {
                    s.setCurrentChildIndex(createRandom.getRandom());
                    badShapes.Add(s);
                }

                float y = s.transform.position.y;
                // Each answer starts at y = -6 and eases up to its slot, staggered by 0.1 s per
                // index, so with four slots the last starts 0.3 s after the first.
                s.transform.DOMoveY(y, 0.5f).SetEase(Ease.OutExpo).SetDelay(i * 0.1f).From(-6f, true, false);

                // Handle response shapes events.
                var shape = s.CurrentChild.GetComponent<ObjectSequence>();
                // This picks a random variant of the answer, and its current child is the object
                // that receives mouse events and keys _shapesMap.
                shape.setRandomCurrentChildIndex();

                // Handle overlay 
                _shapesMap.Add(shape.CurrentChild, CreateOverlay(shape.CurrentChild.transform));

                // Tablet reaction
                shape.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += HandleShapeMouseEvents;
            }

            // The voice clip is looked up by this child name, so VOICE clips must share names with
            // the shape sequence's children.
            _askedShapeString = _askedShape.CurrentChild.name;
            Debug.Log(_askedShapeString ?? "");
            PlaySound(_askedShapeString);

            _canClick = true;

            _count = 0;
        }

        void PlaySound(string name)
        {
            // Stopping everything first keeps a replay from overlapping the previous voice line.
            _sManager.StopAll();
            _sManager.Play(_sManager.getLayerByName("VOICE").getSoundByName(name));
        }

        void Clear()
        {
            badShapes = new List<ObjectSequence>();

            if (_shapesMap.Count > 0)
            {
                foreach (var item in _shapesMap)
                {
                    if (item.Key != null)
                    {
                        // Map keys are inner children, so the root is destroyed to remove the
                        // whole answer object along with its overlay.
                        Destroy(item.Key.transform.root.gameObject);

                    }
                }
            }

            Destroy(_askedShape?.gameObject);

            _shapesMap = new Dictionary<GameObject, GameObject>();

            if (!_shapeTypeRandom.randomRule.hasNumbersLeft())
            {
                _shapeTypeRandom.randomRule.Reset();
            }
        }


        void HandleShapeMouseEvents(GameObject target, MouseEventType type)
        {
            if (!_canClick)
            {
                return;
            }

            if (type == MouseEventType.UP)
            {
                // A click counts as correct when the clicked answer's root child index equals the
                // last value recorded by the asked-shape randomizer.
                if (target.transform.root.GetComponent<ObjectSequence>().CurrentChildIndex == _shapeTypeRandom.randomRule.getLastBlock())
                {
                    // Clicks stay locked until Create builds the next round, so a double click
                    // cannot count twice.
                    _canClick = false;

                    ++_count;


                    Debug.Log("GOOD!");

                    _goodSound.Play();
                    _sManager.Play(_goodSound).SoundComplete += MoveNext;

                    foreach (var item in badShapes)
                    {
                        // The distractors are hidden, leaving only the correct answer visible
                        // while the good sound plays.
                        item.gameObject.SetActive(false);
                    }

                    // Effect
                    Instantiate(_goodEffect, target.transform.position, Quaternion.identity);

                }
                else
                {
                    Debug.Log("BAD!");

                    _badSound.Play();

                    Instantiate(_badEffect, target.transform.position, transform.rotation);

                    // Unsubscribing and deactivating takes the wrong answer, with its overlay
                    // child, out of further play.
                    target.GetComponent<MouseEventSystem>().MouseEvent -= HandleShapeMouseEvents;
                    target.SetActive(false);
                }
            }
            else if (type == MouseEventType.OVER)
            {
                HandleClotheOverEvent(target);
            }
            else if (type == MouseEventType.EXIT)
            {
                HandleClotheExitEvent(target);
            }
        }

        void MoveNext(AudibleSound sound)
        {
            // With _goodShapeCount = 1, one correct click ends the round; for example, with _toAsk
            // = 3, Die runs after the third round.
            if (_count >= _goodShapeCount)
            {
                Debug.Log("Found all shapes of type " + _shapeSequence.children[_shapeTypeRandom.randomRule.getLastBlock()].name);

                _asked++;

                if (_asked >= _toAsk)
                {
                    Debug.Log("END GAME !");

                    Die();
                    return;
                }

                Create();
            }
        }

        void HandleClotheOverEvent(GameObject target)
        {
            if (!_shapesMap[target].activeSelf)
            {
                _shapesMap[target].SetActive(true);
            }

        }

        void HandleClotheExitEvent(GameObject target)
        {
            _shapesMap[target].SetActive(false);
        }
  
        GameObject CreateOverlay(Transform target)
        {
            // Cloning the shape as its own child puts the copy at the same spot and makes it
            // follow the original's transform.
            Transform overlay = Instantiate(target, target);
            overlay.transform.localPosition = Vector3.zero;
            var spriteRenderer = overlay.GetComponent<SpriteRenderer>();
            // The result is a black copy 3% larger than the original, drawn at sorting order -1.
            spriteRenderer.sortingOrder = -1;
            spriteRenderer.color = Color.black;

            // Removing the copy's collider leaves the original as the only collider on this spot.
            Destroy(overlay.GetComponent<Collider2D>());

            overlay.localScale = new Vector3(1.03f, 1.03f, 0);
            overlay.gameObject.SetActive(false);
            return overlay.gameObject;
        }
    }
}
