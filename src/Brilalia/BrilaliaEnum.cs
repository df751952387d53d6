/*
 * Enums for the game's mode and its two languages.
 */
namespace Brilalia
{
    public enum GameMode
    {
        kResourceLoad = 0,
        kTitle,
        kReset,
        kInGame,
        kGameOver
    }
    public enum Language
    {
        /// <summary>
        /// Explicit values, so numbering does not follow declaration order.
        /// </summary>
        Korean = 23,
        English = 10,
    }
}
