/*
 * Runs a picture-completion game in rounds. Each round shows one randomly chosen puzzle with one
 * piece hidden, then spawns a copy of that piece plus two decoys for the player to click. PutQ
 * builds a round and HandlePuzzlePieceMouseEvent reacts to hover and clicks. A correct click plays
 * the good effect and then the full-screen effect, and when that finishes either PutQ starts the
 * next round or Die ends the game. _piecesMap links each spawned piece to its hover overlay, and
 * _canClick blocks input from a correct click until the next round is built.
 */
using System.Collections.Generic;
using DG.Tweening;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using UnityEngine;

namespace Games
{
    public class HalfPuzzleGame : CustomMainGameScript
    {
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private AudioClip _badFXClip;

        [SerializeField] private ParticleSystemCleaner _goodEffect;
        [SerializeField] private ParticleSystemCleaner _fullEffect;
        [SerializeField] private ParticleSystemCleaner _badEffect;
        [SerializeField] private Transform[] _puzzlePieceSpawnTransform;
        [SerializeField] private ObjectSequence _puzzleObjectSequencePrefab;

        [SerializeField] private Sprite[] mouseOverlays;
        /// <summary>
        /// Name of the hidden piece in the puzzle; clicked copies are matched against it after
        /// their clone suffix is cut off.
        /// </summary>
        private string goodPieceName = "";
        /// <summary>
        /// Chooses which child of the puzzle sequence is shown; FullEffectDone ends the game once
        /// its rule reports no numbers left.
        /// </summary>
        private Randomizer _puzzleObjectRandom;
        private GameObject _missignPuzzlePiece;
        private ObjectSequence _puzzleObject;
        /// <summary>
        /// Maps each spawned piece to the overlay child shown on hover; Clear replaces it every
        /// round.
        /// </summary>
        private Dictionary<GameObject, GameObject> _piecesMap = new Dictionary<GameObject, GameObject>();
        private readonly List<GameObject> _spawnedPieces = new List<GameObject>();

        /// <summary>
        /// Cleared on a correct click so the other pieces ignore input while the success effects
        /// play, and set again by PutQ.
        /// </summary>
        private bool _canClick;

        private SoundManager _soundManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;

        private void Start()
        {
            SoundManager.reset();
            _soundManager = SoundManager.getInstance();
            _goodSound = _soundManager.addSound(_goodFXClip, "SFX");
            _badSound = _soundManager.addSound(_badFXClip, "SFX");
            _puzzleObjectRandom = new Randomizer(_puzzleObjectSequencePrefab.children);
            PutQ();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void PutQ()
        {
            // The previous round's pieces and puzzle are destroyed first, so only one round is on
            // screen at a time.
            Clear();
            var puzzleObjectIndex = _puzzleObjectRandom.getRandom();
            _puzzleObject = Instantiate(_puzzleObjectSequencePrefab);
            _puzzleObject.transform.DOScale(1, 0.5f).From(0).SetEase(Ease.OutBack);
            // The hidden piece is the direct child of the chosen puzzle at the index this
            // Randomizer returns.
            var puzzleMissignPieceIndex = new Randomizer(0, 1).getRandom();
            _puzzleObject.setCurrentChildIndex(puzzleObjectIndex);
            _missignPuzzlePiece = _puzzleObject.CurrentChild.transform.GetChild(puzzleMissignPieceIndex).gameObject;
            goodPieceName = _missignPuzzlePiece.name;
            // Hiding the original leaves a gap that shows where the answer belongs; its position
            // is also the tween target on a correct click.
            _missignPuzzlePiece.SetActive(false);
            var pieces = new List<GameObject> { _missignPuzzlePiece };
            // Passing true includes inactive renderers, so the just-hidden piece is among the
            // candidates and has to be filtered out below.
            var allChilds = _puzzleObject.GetComponentsInChildren<SpriteRenderer>(true);
            var extraPiecesRandomizer = new Randomizer(allChilds);
            // i only advances when a candidate is accepted, so drawing continues until two pieces
            // other than the hidden one have been added.
            for(var i = 0; i < 2;)
            {
                var index = extraPiecesRandomizer.getRandom();
                if(allChilds[index].gameObject != _missignPuzzlePiece)
                {
                    pieces.Add(allChilds[index].gameObject);
                    ++i;
                }
            }
            // Shuffling the spawn points puts the correct piece, always first in the list, at a
            // random slot; at least three spawn transforms are needed.
            ArrayUtils.randomize(ref _puzzlePieceSpawnTransform);
            for(var i = 0; i < pieces.Count; ++i)
            {
                // Copies of the hidden piece start inactive like their source, hence the SetActive
                // call.
                var spawnedPiece = Instantiate(pieces[i], _puzzlePieceSpawnTransform[i].position, Quaternion.identity);
                spawnedPiece.SetActive(true);
                // The overlay is cloned before MouseEventSystem is added, so the overlay copy
                // carries no mouse listener of its own.
                _piecesMap.Add(spawnedPiece, CreateOverlay(spawnedPiece.transform));
                var targetPos = spawnedPiece.transform.position.y;
                // Each piece slides up from y = -8 to its spawn height, staggered by 0.1 s per
                // index: 0, 0.1 and 0.2 s for the three pieces.
                spawnedPiece.transform
                    .DOMoveY(targetPos, 0.5f)
                    .SetEase(Ease.OutExpo)
                    .SetDelay(i * 0.1f)
                    .From(-8f);
                var eventListener = spawnedPiece.AddComponent<MouseEventSystem>();
                eventListener.MouseEvent += HandlePuzzlePieceMouseEvent;
                _spawnedPieces.Add(spawnedPiece);
            }
            _canClick = true;
        }

        private void Clear()
        {
            if(_spawnedPieces != null)
            {
                // Each overlay is a child of its piece, so destroying the piece removes its
                // overlay too.
                foreach(var piece in _spawnedPieces)
                {
                    UnityEngine.Object.Destroy(piece);
                }
            }
            _spawnedPieces.Clear();
            _piecesMap = new Dictionary<GameObject, GameObject>();
            if(_puzzleObject != null)
            {
                Destroy(_puzzleObject.gameObject);
            }

        }

        private void HandlePuzzlePieceMouseEvent(GameObject target, MouseEventType type)
        {
            if(!_canClick)
            {
                return;
            }
            if(type == MouseEventType.CLICK)
            {
                // Unsubscribing on any click makes each piece answer only once: a wrong piece
                // stays grey and no longer shows its hover overlay.
                target.GetComponent<MouseEventSystem>().MouseEvent -= HandlePuzzlePieceMouseEvent;
                // Unity appends "(Clone)" to instantiated copies, so only the text before the
                // first '(' is compared, e.g. "3_a(Clone)" gives "3_a".
                if (target.name.Split('(')[0].Equals(goodPieceName))
                {
                    Debug.Log("GOOD!");
                    var renderer = target.GetComponent<SpriteRenderer>();
                    // Draws the moving piece one sorting layer higher than before while it flies
                    // into the gap.
                    renderer.sortingOrder = renderer.sortingOrder + 1;
                    _canClick = false;
                    _goodSound.Play();
                    HandleClotheExitEvent(target);
                    target.transform.DOMove(_missignPuzzlePiece.transform.position, 0.5f).SetEase(Ease.Linear);
                    var goodEffect = Instantiate(_goodEffect, target.transform.position, Quaternion.identity);
                    goodEffect.ParticleSystemDone += EffectDone;
                }
                else
                {
                    Debug.Log("BAD!");
                    _badSound.Play();
                    Instantiate(_badEffect, target.transform.position, Quaternion.identity);
                    target.AddComponent<EDUGrayscale>();
                    HandleClotheExitEvent(target);
                }
            }
            else if(type == MouseEventType.OVER)
            {
                HandleClotheOverEvent(target);
            }
            else if(type == MouseEventType.EXIT)
            {
                HandleClotheExitEvent(target);
            }
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            // Second stage of the success sequence, played at the world origin; its completion
            // decides whether another round follows.
            var fullEffect = Instantiate(_fullEffect, Vector3.zero, Quaternion.identity);
            fullEffect.ParticleSystemDone += FullEffectDone;
        }

        private void FullEffectDone(ParticleSystemEvent target)
        {
            // When the puzzle randomizer has nothing left, the game ends; otherwise a new round
            // replaces the current one.
            if(!_puzzleObjectRandom.randomRule.hasNumbersLeft())
            {
                Debug.Log("END GAME !");
                Die();
            }
            else
            {
                PutQ();
            }

        }

        /// <summary>
        /// target must be a key in _piecesMap, which holds only the pieces spawned in the current
        /// round.
        /// </summary>
        private void HandleClotheOverEvent(GameObject target)
        {
            if(!_piecesMap[target].activeSelf)
            {
                _piecesMap[target].SetActive(true);
            }
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _piecesMap[target].SetActive(false);
        }

        private GameObject CreateOverlay(Transform target)
        {
            // Cloning the piece as its own child and zeroing the local position stacks the overlay
            // exactly on top of it.
            var overlay = Instantiate(target, target);
            overlay.transform.localPosition = Vector3.zero;
            var spriteRenderer = overlay.GetComponent<SpriteRenderer>();

            Debug.Log("target.name: " + target.name);

            // The overlay sprite is picked by the leading number of the piece name: "2_x(Clone)"
            // gives "2", so mouseOverlays[2] is used. The text before the first '_' must parse as
            // an integer that is a valid index.
            var targetNameSplited = target.name.Split('_');

            Debug.Log("targetNameSplited[0]: " + targetNameSplited[0]);

            int targetNameSplitedInt = int.Parse(targetNameSplited[0]);

            spriteRenderer.sprite = mouseOverlays[targetNameSplitedInt];

            spriteRenderer.sortingOrder = 1;
            // Removing the collider leaves only the piece underneath with a collider to be hit.
            Destroy(overlay.GetComponent<Collider2D>());

            // Overlays start hidden until HandleClotheOverEvent shows them.
            overlay.gameObject.SetActive(false);
            return overlay.gameObject;
        }
    }
}
