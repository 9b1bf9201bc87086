/*
 * Runs a round-based matching game. Each round hides one square or circle and makes a marker
 * blink; the player must click the clickable shape whose name is a prefix of the hidden shape's
 * name. Start registers the sounds and builds the type maps, then gives each clickable shape a
 * hover overlay and a click handler, orders the hidden shapes with CreatePuzzle and calls DoAsk.
 * DoAsk blinks the marker for _shapes[_elementIndex] and advances the index. ShapeClick judges
 * clicks; on a match it spawns an effect whose EffectDone callback either asks the next shape or
 * plays the final effect and ends the game through Die.
 */
using System;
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
    public class GeometricSnowmenGame : CustomMainGameScript
    {   
        [SerializeField]
        private AudioClip _goodFXClip;
        [SerializeField]
        private AudioClip _badFXClip;           

        [SerializeField]
        private Sprite[] _shapesHeadSprites;
        [SerializeField]
        private GameObject[] _leftSnowmanClothes;
        [SerializeField]
        private GameObject[] _rightSnowmanClothes;

        [SerializeField]
        private SpriteRenderer[] _blinkSquares;
        [SerializeField]
        private SpriteRenderer[] _blinkCircles;

        [SerializeField]
        private ParticleSystemCleaner _goodEffect;
        [SerializeField]
        private ParticleSystemCleaner _fullEffect;
        [SerializeField]
        private ParticleSystemCleaner _badEffect;

        [SerializeField]
        private GameObject[] _clickableShapes;
        [SerializeField]
        private GameObject[] _squares;
        [SerializeField]
        private GameObject[] _circles;

        /// <summary>
        /// Groups the hidden shapes by type; CheckIfAllElementsActiveForShapeType reads it to tell
        /// when every shape of a type has been revealed.
        /// </summary>
        private readonly Dictionary<ShapeType, List<GameObject>> _shapesMap = new Dictionary<ShapeType, List<GameObject>>();
        private Dictionary<ShapeType, List<SpriteRenderer>> _blinkMap = new Dictionary<ShapeType, List<SpriteRenderer>>();
        private readonly Dictionary<GameObject, GameObject> _clickableShapesMap = new Dictionary<GameObject, GameObject>(); //Original GameObject/Overlaid Gameobject using Highilight
        
        /// <summary>
        /// Position in _shapes of the next shape to ask, starting from the inspector value. DoAsk
        /// increments it right after asking, so during a round the asked shape is
        /// _shapes[_elementIndex - 1].
        /// </summary>
        [SerializeField]
        private int _elementIndex;
        /// <summary>
        /// False from a correct click until the next DoAsk, so clicks and hovers during the reward
        /// effect are ignored.
        /// </summary>
        private bool _canClick;
        private List<GameObject> _shapes = new List<GameObject>();
        /// <summary>
        /// Handle to the BlinkElement loop, kept because that loop never ends by itself and must be
        /// stopped on a correct click.
        /// </summary>
        private Coroutine _blinkCoroutine;
        
        /// <summary>
        /// The blink marker chosen for the current round, hidden again once the round is answered.
        /// </summary>
        private SpriteRenderer blinkElement;

        /// <summary>
        /// Wrong targets already clicked this round; clicking one again does nothing instead of
        /// replaying the bad sound.
        /// </summary>
        private List<GameObject> alreadyClicked;

        private enum ShapeType
        {
            Square,
            Circle
        }

        private SoundManager _soundManager;
        private SoundClip _goodSound;
        private SoundClip _badSound;

        /// <summary>
        /// Set to 1 the first time the head sprites are applied, so the swap in DoAsk runs only
        /// once.
        /// </summary>
        private int _headSpritesSet;

        private void Start()
        {                                 
            // Resets the sound manager before taking its instance, then registers both clips under
            // "SFX" for reuse in every round.
            SoundManager.reset();

            _soundManager = SoundManager.getInstance();

            _goodSound = _soundManager.addSound(
                _goodFXClip,
                "SFX");
            _badSound = _soundManager.addSound(
                _badFXClip,
                "SFX");

            _shapesMap[ShapeType.Square] = new List<GameObject>(_squares);
            _shapesMap[ShapeType.Circle] = new List<GameObject>(_circles);

            _blinkMap[ShapeType.Square] = new List<SpriteRenderer>(_blinkSquares);
            _blinkMap[ShapeType.Circle] = new List<SpriteRenderer>(_blinkCircles);

            foreach (var shape in _clickableShapes)
            {
                // The overlay is cloned before MouseEventSystem is added, so the copy gets no
                // click handler; the dictionary links each clickable shape to its overlay for the
                // hover handlers.
                _clickableShapesMap.Add(shape, CreateOverlay(shape.transform));
                shape.AddComponent<MouseEventSystem>().MouseEvent += ShapeClick;
            }

            // Turns on capture of mouse move events, which the OVER and EXIT branches of
            // ShapeClick respond to.
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;

            // Must run after _shapesMap is filled, since CreatePuzzle reads it, and before DoAsk
            // indexes _shapes.
            _shapes = CreatePuzzle();

            DoAsk();
        }

        private void DoAsk()
        {
            // A fresh list each round lets a shape rejected in the last round be judged again.
            alreadyClicked = new List<GameObject>();

            // Disable blinking elements and start again
            for (int i = 0; i < _blinkCircles.Length; i++)
            {
                // Indexes _blinkSquares with the circle count, so both arrays must be at least
                // that long; all markers are hidden before one is chosen.
                SpriteRenderer circle = _blinkCircles[i];
                SpriteRenderer square = _blinkSquares[i];
                circle.gameObject.SetActive(false);
                square.gameObject.SetActive(false);
            }

            // Read before the increment below, so this round asks _shapes[_elementIndex] and
            // ShapeClick later reaches it as _elementIndex - 1.
            var elementPosition = _shapes[_elementIndex].transform.position;
            blinkElement = SelectBlinkElementByPosition(elementPosition);
            
            // Runs until ShapeClick stops it on a correct answer.
            _blinkCoroutine = StartCoroutine(BlinkElement(blinkElement));            
            _canClick = true;
            _elementIndex++;  
			
            // Hide the highlight overlays of the clickable shapes
            HandleClotheExitEvent(_clickableShapes[0]);
            // Clears any hover outline left from the previous round; needs at least two clickable
            // shapes.
            HandleClotheExitEvent(_clickableShapes[1]);                 

            // With _elementIndex starting at 0, the third DoAsk leaves it at 3, so from the third
            // round on the clickable shapes show head sprites.
            if (_elementIndex >= 3 && _headSpritesSet == 0)
            {
                _headSpritesSet = 1;
                for (int i = 0; i < _clickableShapes.Length; i++)
                {
                    GameObject cshape = _clickableShapes[i];
                    cshape.GetComponent<SpriteRenderer>().sprite = _shapesHeadSprites[i];
                    // Index 0 is given a new box collider size and every other index a new circle
                    // collider radius.
                    if (i == 0)
                    {
                        cshape.GetComponent<BoxCollider2D>().size = new Vector2(2.6f, 2.6f);
                    }
                    else
                    {
                        cshape.GetComponent<CircleCollider2D>().radius = 1.35f;
                    }
                }
                // Shrinks every overlay to 0.82 of its parent's scale, replacing the 1.03 set by
                // CreateOverlay.
                foreach (var click in _clickableShapesMap)
                {
                    click.Value.transform.localScale = new Vector3(0.82f, 0.82f, 1f);
                }
            }
        }

        /// <summary>
        /// Picks one of four markers by position around x = 0 and y = 1. When x &gt; 0 it picks a
        /// square marker, index 0 if y &lt; 1; otherwise it picks a circle marker, index 0 if y
        /// &gt; 1. For example, (2, 0.5) gives _blinkSquares[0] and (-2, 1.0) gives
        /// _blinkCircles[1], since 1.0 is not above 1.
        /// </summary>
        private SpriteRenderer SelectBlinkElementByPosition(Vector3 elementPosition)
        {
            SpriteRenderer element;

            if (elementPosition.x > 0.0f)
            {
                element = elementPosition.y < 1.0f ? _blinkSquares[0] : _blinkSquares[1];
            }
            else
            {
                element = elementPosition.y > 1.0f ? _blinkCircles[0] : _blinkCircles[1];
            }
            return element;
        }

        /// <summary>
        /// Takes every mouse event from the clickable shapes: clicks are judged against the asked
        /// shape, while OVER and EXIT toggle the target's outline overlay.
        /// </summary>
        private void ShapeClick(GameObject target, MouseEventType type)
        {
            if (!_canClick)
            {
                return;
            }

            // A CLICK on an already rejected target fails this test and falls into the else
            // branch, where it matches neither OVER nor EXIT and does nothing.
            if (type == MouseEventType.CLICK && !alreadyClicked.Contains(target))
            {
                // Check if the clicked GO name starts with the last element asked 
                if (target.name.StartsWith(_shapes[_elementIndex - 1].name))
                {
                    // Blocks further input until EffectDone has run and DoAsk re-enables it.
                    _canClick = false;

                    // The effect plays at the revealed shape; its completion callback drives the
                    // next round or the end of the game.
                    Instantiate(
                        _goodEffect,
                        _shapes[_elementIndex - 1].transform.position,
                        Quaternion.identity).ParticleSystemDone += EffectDone;
                    _goodSound.Play();
                    Debug.Log("GOOD!");

                    if (_blinkCoroutine != null)
                    {
                        StopCoroutine(_blinkCoroutine);
                    }

                    // Reveals the asked shape and resets its tint to white.
                    _shapes[_elementIndex - 1].SetActive(true);
                    _shapes[_elementIndex - 1].GetComponent<SpriteRenderer>().color = Color.white;

                    // The type comes from the clicked shape's name: only names starting with
                    // "square" count as squares, and anything else counts as a circle.
                    ShapeType shapeType = target.name.StartsWith("square") ? ShapeType.Square : ShapeType.Circle;
                    Debug.Log(shapeType);
                    blinkElement.gameObject.SetActive(false);
                    // When this answer completes the type, that type's clothes set is switched on.
                    CheckIfAllElementsActiveForShapeType(shapeType);
                }
                else
                {                
                    _badSound.Play();
                    Debug.Log("BAD CLICK");
                    // A wrong click keeps the round open and only marks the target as tried.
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
        /// Returns false as soon as any shape of the type is still inactive. Only when all of them
        /// are active does it switch on the clothes: squares turn on _rightSnowmanClothes and
        /// circles turn on _leftSnowmanClothes.
        /// </summary>
        private bool CheckIfAllElementsActiveForShapeType(ShapeType shapeType)
        {
            if (_shapesMap.TryGetValue(shapeType, out List<GameObject> shapes))
            {
                for (int i = 0; i < shapes.Count; i++)
                {
                    if (!shapes[i].activeSelf)
                        return false;
                }
            }
            if (shapeType == ShapeType.Square)
            {
                foreach (var clothe in _rightSnowmanClothes)
                {
                    clothe.SetActive(true);
                }
            }
            else
            {                
                foreach (var clothe in _leftSnowmanClothes)
                {
                    clothe.SetActive(true);
                }
            }
            return true;
        }

        /// <summary>
        /// Runs after the good effect finishes. CreatePuzzle always returns four shapes, so the
        /// fourth correct answer leaves _elementIndex at 4; the full effect then plays at the
        /// origin and GameDone ends the game once it finishes. Before that point it starts the next
        /// round.
        /// </summary>
        private void EffectDone(ParticleSystemEvent target)
        {
            if (_elementIndex >= _shapes.Count)
            {
                Instantiate(
                    _fullEffect,
                    Vector3.zero,
                    transform.rotation).ParticleSystemDone += GameDone;
                Debug.Log("END GAME GOOD!");
            }
            else
            {
                DoAsk();
            }
        }

        private void GameDone(ParticleSystemEvent target)
        {
            Die();
        }

        /// <summary>
        /// Shows the target's outline. The dictionary lookup throws KeyNotFoundException for a
        /// target with no overlay, so only registered clickable shapes may be passed here or to the
        /// exit handler.
        /// </summary>
        private void HandleClotheOverEvent(GameObject target)
        {
            if (!_clickableShapesMap[target].activeSelf)
            {
                _clickableShapesMap[target].SetActive(true);
            }
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _clickableShapesMap[target].SetActive(false);
        }

        private List<GameObject> CreatePuzzle()
        {
            List<GameObject> shapes = new List<GameObject>();

            // Draws group indices into _shapesMap until the randomizer reports none left, and
            // appends each drawn group's objects in draw order.
            Randomizer randomizer = new Randomizer(_shapesMap.Values.ToArray(), false);

            // Grouping Square and Circle
            while (randomizer.randomRule.hasNumbersLeft())
            {
                var rnd = randomizer.getRandom(false);
                var randomElement = _shapesMap.ElementAt(rnd);

                var randomElements = randomElement.Value;
                shapes.AddRange(randomElements);
            }
            
            // Takes positions 0 and 2 into one list and positions 1 and 3 into the other, so at
            // least four shapes must have been appended. Each list is shuffled and the two are
            // joined, giving exactly four shapes.
            List<GameObject> squares = new List<GameObject>{ shapes[0], shapes[2]};
            List<GameObject> circles = new List<GameObject>{ shapes[1], shapes[3]};      

            ArrayUtils.randomizeList(ref squares);
            ArrayUtils.randomizeList(ref circles);               

            shapes.Clear();                               
            shapes.AddRange(squares);
            shapes.AddRange(circles);      

            // All four start hidden; ShapeClick reveals them one per round.
            foreach (var shape in shapes)
            {
                shape.SetActive(false);
            }

            return shapes;
        }

        /// <summary>
        /// Shows the marker, then switches its alpha between 0.25 and fully opaque every 0.25
        /// seconds, one full pulse per half second. It loops forever, so the caller must keep the
        /// handle and stop it.
        /// </summary>
        private IEnumerator BlinkElement(SpriteRenderer element)
        {
            element.gameObject.SetActive(true);

            while (true)
            {
                element.color = new Color(1f, 1f, 1f, 0.25f);
                yield return new WaitForSeconds(0.25f);

                element.color = Vector4.one;
                yield return new WaitForSeconds(0.25f);
            }
        }

        /// <summary>
        /// Builds a hover outline: a copy of the target, parented to the target at its centre,
        /// tinted black, with sorting order -1 and 1.03 times the parent's scale, so a thin edge
        /// shows around the original. The copy's collider is destroyed so it takes no mouse input,
        /// and the overlay stays inactive until a hover shows it.
        /// </summary>
        private GameObject CreateOverlay(Transform target)
        {
            Transform overlayCharacter = Instantiate(target, target);
            overlayCharacter.transform.localPosition = Vector3.zero;

            SpriteRenderer overlayRenderer = overlayCharacter.GetComponent<SpriteRenderer>();
            overlayRenderer.sortingOrder = -1;
            overlayRenderer.color = Color.black;

            Destroy(overlayCharacter.GetComponent<Collider2D>());

            overlayCharacter.localScale = new Vector3(1.03f, 1.03f, 0f);

            overlayCharacter.gameObject.SetActive(false);

            return overlayCharacter.gameObject;
        }
    }
}
