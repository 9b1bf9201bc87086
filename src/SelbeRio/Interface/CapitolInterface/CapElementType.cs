/*
 * Two kinds of chapter element: a lesson or a game.
 */
namespace SelbeRio.Interface.CapitolInterface
{
    public enum CapElementType
    {
        LESSON,
        GAME
    }
}
