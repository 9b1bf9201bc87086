namespace SelbeRio.Interface.DebugUtils
{
	/// <summary>
	/// Static so it survives scene loads; DebugSceneButton resets it to -1.
	/// </summary>
	public static class DebugBuildGameEndState
	{
		/// <summary>
		/// -1 : Not set
		///  0 : WRONG
		///  1 : CORRECT
		/// </summary>
		public static int lastState = -1;
	}
}
