namespace SelbeRio.Interface.InterfacePlayList
{
	/// <summary>
	/// NON_VISUAL actions have no element of their own on the chapter screen.
	/// </summary>
	public enum ActionSubType
	{
		VISUAL,
		NON_VISUAL
	}
}
