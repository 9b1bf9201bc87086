namespace SelbeRio.Interface.Scorekeeping
{
    /// <summary>
    /// Turns a chapter and game number into a scene name and back.
    /// </summary>
    public interface ISceneNameHandler
    {
        string contruct(int cap, int game);
        int[] parse(string name);
    }
}
