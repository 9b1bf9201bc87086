using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// The play list of Resources/ActionList.json: {"chapters":[{"actions":[{"name":"lesson1",
	/// "subType":"VISUAL","movie":"c1l1.mp4"},{"name":"game1","subType":"VISUAL","scene":"c1cap1_1"},...]},...]}.
	/// </summary>
	public static class ActionList
	{
		/// <summary>
		/// -1 while no chapter is chosen.
		/// </summary>
		public static int currentChapterIndex = -1;

		/// <summary>
		/// Set when the demo reached a chapter it does not include; the menu then offers the full version.
		/// </summary>
		public static bool trialEnd = false;

		private static List<ActionChapter> chapters;

		public static ActionChapter currentChapter
		{
			get
			{
				if (chapters == null)
				{
					Load();
				}
				return chapters[currentChapterIndex];
			}
		}

		private static void Load()
		{
			chapters = new List<ActionChapter>();
			JSONNode root = JSONNode.Parse(Resources.Load<TextAsset>("ActionList").text);
			foreach (JSONNode chapter in root["chapters"].Childs)
			{
				chapters.Add(new ActionChapter(chapters.Count, chapter["actions"]));
			}
		}
	}
}
