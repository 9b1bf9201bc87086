/*
 * Wires one game-selection button in the menu so that clicking it stores the chosen game in
 * GameSettings and loads the Intro scene. Start takes one of two input paths. Objects with a UI
 * Button get an onClick listener; all others get a MouseEventSystem, whose over and exit events
 * swap the first two children as normal and hover states. When MainInterface.ownsGame is false,
 * only names beginning with "cap1" stay playable, and the rest are grayed and open the buy box
 * instead. ButtonEventSystem needs _customInterface from Start and a target name with at least two
 * digit runs.
 */
using System;
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.Interface.Navigation;
using SelbeRio.Events;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;
using DG.Tweening;

public class CustomInterfaceButton: MonoBehaviour
{
    /// <summary>
    /// Child 0, shown while the pointer is away; set only on the non-Button path of Start, so it
    /// stays null for UI Button objects.
    /// </summary>
    [SerializeField] [ReadOnly] private GameObject _normalState;
    [SerializeField] [ReadOnly] private GameObject _overState;

    private MainInterface _mainInterface;
    private CustomInterface _customInterface;
    
    private void Start()
    {   
        // Both lookups run before any listener can fire; the click handler reads
        // _customInterface.bookIndex, and the buy-box listeners call _mainInterface.
        _customInterface = FindAnyObjectByType<CustomInterface>();
        _mainInterface = FindAnyObjectByType<MainInterface>();
        // The UI Button path returns early, so hover children and entrance tweens are never set up
        // for it.
        if (TryGetComponent(out Button button))
        {
            if (MainInterface.ownsGame) // if we own the game
            {
                button.onClick.AddListener(() => ButtonEventSystem(gameObject, MouseEventType.CLICK));
            }
            else
            {
                // Any name beginning with "cap1", such as "cap1" or "cap12", stays playable
                // without ownership.
                if (name.StartsWith("cap1"))
                {
                    button.onClick.AddListener(() => ButtonEventSystem(gameObject, MouseEventType.CLICK));
                }
                else // if we dont own the game
                {
                    Image[] images = GetComponentsInChildren<Image>(includeInactive: true);
                    
                    foreach (Image image in images)
                    {
                        // Inactive children are included, so hidden state images are grayed too.
                        image.gameObject.AddComponent<EDUGrayScaleUI>();
                    }
                    button.onClick.AddListener(() => _mainInterface.showBuyBox(gameObject, MouseEventType.CLICK));
                }
            }

            return;
        }

        _normalState = GetChildGameObject(0);
        _overState = GetChildGameObject(1);

        // If both children are missing, only the normal-state warning is logged.
        if (_normalState == null )
            Debug.LogWarning("Normal state game object not found!");
        else if (_overState == null)
            Debug.LogWarning("Over state game object not found!");


        // Names without "cap" still swap hover states, but their clicks return early in
        // ButtonEventSystem.
        if (name.StartsWith("cap"))
        {
            if (MainInterface.ownsGame)
            {
                gameObject.AddComponent<MouseEventSystem>().MouseEvent += ButtonEventSystem;
            }
            else
            {
                if(name.StartsWith("cap1"))
                    gameObject.AddComponent<MouseEventSystem>().MouseEvent += ButtonEventSystem;
                else
                {
                    // The lambda passes on only CLICK, so locked items get no hover swap.
                    gameObject.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => { if (type == MouseEventType.CLICK) _mainInterface.showBuyBox(target, type); };

                    SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>(includeInactive: true);

                    foreach (SpriteRenderer renderer in renderers)
                    {
                        renderer.gameObject.AddComponent<SelbeRio.Visual.EDUGrayscale>();
                    }
                }
            }
            
            // Fades from alpha 0 to 1 and slides up from local y -0.5 to 0 over 0.25 s, starting
            // at the from values immediately.
            _normalState.GetComponent<SpriteRenderer>().DOFade(1, 0.25f).From(0, true, false);
            _normalState.transform.DOLocalMoveY(0, 0.25f).From(-0.5f, true, false).SetEase(Ease.OutExpo);
        }
        else
            gameObject.AddComponent<MouseEventSystem>().MouseEvent += ButtonEventSystem;
            
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        
    }

    private void ButtonEventSystem(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (!target.name.StartsWith("cap")) return;
            
            // For a target named "cap2_3", the matches are "2" and "3", so Intro becomes "c2i3";
            // fewer than two digit runs throws on matches[1].
            MatchCollection matches = new System.Text.RegularExpressions.Regex(@"\d+").Matches(target.name); // Extract number from the name
            GameSettings.Intro = "c" + matches[0] + "i" + matches[1]; // cX => c -> caseta, X -> index_caseta
            GameSettings.BookIndex = _customInterface.bookIndex;
            // Uses this component's own name, not target's; bookIndex 1 and name "cap2_3" give
            // "c1cap2_3".
            GameSettings.Game = "c" + GameSettings.BookIndex + name.Trim();
            GameSettings.PreviousScene = "Interface";

            Navigator.getInstance().LoadLevel("Intro");
        }

        if (type == MouseEventType.OVER)
        {
            SetStateActive(_normalState, false);
            SetStateActive(_overState, true);
        }
        else if(type == MouseEventType.EXIT)
        {
            SetStateActive(_normalState, true);
            SetStateActive(_overState, false);
        }
    }

    private GameObject GetChildGameObject(int index)
    {
        if (transform.childCount > index)
        {
            return transform.GetChild(index).gameObject;
        } else
            return null;
    }

    /// <summary>
    /// The null guard lets hover events run on objects that lack state children.
    /// </summary>
    private void SetStateActive(GameObject stateObject, bool isActive)
    {
        if (stateObject != null)
        {
            stateObject.SetActive(isActive);
        }
    }
}
