using Microsoft.Xna.Framework.Graphics;

namespace RhythmGame.Gamestates
{
    /// <summary>
    /// A Gamestate subclass that adds nothing beyond an empty constructor.
    /// </summary>
    class GameOverScreen : Gamestate
    {
        public GameOverScreen()
        {
        }
    }
}
