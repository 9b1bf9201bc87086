/*
 * Runs a table-setting quiz. Each round shows two plates from `_plateSequence` at the spawn
 * points, with their inner type chosen by `_typeRandomizer`. It voices a request for a small or
 * big item and reveals the matching table object when the right plate is clicked. `DoAsk` rebuilds
 * the plates through `SetupPlates`, picks a name not asked before and plays its voice line. A
 * correct click plays the good sound, whose completion calls `MoveNext`; that advances
 * `_plateIndex` cyclically and ends the game after `toAsk` rounds. `_canClick` gates clicks and
 * the relisten button, and hovering shows orange overlays kept in `_objectsMap`.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using SelbeRio.Visual;
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Games
{
    public class TablePiecesGame : CustomMainGameScript
    {
        /// <summary>
        /// These are registered on the VOICE layer and looked up by name in `PlaySound`, so clip
        /// names must equal the values of `_soundsMap`.
        /// </summary>
        [SerializeField] private AudioClip[] _objAudioClips;
        [SerializeField] private AudioClip _goodFXClip;
        [SerializeField] private AudioClip _badFXClip;
        [SerializeField] private ParticleSystemCleaner _goodEffect;
        [SerializeField] private ParticleSystemCleaner _fullEffect;
        [SerializeField] private ParticleSystemCleaner _badEffect;
        [SerializeField] private GameObject _relistenButton;
        /// <summary>
        /// A table object is shown when its name equals the current child name of the correctly
        /// clicked plate.
        /// </summary>
        [SerializeField] private GameObject[] _allTableObjects;

        [SerializeField] private Transform[] _plateSpawnTransforms;
        [SerializeField] private ObjectSequence _plateSequence;
        private Randomizer _typeRandomizer;
        private Randomizer _childRandomizer;

        private readonly Dictionary<ObjectSequence, GameObject> _objectsMap = new Dictionary<ObjectSequence, GameObject>();
        /// <summary>
        /// Keys are built in `DoAsk` as "small" or "big" plus a `_plateSequence` child name, so
        /// every such combination needs an entry or the lookup throws.
        /// </summary>
        private readonly Dictionary<string, string> _soundsMap = new Dictionary<string, string>();   // Key: lucrul cu care trebuie sa interactioneze
                                                                                                     // Value: sunetul pe care-l va reda pentru a-i spune ce sa faca
        private int _plateIndex;
        private bool _canClick;

        private SoundManager _soundManager;
        private SoundClip _goodSound, _badSound;
        /// <summary>
        /// Holds the voice name last asked, which the relisten button replays.
        /// </summary>
        private string _lastListenOjectName;

        private int asked;
        private int toAsk;

        private List<string> askedPlates = new List<string>();
        private List<ObjectSequence> alreadyClicked;

        private void Start()
        {
            SoundManager.reset();

            this._soundManager = SoundManager.getInstance();
            this._goodSound = _soundManager.addSound(_goodFXClip, "SFX");
            this._badSound = _soundManager.addSound(_badFXClip, "SFX");
            this._soundManager.addSounds(_objAudioClips, "VOICE");

            this._soundsMap.Add("smallplate", "farfuria mica");
            this._soundsMap.Add("bigplate", "farfurie mare");
            this._soundsMap.Add("smallspoon", "lingura mica");
            this._soundsMap.Add("bigspoon", "lingura mare");
            this._soundsMap.Add("smallknife", "cutitul mic");
            this._soundsMap.Add("bigknife", "cutitul mare");
            this._soundsMap.Add("smallfork", "furculita mica");
            this._soundsMap.Add("bigfork", "furculita mare");
            this._soundsMap.Add("smallcup", "ceasca mica");
            this._soundsMap.Add("bigcup", "ceasca mare");

            // With five children this gives ten rounds: `_plateIndex` visits each child twice, and
            // `askedPlates` forces the second visit to use the other prefix.
            toAsk = _plateSequence.children.Length * 2;
            this.DoAsk();

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;

            this._relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        }

        private void DoRelisten(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK || !_canClick)
                return;

            PlaySound(_lastListenOjectName);
        }

        private void SetupPlates()
        {
            // The previous pair is destroyed first; their overlays are children, so they go with
            // them, and the map is emptied for the new keys.
            this.Clear();

            // Both plates show the same child, `_plateIndex`; they differ only in the type set
            // below.
            var firstPlate = this.InstantiatePlate(_plateSpawnTransforms[0], _plateIndex);
            var secondPlate = this.InstantiatePlate(_plateSpawnTransforms[1], _plateIndex);

            this._objectsMap.Add(firstPlate, this.CreateOverlay(firstPlate.transform));
            this._objectsMap.Add(secondPlate, this.CreateOverlay(secondPlate.transform));

            foreach (var obj in _objectsMap.Keys)
                obj.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += HandlePuzzlePieceMouseEvent;

            // Fresh randomizers each round; `_childRandomizer` is drawn in `DoAsk` and its last
            // block is what a correct click must match.
            this._typeRandomizer = new Randomizer(0, 1);    //upper or lower
            this._childRandomizer = new Randomizer(0, 1);   //small or large

            SetPlateType(firstPlate);
            SetPlateType(secondPlate);

            this._canClick = true;
        }

        private ObjectSequence InstantiatePlate(Transform spawnTransform, int plateIndex)
        {
            ObjectSequence plate = Instantiate(_plateSequence, spawnTransform.position, Quaternion.identity);
            // Each plate pops in from scale 0 to 1 over 0.5s.
            plate.transform.DOScale(1f, 0.5f).From(0f).SetEase(Ease.OutBack);
            plate.setCurrentChildIndex(plateIndex);
            return plate;
        }

        private void SetPlateType(ObjectSequence plate)
        {
            plate.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(this._typeRandomizer.getRandom());
        }

        private void Clear()
        {
            if (this._objectsMap.Count > 0)
            {
                foreach (ObjectSequence sequence in this._objectsMap.Keys)
                {
                    // Destroyed Unity objects compare equal to null, so stale keys are skipped.
                    if (sequence != null)
                        Destroy(sequence.gameObject);
                }
            }
            this._objectsMap.Clear();
        }

        private void PlaySound(string soundName)
        {
            // Stopping everything first keeps a repeated or new request from overlapping the
            // previous voice line.
            this._soundManager.StopAll();
            this._soundManager.Play(this._soundManager.getLayerByName("VOICE").getSoundByName(soundName));
        }

        private void DoAsk()
        {
            this.alreadyClicked = new List<ObjectSequence>();
            this.SetupPlates();

            string plateName;
            // Draws again until the small/big plus child name has not been asked yet.
            do
            {
                plateName = (this._childRandomizer.getRandom() == 0 ? "small" : "big") + this._plateSequence.children[this._plateIndex].name;
            } while (askedPlates.Contains(plateName));

            askedPlates.Add(plateName);

            Debug.Log("Asking for " + plateName);

            this._canClick = true;
            this._lastListenOjectName = this._soundsMap[plateName];
            PlaySound(_lastListenOjectName);
        }

        private void HandlePuzzlePieceMouseEvent(ObjectSequence target, MouseEventType type)
        {
            if (!_canClick)
                return;

            if (type == MouseEventType.CLICK && !alreadyClicked.Contains(target))
            {
                var targetType = target.name.Split('(')[0];

                var plate = target.CurrentChild.GetComponent<ObjectSequence>();

                // The click is correct when the plate's inner index equals the randomizer's last
                // block, the one behind the prefix chosen in `DoAsk`.
                if (plate.CurrentChildIndex == this._childRandomizer.randomRule.getLastBlock())
                {
                    var name = plate.CurrentChild.name;
                    var go = GetTableObjectByName(name);

                    // If no table object matches, the click is ignored and `_canClick` stays true.
                    if (go == null)
                    {
                        Debug.LogError("Can't find table object with name " + name + " in _allTableObjects array!");
                        return;
                    }

                    go.SetActive(true);

                    SpriteRenderer sren = target.GetComponent<SpriteRenderer>();
                    sren.sortingOrder = sren.sortingOrder + 1;

                    // Input stays locked until `DoAsk` unlocks it for the next round.
                    _canClick = false;

                    Debug.Log("GOOD!");
                    target.gameObject.SetActive(false);
                    // The next round starts only when the good sound completes, not on the click
                    // itself.
                    _goodSound.Play().SoundComplete += MoveNext;
                    // The plate is now inactive, so its overlay is hidden here rather than by a
                    // later exit event.
                    HandleClotheExitEvent(target);
                    Instantiate(this._goodEffect, target.transform.position, Quaternion.identity);
                }
                else
                {
                    Debug.Log("BAD!");
                    _badSound.Play();
                    // A wrong plate is ignored for the rest of the round; `DoAsk` replaces the
                    // list.
                    alreadyClicked.Add(target);
                    Instantiate(this._badEffect, target.transform.position, Quaternion.identity);
                }
            }
            else if (type == MouseEventType.OVER)
                HandleClotheOverEvent(target);
            else if (type == MouseEventType.EXIT)
                HandleClotheExitEvent(target);
        }

        private GameObject GetTableObjectByName(string name)
        {
            foreach (var go in _allTableObjects)
                if (go.name == name)
                    return go;

            return null;
        }

        private void MoveNext(AudibleSound sound)
        {
            // Cleanup runs before the next round's voice line is played.
            this._soundManager.CleanUp();
            this._plateIndex++;

            // The index wraps: with five children, 4 becomes 5 and then resets to 0.
            if (_plateIndex >= this._plateSequence.children.Length)
                _plateIndex = 0;

            this.asked++;
            if (asked >= toAsk)
            {
                Debug.Log("END GAME !");
                Die();
                return;
            }

            this.DoAsk();
        }

        private void HandleClotheOverEvent(ObjectSequence target)
        {
            if (!this._objectsMap[target].activeSelf)
                this._objectsMap[target].SetActive(true);
        }

        private void HandleClotheExitEvent(ObjectSequence target)
        {
            this._objectsMap[target].SetActive(false);
        }

        private GameObject CreateOverlay(Transform target)
        {
            // This builds the same outline as in the level class, but in orange and named
            // "Overlay"; the children are destroyed after the clone is deactivated.
            var overlayObject = Instantiate(target, target);

            Destroy(overlayObject.GetComponent<ObjectSequence>());

            overlayObject.transform.localPosition = Vector3.zero;

            SpriteRenderer sprite = overlayObject.GetComponent<SpriteRenderer>();
            sprite.sortingOrder = -1;
            sprite.color = new Color32(255, 192, 98, 255);

            Destroy(overlayObject.GetComponent<Collider2D>());

            overlayObject.localScale = new Vector3(1.03f, 1.03f, 0);

            overlayObject.gameObject.SetActive(false);

            foreach (Transform child in overlayObject.transform)
                Destroy(child.gameObject);

            overlayObject.name = "Overlay";
            return overlayObject.gameObject;
        }
    }
}
