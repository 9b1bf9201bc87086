namespace SelbeRio.Interface.Scorekeeping
{
	/// <summary>
	/// Reads the chapter and game number from a scene name.
	/// </summary>
	public interface ISceneNameHandler
	{
		int[] parse(string name);
	}
}
