/*
 * Runs rounds of a jar puzzle. Each round chooses a jar variant on the scene's jar sequence and
 * spawns one piece at each slot in shuffled order, every piece set to that jar variant. Each
 * spawned piece shows a nested piece drawn from a fresh randomizer, and one of those drawn indexes
 * is chosen as the answer: that jar child is hidden and its pink overlay is shown. Clicking the
 * piece whose sibling index matches jumps it into the gap, and the good effect's completion calls
 * EffectDone. EffectDone starts another round until the jar randomizer has no numbers left.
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
    public class JarPuzzleGame : CustomMainGameScript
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
        private GameObject[] _pinkOverlays = null;
        [SerializeField]
        private Transform[] _pieceTransformPositions = null;
        [SerializeField]
        private ObjectSequence _puzzlePiecePrefab = null;
        /// <summary>
        /// A scene object reused across rounds; a solved round re-shows its hidden child and hides
        /// the pink overlay, so the next round starts from a full jar.
        /// </summary>
        [SerializeField]
        private ObjectSequence _jarPuzzleSequence = null;

        private List<GameObject> _spawnedPieces = new List<GameObject>();
        private Randomizer _jarPuzzleRandomnes;
        private Randomizer _puzzlePieceRandomnes;
        /// <summary>
        /// Maps each clickable nested piece to its black hover outline; replaced every round.
        /// </summary>
        private Dictionary<GameObject, GameObject> _puzzlePiecesMap;
        private Transform _jarPuzzlePiece;
        /// <summary>
        /// Index of the missing piece, shared by the jar's children, _pinkOverlays and the pieces'
        /// nested children.
        /// </summary>
        private int _puzzleIndex;
        private SoundManager _sManager;
        private SoundClip _goodSound, _badSound;
        private bool _canClick = true;


        void Start()
        {
            SoundManager.reset();

            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip);
            _badSound = _sManager.addSound(_badFXClip);

            _jarPuzzleRandomnes = new Randomizer(_jarPuzzleSequence.children, false);
            _puzzlePieceRandomnes = new Randomizer(_puzzlePiecePrefab.children, false);

            CreatePuzzle();

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void CreatePuzzle()
        {
            int randomJarData = _jarPuzzleRandomnes.getRandom();
            _jarPuzzleSequence.setCurrentChildIndex(randomJarData);

            GetPieces();
        }

        private void GetPieces()
        {
            Clear();

            _puzzlePiecesMap = new Dictionary<GameObject, GameObject>();

            // The jar variant, read back from the jar randomizer's rule after CreatePuzzle's draw.
            // Every spawned piece is set to it below so the pieces match the jar.
            int randomLast = _jarPuzzleRandomnes.randomRule.getLastBlock();
            ArrayUtils.randomize(ref _pieceTransformPositions);

            Randomizer randomJarPuzzle = new Randomizer(_jarPuzzleSequence.children, false);
            randomJarPuzzle.randomRule.addBlock(randomLast);

            List<int> pieceList = new List<int>();
            // Rebuilt each round, so the nested piece draws start over for this round's set of
            // slots.
            _puzzlePieceRandomnes = new Randomizer(_puzzlePiecePrefab.children, false);
            for (int i = 0; i < _pieceTransformPositions.Length; i++)
            {
                Transform targetTransform = _pieceTransformPositions[i];
                ObjectSequence piece = Instantiate(_puzzlePiecePrefab,
                    targetTransform.position,
                    Quaternion.identity);

                _spawnedPieces.Add(piece.gameObject);

                piece.setCurrentChildIndex(randomLast);
                
                float xOriginalPos = piece.transform.position.x;
                // Each piece flies in from x = 13 to its slot, staggered 0.1 s per slot.
                piece.transform.DOMoveX(xOriginalPos, 0.5f).From(13).SetEase(Ease.OutExpo).SetDelay(i * 0.1f);
                
                ObjectSequence childSequence = piece.CurrentChild.GetComponent<ObjectSequence>();
                childSequence.setCurrentChildIndex(_puzzlePieceRandomnes.getRandom());
                _puzzlePiecesMap.Add(childSequence.CurrentChild.gameObject, CreatePieceOverlay(childSequence.CurrentChild.transform));
                childSequence.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += PieceMouseEvents;

                // Records the nested index each piece shows, so the answer is always one of the
                // pieces on screen.
                pieceList.Add(_puzzlePieceRandomnes.randomRule.getLastBlock());
            }

            // Shuffling and taking the first entry picks the answer at random; this needs at least
            // one slot, or pieceList[0] throws.
            ArrayUtils.randomizeList(ref pieceList);
            _puzzleIndex = pieceList[0];
            _jarPuzzlePiece = _jarPuzzleSequence.CurrentChild.transform.GetChild(_puzzleIndex);
            _jarPuzzlePiece.gameObject.SetActive(false);
            _pinkOverlays[_puzzleIndex].SetActive(true);

            _canClick = true;
        }

        private void Clear()
        {
            if (_spawnedPieces == null)
                return;

            if (_spawnedPieces.Count > 0)
            {
                foreach (GameObject obj in _spawnedPieces)
                {
                    if (obj != null)
                        Destroy(obj);
                }
            }

            _spawnedPieces = new List<GameObject>();
            _puzzlePiecesMap = new Dictionary<GameObject, GameObject>();
        }

        private void PieceMouseEvents(GameObject target, MouseEventType type)
        {
            // The sibling index stands in for the piece index, which holds only while the nested
            // sequence's children are in sibling order.
            int siblingIndex = target.transform.GetSiblingIndex();

            if (type == MouseEventType.CLICK && _canClick)
            {
                if (_puzzleIndex == siblingIndex)
                {
                    Debug.Log("Good!");
                    this._goodSound.Play();

                    _canClick = false;
                    // All outlines are hidden because _canClick now blocks the exit events that
                    // would hide them.
                    foreach (KeyValuePair<GameObject, GameObject> entry in _puzzlePiecesMap)
                    {
                        entry.Value.SetActive(false);
                    }

                    float scale = 1.15f;
                    target.transform.DOScale(scale, 0.5f);
                    // The piece grows to 1.15 and jumps once, 2 units high, onto the gap over 0.5
                    // s. Only after landing is the jar piece shown, the overlay hidden and the
                    // good effect spawned, so the next round waits for both the jump and the
                    // effect.
                    target.transform.DOJump(_jarPuzzlePiece.position, 2f, 1, 0.5f).SetEase(Ease.OutExpo).OnComplete(() =>
                    {
                        target.SetActive(false);
                        _jarPuzzlePiece.gameObject.SetActive(true);
                        _pinkOverlays[_puzzleIndex].SetActive(false);

                        ParticleSystemCleaner effect = Instantiate(_goodEffect, Vector3.zero, transform.rotation);
                        effect.ParticleSystemDone += EffectDone;
                    });
                }
                else
                {
                    // A wrong piece is unsubscribed and greyed out but keeps its outline state;
                    // the other pieces stay clickable.
                    target.GetComponent<MouseEventSystem>().MouseEvent -= PieceMouseEvents;
                    target.AddComponent<EDUGrayscale>();
                    Instantiate(_badEffect, target.transform.position, transform.rotation);
                    this._badSound.Play();

                    Debug.Log("Bad!");
                }
            }

            if (_canClick)
            {
                if (type == MouseEventType.OVER)
                {
                    if (!_puzzlePiecesMap[target].activeSelf)
                        _puzzlePiecesMap[target].SetActive(true);
                }
                else if (type == MouseEventType.EXIT)
                {
                    _puzzlePiecesMap[target].SetActive(false);
                }
            }
        }

        private void EffectDone(ParticleSystemEvent target)
        {
            // The game ends when the jar randomizer has no numbers left, so the jar variants bound
            // the number of rounds.
            if (!_jarPuzzleRandomnes.randomRule.hasNumbersLeft())
            {
                Debug.Log("End game good!");
                Die();
            }
            else
            {
                CreatePuzzle();
            }
        }

        /// <summary>
        /// Builds a black copy of the piece as its own child at scale 1.03, drawn behind it and
        /// without its polygon collider, so it outlines the piece on hover without catching mouse
        /// events.
        /// </summary>
        private GameObject CreatePieceOverlay(Transform piece)
        {
            Transform overlay = Instantiate(piece, piece);
            SpriteRenderer spriteR = overlay.GetComponent<SpriteRenderer>();
            spriteR.sortingOrder = -1;
            spriteR.color = Color.black;
            Destroy(overlay.GetComponent<PolygonCollider2D>());
            overlay.localScale = new Vector3(1.03f, 1.03f, 0);
            overlay.gameObject.SetActive(false);
            return overlay.gameObject;
        }
    }
}
