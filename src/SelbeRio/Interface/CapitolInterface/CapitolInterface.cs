/*
 * Builds a chapter screen from one of several root objects. Start picks the root for the current
 * chapter index, activates it, and registers each child that has an Element as a game or lesson
 * entry, hooking its mouse events. SelectActive then maps the chapter's current action onto one of
 * those elements, and setting ActiveELement moves the indicator over it. A click selects an
 * element; a double-click or the play button hands the selected element to the chapter list and
 * runs its action, and the back button loads the "Interface" level.
 */
using System.Collections.Generic;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Sound;
using UnityEngine;

using SelbeRio.Interface.InterfacePlayList;

namespace SelbeRio.Interface.CapitolInterface
{
public class CapitolInterface : MonoBehaviour
{
	//Interface buttons
	public GameObject backButton;
	//Indicator does jumps
	public Indicator indicator;
	// Play activity
	public GameObject playButton;
	/// <summary>
	/// Indexed by ActionList.currentChapterIndex; only the direct children of the chosen entry are
	/// scanned for Element components.
	/// </summary>
	public GameObject[] capitols;

	/// <summary>
	/// SelectActive searches lessons before games, and uses index 0 of this list as the default
	/// when the chapter has no action, so it must hold at least one entry then.
	/// </summary>
	protected List<Element> lessonElements = new List <Element> ();
	protected List<Element> gameElements= new List <Element> ();

	/// <summary>
	/// Every registered element of either type, in child order; exposed only as a copy through
	/// currentCapitolElements.
	/// </summary>
	private List<Element> _currentCapitolElements = new List <Element> ();

	private Element _activeElement;

	public bool skipNoneVisual;
    public AudioClip[] capitolInterfaceSounds;

    /// <summary>
    /// ToArray builds a new array on each call, so callers cannot change the internal list through
    /// it.
    /// </summary>
    public Element[] currentCapitolElements {
		get{ return _currentCapitolElements.ToArray(); } }

	/// <summary>
	/// Every assignment moves the indicator through JumpTo, even when the same element is assigned
	/// again; a null value reaches JumpTo and is dereferenced there.
	/// </summary>
	public Element ActiveELement{
		get { return _activeElement; }
		set { _activeElement = value;  JumpTo(); } }

	protected virtual void Start()
	{
		GameObject currentRoot; 
		// The value -1 in the editor falls back to the first root so the scene can be opened on
		// its own; outside the editor the index is used as is.
		if (ActionList.currentChapterIndex == -1 && Application.isEditor) {
			currentRoot = capitols [0];
		} else {
			currentRoot = capitols [ActionList.currentChapterIndex];
		}
		currentRoot.SetActive (true);
		foreach (Transform child in currentRoot.transform) {
			Element currentChild = child.gameObject.GetComponent<Element> ();
			if (currentChild != null) {
				// Any type other than GAME is filed as a lesson.
				if (currentChild.type == CapElementType.GAME) {
					gameElements.Add (currentChild);
				} else {
					lessonElements.Add (currentChild);
				}
                MouseEventSystem eventSystem =  currentChild.gameObject.GetOrAddComponent<MouseEventSystem> ();
				// Turning on double-click makes DOUBLE_CLICK events reach doElementClick, which
				// starts the activity.
				eventSystem.hasDoubleClick = true;
				eventSystem.MouseEvent += doElementClick;
				_currentCapitolElements.Add (currentChild);
			}
		}
        // Registers this screen's clips with the sound manager on its "VOICE" layer.
        SoundManager.getInstance().addSounds(capitolInterfaceSounds, SoundManager.getInstance().getLayerByName("VOICE"));
        // Runs after both element lists are filled, because the selection searches them.
        SelectActive ();
		backButton.GetOrAddComponent<MouseEventSystem> ().MouseEvent += handleGoBack;
		playButton.GetOrAddComponent<MouseEventSystem> ().MouseEvent += handlePlay;
	}

	protected void SelectActive(){
		// If the chapter has no current action, the one just before currentIndex is used; for
		// example, currentIndex 3 gives the action at 2.
		InterfaceAction activeAction = ActionList.currentChapter.CurrentAction;
		if (activeAction == null) {
			activeAction = ActionList.currentChapter.getActionAt (ActionList.currentChapter.currentIndex - 1);
		}
		// With no action at all, the first lesson becomes the selection.
		if (activeAction == null) {
			ActiveELement = lessonElements [0];
			return;
		}
		// Advances the chapter itself past non-visual actions, taking the action at currentIndex -
		// 1 after each successful NextAction; if NextAction fails, the method returns and the
		// previous selection stays.
		if (activeAction.subType == ActionSubType.NON_VISUAL && skipNoneVisual) {
			bool error = false;
			while(activeAction.subType == ActionSubType.NON_VISUAL && !error){
				error = !ActionList.currentChapter.NextAction ();
				if (!error) {
					activeAction = ActionList.currentChapter.getActionAt (ActionList.currentChapter.currentIndex - 1); 
				} else {
					return;
				}
			}
		}
		// An element matches only when both ID and type equal those parsed from the action; if
		// nothing matches, the selection is left unchanged.
		foreach (Element e in lessonElements) {
			if (e.isSameElementMetadata(activeAction.parseName())) {
				ActiveELement = e;
				return;
			}
		}
		foreach (Element e in gameElements) {
			if (e.isSameElementMetadata(activeAction.parseName ())) {
				ActiveELement = e;
				return;
			}
		}
	}

	protected void handleGoBack(GameObject target, MouseEventType type){
		if (type == MouseEventType.CLICK) {
			Navigator.getInstance ().LoadLevel ("Interface");
		}
	}

	protected virtual void handlePlay(GameObject target, MouseEventType type){
		if (type == MouseEventType.CLICK) {
			// The selected element decides which action becomes current before it is processed.
			ActionList.currentChapter.setCurrentActionFromElement (ActiveELement);
			ActionList.currentChapter.ProccessAction();
		}
	}

	protected virtual void doElementClick(GameObject targetObject, MouseEventType type){
		if (type == MouseEventType.CLICK) {
			Element e = targetObject.GetComponent<Element> ();
			ActiveELement = e;
		}
		// A double-click reuses the play path and passes CLICK so that handlePlay's type check
		// accepts it.
		if (type == MouseEventType.DOUBLE_CLICK) {
			handlePlay (targetObject, MouseEventType.CLICK);
		}
	}

	private void JumpTo(){
		// The indicator moves to the element's world position first; the Indicator subclass then
		// adjusts its look for the element's type.
		indicator.gameObject.transform.position = ActiveELement.gameObject.transform.position;
		indicator.UpdateIndicator (ActiveELement);
	}

	void Update ()
	{
		
	}
}
}
