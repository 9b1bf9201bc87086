/*
 * Runs a multi-round decorating game: each round shows the child objects of one scene container as
 * clickable decorations, and clicking one reveals the matching piece on the tree. Start turns
 * every container into a DecorationSet, then ShowSet builds round 0. ShowSet clones each
 * decoration into a new root object, pairs each clone with a hidden highlight copy in
 * _decorationsMap, and wires mouse events to HandleDecorationMouseEvents. A click locks input
 * until the reward effect raises EffectDone, which either builds the next set or plays the ending
 * and calls Die after three seconds. _decorationSetIndex is shared by all these steps and picks
 * the tree set, the overlay sprite and the next round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Sound;
using SelbeRio.Visual;
using UnityEngine;

namespace Games
{
    public class ChristmasTreeGame : CustomMainGameScript
    {
        [SerializeField] private AudioClip _bellsClip;
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private ParticleSystemCleaner _fullEffect;
        [SerializeField] private ParticleSystemCleaner _goodEffect;

        [SerializeField] private Transform _plasmaTreeTransform;

        [SerializeField] private ObjectSequence[] _treeSets;
        [SerializeField] private Transform[] _decorationsContainers;
        [SerializeField] private DecorationSet[] _decorationsSets;

        [SerializeField] private Sprite[] _decorationsOverlays;

        /// <summary>
        /// Holds the set on display; ShowSet replaces it each round.
        /// </summary>
        [SerializeField, ReadOnly] private DecorationSet _decorationsSet;

        /// <summary>
        /// Maps each decoration clone to its highlight copy. Key order is used as the decoration
        /// index when a click picks the tree child.
        /// </summary>
        private Dictionary<GameObject, GameObject> _decorationsMap =
            new Dictionary<GameObject, GameObject>();

        private int _decorationSetIndex;
        /// <summary>
        /// Blocks click, hover and exit handling between a click and the next ShowSet.
        /// </summary>
        private bool _canClick;

        private SoundManager _sManager;
        private SoundClip _goodSound;
        private SoundClip _bellsSoundClip;


        private void Start()
        {
            SoundManager.reset();
            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip, "SFX");
            _bellsSoundClip = _sManager.addSound(_bellsClip, "SFX");

            InitializeSets();
            // _decorationSetIndex is still 0 here, so the first container's set is shown.
            ShowSet(_decorationSetIndex);

            //capture mouse events
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        }

        private void ShowSet(int setIndex)
        {
            if (setIndex < 0 || setIndex >= _decorationsSets.Length)
            {
                Debug.LogError("Invalid set index: " + setIndex);
                return;
            }
            
            // Removes the previous round's clones and container before this round's are added to
            // _decorationsMap.
            Clear();
            // The new DecorationSet wraps the same list object as the stored set; nothing is
            // copied.
            _decorationsSet = new DecorationSet(_decorationsSets[setIndex].Decorations);
            // Created with no parent, so Clear finds it later as the root of any decoration clone.
            GameObject container = new GameObject(string.Format("Set {0}", setIndex + 1));
            container.transform.position = _decorationsContainers[setIndex].position;

            for (int i = 0; i < _decorationsSet.Decorations.Count; i++)
            {
                GameObject go = Instantiate(_decorationsSet.Decorations[i], container.transform);
                float posX = go.transform.position.x;
                // Each clone slides in from x = 12 to its own x, starting 0.1 s after the one
                // before; the fourth (i = 3) starts at 0.3 s.
                go.transform.DOMoveX(posX, .5f).From(12).SetDelay(i * .1f).SetEase(Ease.OutExpo);

                // The overlay is cloned before MouseEventSystem is added on the next line, so the
                // copy carries no mouse handler of its own.
                _decorationsMap.Add(go, CreateOverlay(go.transform));

                go.AddComponent<MouseEventSystem>().MouseEvent += HandleDecorationMouseEvents;
            }

            _canClick = true;
        }


        /// <summary>
        /// Destroys the current round's decoration clones (their overlays are their children) and
        /// their shared root container, then starts an empty map.
        /// </summary>
        public void Clear()
        {
            if (_decorationsMap.Count > 0)
            {
                GameObject container = null;
                foreach (KeyValuePair<GameObject, GameObject> pair in _decorationsMap)
                {
                    if (container == null)
                    {
                        // Every clone shares the one root made by ShowSet, so the first key is
                        // enough to find it.
                        container = pair.Key.transform.root.gameObject;
                    }

                    if (pair.Key != null)
                    {
                        Destroy(pair.Key);
                    }
                }

                if (container != null)
                {
                    Destroy(container);
                }
            }

            _decorationsMap = new Dictionary<GameObject, GameObject>();
        }

        private void InitializeSets()
        {
            // Replaces the serialized sets with one set per container, so _decorationsSets always
            // has as many entries as _decorationsContainers.
            _decorationsSets = new DecorationSet[_decorationsContainers.Length];

            for (int i = 0; i < _decorationsSets.Length; i++)
            {
                List<GameObject> decs = new List<GameObject>();
                // Only direct children count; each becomes one decoration.
                foreach (Transform child in _decorationsContainers[i].transform)
                {
                    decs.Add(child.gameObject);
                }

                DecorationSet set = new DecorationSet(decs);
                _decorationsSets[i] = set;
            }
        }

        private void HandleDecorationMouseEvents(GameObject target, MouseEventType type)
        {
            if (!_canClick)
            {
                return;
            }

            if (type == MouseEventType.CLICK)
            {
                _canClick = false;

                // Position of the clicked clone in the map's key order, used as the child index of
                // this round's tree sequence; the third decoration selects tree child 2.
                int parentIndex = Array.IndexOf(_decorationsMap.Keys.ToArray(), target);
                _treeSets[_decorationSetIndex].gameObject.SetActive(true); 
                _treeSets[_decorationSetIndex].setCurrentChildIndex(parentIndex);
                // The chosen tree piece fades in from transparent over two seconds.
                _treeSets[_decorationSetIndex].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 2).From(0);
                _goodSound.Play();
                ParticleSystemCleaner eff = Instantiate(_goodEffect, _plasmaTreeTransform.position, Quaternion.identity);
                // Progress waits for this effect to report completion, not for the fade.
                eff.ParticleSystemDone += EffectDone;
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

        private void EffectDone(ParticleSystemEvent target)
        {
            // Reached on the last set index; with four sets, the game ends after the click on set
            // index 3.
            if (_decorationSetIndex >= _decorationsSets.Length - 1)
            {
                Debug.Log("END GAME GOOD!");
                _bellsSoundClip.Play();
                Instantiate(_fullEffect, Vector3.zero, transform.rotation);
                StartCoroutine(WaitForGameEnd());
                return;
            }

            _decorationSetIndex++;
            // Builds the next round; ShowSet turns clicking back on.
            ShowSet(_decorationSetIndex);
        }


        private System.Collections.IEnumerator WaitForGameEnd()
        {
            // Lets the bells and final effect play before Die ends the game.
            yield return new WaitForSeconds(3f);
            Die();
        }


        private void HandleClotheOverEvent(GameObject target)
        {
            // Hovering shows the highlight copy; leaving hides it again.
            if (!_decorationsMap[target].activeSelf)
            {
                _decorationsMap[target].SetActive(true);
            }
        }

        private void HandleClotheExitEvent(GameObject target)
        {
            _decorationsMap[target].SetActive(false);
        }

        private GameObject CreateOverlay(Transform target)
        {
            // Clones the decoration as its own child, so it follows the decoration's movement and
            // is destroyed with it.
            Transform overlay = Instantiate(target, target);
            overlay.transform.localPosition = Vector3.zero;
            var sr = overlay.GetComponent<SpriteRenderer>();
            // Sorting order 1 draws the overlay sprite above the decoration.
            sr.sortingOrder = 1;

            // Overlay sprite depends on the set: indexes 0 and 3 use the first sprite, 1 and 2 the
            // second, any other index the third.
            if (_decorationSetIndex == 0 || _decorationSetIndex == 3)
            {
                sr.sprite = _decorationsOverlays[0];
            }
            else if (_decorationSetIndex == 1 || _decorationSetIndex == 2)
            {
                sr.sprite = _decorationsOverlays[1];
            }
            else
            {
                sr.sprite = _decorationsOverlays[2];
            }

            // The copy keeps no collider of its own; hits are left to the decoration underneath
            // it.
            Destroy(overlay.GetComponent<Collider2D>());
            overlay.gameObject.SetActive(false);

            return overlay.gameObject;
        }

        [Serializable]
        public class DecorationSet
        {
            [SerializeField] private List<GameObject> _decorations;

            public DecorationSet(List<GameObject> decorations)
            {
                _decorations = decorations;
            }

            public List<GameObject> Decorations
            {
                get { return _decorations; }
            }
        }
    }
}
