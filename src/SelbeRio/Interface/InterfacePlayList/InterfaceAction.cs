using System.Text.RegularExpressions;
using SelbeRio.Interface.CapitolInterface;

namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// One step of a chapter: a lesson plays its movie, a game loads its scene.
	/// </summary>
	public class InterfaceAction
	{
		public string name;
		public ActionSubType subType;
		public string movie;
		public string scene;

		/// <summary>
		/// "lesson3" is lesson 3 and "game2" is game 2.
		/// </summary>
		public IElement parseName()
		{
			Match match = Regex.Match(name, @"^(lesson|game)(\d+)$");
			CapElementType type = match.Groups[1].Value == "lesson" ? CapElementType.LESSON : CapElementType.GAME;
			return new NamedElement(int.Parse(match.Groups[2].Value), type);
		}

		private class NamedElement : IElement
		{
			private readonly int id;
			private readonly CapElementType type;

			public NamedElement(int id, CapElementType type)
			{
				this.id = id;
				this.type = type;
			}

			public int getElementID()
			{
				return id;
			}

			public CapElementType getElementType()
			{
				return type;
			}
		}
	}
}
