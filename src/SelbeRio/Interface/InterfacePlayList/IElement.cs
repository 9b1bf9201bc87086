using SelbeRio.Interface.CapitolInterface;

namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// A numbered lesson or game of a chapter.
	/// </summary>
	public interface IElement
	{
		int getElementID();

		CapElementType getElementType();
	}
}
