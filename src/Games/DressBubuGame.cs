/*
 * Runs a dress-up round: a voice names one clothing item, and the player clicks it among the items
 * of a DressPart holder. Start registers the sounds and shows the first holder. Each holder's Ask
 * raises HandleAskingClothe, which plays that item's voice clip. A correct click locks input and
 * flies the item onto the matching outfit piece, and the good effect's completion calls EffectDone
 * to ask for the next item; a wrong click hides the item until the next question. When a holder
 * has no items left, the game either slides to the holder at index 1 or calls Die if the current
 * holder's Part is 1.
 */
using System;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using DG.Tweening;
using SelbeRio.Sound;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Games
{
    public class DressBubuGame : CustomMainGameScript
    {
        [SerializeField]
        private AudioClip[] _stuffAudioClips; // vocea copilului

        [SerializeField]
        private AudioClip _goodFXClip;
        [SerializeField]
        private AudioClip _badFXClip;

        /// <summary>
        /// Maps each clothe's GameObject name, as reported by Ask, to the name of its clip on the
        /// VOICE layer; a name missing here makes HandleAskingClothe throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string> _stuffSoundsMap = new Dictionary<string, string>();

        [SerializeField]
        private ParticleSystemCleaner _goodEffect;
        [SerializeField]
        private ParticleSystemCleaner _badEffect;

        [SerializeField]
        private GameObject _replaySoundButton;

        /// <summary>
        /// Outfit pieces shown on the character, found by matching their GameObject name to the
        /// clicked item's name.
        /// </summary>
        [SerializeField]
        private GameObject[] _bubuClothes;
        [SerializeField]
        private DressPart[] _dressPartsHolders;
        private SoundManager _sManager;

        private SoundClip _goodSound;
        private SoundClip _badSound;
        
        private Coroutine _blinckCoroutine;
        private DressPart _currentPart;

        /// <summary>
        /// Blocks clicks and replays while a correct answer is animating or between holders; it is
        /// cleared once a new item has been asked.
        /// </summary>
        private bool _lockEvents = false;

        /// <summary>
        /// Holds the voice clip name, not the clothe name, so ReplaySound can pass it straight to
        /// PlaySound.
        /// </summary>
        private string _lastAskedClotheName;

        /// <summary>
        /// Wrong items hidden during the current question; they are shown again once the next item
        /// is asked.
        /// </summary>
        private List<GameObject> badClothClicked;
        /// <summary>
        /// Position, in the holder's list of selected clothes, of the next item to ask; Ask returns
        /// false once it reaches that list's length.
        /// </summary>
        private int bubuPartIndex;
        /// <summary>
        /// Makes sure the index is reset to zero only when the first holder runs out.
        /// </summary>
        private bool changedToRoundTwo;

        private void Start()
        {
            SoundManager.reset();

            _sManager = SoundManager.getInstance();
            _goodSound = _sManager.addSound(_goodFXClip, "SFX");
            _badSound = _sManager.addSound(_badFXClip, "SFX");
            _sManager.addSounds(_stuffAudioClips, "VOICE");

            _stuffSoundsMap.Add("greenhat", "caciula verde");
            _stuffSoundsMap.Add("redhat", "caciula rosie");
            _stuffSoundsMap.Add("purplescarf", "esarfa mov");
            _stuffSoundsMap.Add("bluescarf", "esarfa albastra");
            _stuffSoundsMap.Add("blueglove", "manusi albastre");
            _stuffSoundsMap.Add("yellowglove", "manusi galbene");
            _stuffSoundsMap.Add("brownboots", "cizme maro");
            _stuffSoundsMap.Add("redboots", "cizme rosii");
            _stuffSoundsMap.Add("purplejacket", "geaca mov");
            _stuffSoundsMap.Add("greenjacket", "geaca verde");
            _stuffSoundsMap.Add("greypants", "pantaloni gri");
            _stuffSoundsMap.Add("yellowpants", "pantaloni galbeni");

            _replaySoundButton.AddComponent<MouseEventSystem>().MouseEvent += ReplaySound;
            bubuPartIndex = 0;
            ShowDressesForPart(0);

        }

        private void ReplaySound(GameObject target, MouseEventType type)
        {
            if (type == MouseEventType.CLICK)
            {
                if (!_lockEvents)
                {
                    PlaySound(_lastAskedClotheName);
                }
            }
        }

        /// <summary>
        /// Replaces the current holder with a fresh instance of the prefab at partIndex and asks
        /// its first item. The handlers are subscribed before Ask so the OnAskDelegate raised
        /// inside Ask already plays the voice, and activating the instance first means its Awake
        /// has picked the items that Ask reads.
        /// </summary>
        private void ShowDressesForPart(int partIndex)
        {
            badClothClicked = new List<GameObject>();
            if (_currentPart != null)
            {
                Destroy(_currentPart.gameObject);
            }
            _currentPart = Instantiate(_dressPartsHolders[partIndex]);
            _currentPart.gameObject.SetActive(true);
            _currentPart.OnClotheClick += HandleClotheClick;
            _currentPart.OnAskDelegate += HandleAskingClothe;

            _currentPart.Ask(out string asked, bubuPartIndex);
            // Moves past the item just asked, so the next EffectDone asks for the following one.
            bubuPartIndex++;
            Debug.Log("Asking for " + asked);
            _lockEvents = false;
        }

        private void HandleAskingClothe(string askedClotheName)
        {
            _lastAskedClotheName = _stuffSoundsMap[askedClotheName];
            PlaySound(_lastAskedClotheName);
        }

        public void PlaySound(string soundName)
        {
            // Stopping every sound first keeps a replay or a new question from overlapping the
            // previous voice clip.
            _sManager.StopAll();
            _sManager.Play(_sManager.getLayerByName("VOICE").getSoundByName(soundName));
        }

        private void HandleClotheClick(GameObject clothe, bool isCorrect)
        {
            if (_lockEvents) return;

            if (_blinckCoroutine != null)
            {
                StopCoroutine(_blinckCoroutine);
            }
            if (isCorrect)
            {
                // If no outfit piece matches, the click is ignored and input stays unlocked.
                var bubuClothe = _bubuClothes.Where(c => c.name == clothe.name).FirstOrDefault();

                if (bubuClothe == null)
                {
                    Debug.LogError("Clothe with name " + clothe.name + " not found!");
                    return;
                }
                _lockEvents = true;
                // Stops coroutines such as DoClotheBlink, which would otherwise clear _lockEvents
                // in the middle of the animation.
                StopAllCoroutines();

                // Forces the item to be visible, on top and fully opaque, then removes its
                // MouseEventSystem so it raises no more events while it fades and moves.
                var renderer = clothe.GetComponent<SpriteRenderer>();
                renderer.enabled = true;
                renderer.sortingLayerName = "foreground5";
                renderer.color = Vector4.one;
                Destroy(clothe.GetComponent<MouseEventSystem>());
                renderer.DOFade(0, .5f);
                // Hides the hover overlay, because the removed event source can no longer send
                // EXIT.
                _currentPart.HandleClotheExitEvent(clothe);
                // The target is the outfit piece's localPosition, applied in the clicked item's
                // own parent space; after 0.5 s the real piece is shown and the good effect's
                // completion drives EffectDone.
                clothe.transform.DOLocalMove(bubuClothe.transform.localPosition, 0.5f)
                    .OnComplete(() =>
                    {
                        bubuClothe.SetActive(true);
                        clothe.SetActive(false);
                        _goodSound.Play();
                        var effect = Instantiate(_goodEffect, Vector3.zero, Quaternion.identity);
                        effect.ParticleSystemDone += EffectDone;
                    });
            }
            else
            {
                // On a wrong answer the item is hidden and recorded so EffectDone can restore it
                // for the next question.
                _badSound.Play();
                Instantiate(_badEffect, clothe.transform.position, Quaternion.identity);
                badClothClicked.Add(clothe);
                clothe.SetActive(false);

            }
        }

        /// <summary>
        /// Example with three selected items: after the third correct answer bubuPartIndex is 3 and
        /// Ask returns false, so the index goes back to 0; a holder whose Part is not 1 then slides
        /// to x = 12 before holder 1 is shown, and a holder with Part 1 ends the game.
        /// </summary>
        private void EffectDone(ParticleSystemEvent target)
        {
            var hasAsked = _currentPart.Ask(out string asked, bubuPartIndex);
            if (hasAsked)
            {
                foreach (var s in badClothClicked)
                {
                    s.SetActive(true);
                }

                badClothClicked = new List<GameObject>();
                bubuPartIndex++;
                Debug.Log("Asking for " + asked);
                _lockEvents = false;
            }
            else
            {
                if (!changedToRoundTwo)
                {
                    bubuPartIndex = 0;
                    changedToRoundTwo = true;
                }
                if (_currentPart.Part == 1)
                {
                    Debug.Log("END GAME GOOD!");
                    Die();
                }
                else
                {
                    _currentPart.transform.DOMoveX(12, .5f).SetEase(Ease.InOutExpo).OnComplete(() =>
                    {
                        ShowDressesForPart(1);
                    });
                }
            }
        }


        /// <summary>
        /// Toggles the renderer every 0.15 s for blinkCount steps with input locked. For blinkCount
        /// 3 it goes on, off, on and is then forced on, so the item always ends visible.
        /// </summary>
        private IEnumerator DoClotheBlink(GameObject clothe, int blinkCount)
        {
            _lockEvents = true;

            if (clothe.TryGetComponent(out Renderer renderer))
            {
                bool rendererEnabled = true;
                for (int i = 0; i < blinkCount; i++)
                {
                    renderer.enabled = rendererEnabled;
                    rendererEnabled = !rendererEnabled;
                    yield return new WaitForSeconds(0.15f);
                }
                renderer.enabled = true;
            }
            else
            {
                Debug.LogWarning("Renderer component not found on the clothe object!");
            }
            _lockEvents = false;
        }

    }

}
