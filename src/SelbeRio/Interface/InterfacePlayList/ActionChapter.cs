using System;
using System.Collections.Generic;
using SimpleJSON;
using SelbeRio.Data;
using SelbeRio.Interface.Events;
using SelbeRio.Interface.Navigation;

namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// One chapter of the play list: its actions in order and the next one to take.
	/// </summary>
	public class ActionChapter
	{
		private readonly int chapterIndex;
		private readonly List<InterfaceAction> actions = new List<InterfaceAction>();

		/// <summary>
		/// Index of the next action to take.
		/// </summary>
		public int currentIndex = 0;

		public ActionChapter(int chapterIndex, JSONNode actionNodes)
		{
			this.chapterIndex = chapterIndex;
			foreach (JSONNode node in actionNodes.Childs)
			{
				actions.Add(new InterfaceAction
				{
					name = node["name"].Value,
					subType = (ActionSubType)Enum.Parse(typeof(ActionSubType), node["subType"].Value),
					movie = node["movie"].Value,
					scene = node["scene"].Value
				});
			}
		}

		/// <summary>
		/// The next action to take; null past the end.
		/// </summary>
		public InterfaceAction CurrentAction
		{
			get { return getActionAt(currentIndex); }
		}

		public InterfaceAction getActionAt(int index)
		{
			if (index < 0 || index >= actions.Count)
			{
				return null;
			}
			return actions[index];
		}

		/// <summary>
		/// Takes the current action; false when none is left.
		/// </summary>
		public bool NextAction()
		{
			if (CurrentAction == null)
			{
				return false;
			}
			currentIndex++;
			return true;
		}

		public void setCurrentActionFromElement(IElement element)
		{
			for (int i = 0; i < actions.Count; i++)
			{
				IElement named = actions[i].parseName();
				if (named.getElementID() == element.getElementID() && named.getElementType() == element.getElementType())
				{
					currentIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// Takes the current action and runs it. With waitForMovie and a movie pending, nothing
		/// happens: that movie calls this again when it ends. The demo runs chapter 0 only.
		/// </summary>
		public void ProccessAction(bool waitForMovie = false)
		{
			if (waitForMovie && MovieConfig.Exists())
			{
				return;
			}
			if (chapterIndex != 0 && !SettingsFactory.Settings.OwnsFullVersion)
			{
				ActionList.trialEnd = true;
				Navigator.getInstance().LoadLevel("Interface");
				return;
			}
			InterfaceAction action = CurrentAction;
			if (!NextAction())
			{
				Navigator.getInstance().LoadLevel("Interface_Capitol");
				return;
			}
			if (!string.IsNullOrEmpty(action.movie))
			{
				MovieConfig.Create(action.movie, "Interface_Capitol", "Interface_Capitol", true, true, false, false, true);
				NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(new NavigationEventParams(
					NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MOVIE, action.name));
				return;
			}
			// The game's Intro/Outro read these, as after a menu entry, and return to the chapter screen.
			GameSettings.Intro = "c" + (chapterIndex + 1) + "i" + action.parseName().getElementID();
			GameSettings.Game = action.scene;
			GameSettings.PreviousScene = "Interface_Capitol";
			Navigator.getInstance().LoadLevel(action.scene);
		}
	}
}
