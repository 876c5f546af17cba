/*
 * Game screens derive from Gamestate: Update returns the GamestateManager.State to run next, and
 * Draw renders the screen. The splash screen loads its cover image when built and returns itself
 * each frame until a confirm input sends it to the main menu. Escape or B exits instead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RhythmGame.Gamestates
{
    class Gamestate
    {
        public GamestateManager parent;

        //virtual is a way to set a funtion up so it can be replaced
        public virtual GamestateManager.State Update()
        {
            return GamestateManager.State.MainMenu;
        }
        public virtual void Draw()
        {
        }
    }
    class SplashScreen : Gamestate
    {
        Texture2D background;
        public SplashScreen()
        {
            background = GamestateManager.content.Load<Texture2D>("Menus/bbbbb_coverLowercase");
        }
        public override GamestateManager.State Update()
        {
            // Enter and a new click don't depend on the pad, so they match on the first pass and
            // set indexToUse to PlayerIndex.One; a pad's A button records that pad instead.
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (GamePad.GetState(index).Buttons.A == ButtonState.Pressed || GamestateManager.IsNewKeyPress(Keys.Enter) || GamestateManager.newClick)
                {
                    GamestateManager.indexToUse = index;
                    return GamestateManager.State.MainMenu;
                }
            }
            if (GamestateManager.IsNewKeyPress(Keys.Escape) || GamestateManager.IsKeyPressed(Buttons.B))
                return GamestateManager.State.ExitGame;

            return GamestateManager.State.SplashScreen;
        }
        public override void Draw()
        {
 
            GamestateManager.spriteBatch.Draw(background, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White);
            // The origin is half the measured text, so the text is centered 30 pixels above the
            // middle of the screen.
            GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Press A", new Vector2(GamestateManager.screenWidth / 2, GamestateManager.screenHeight / 2 - 30), Color.White, 0, GamestateManager.font.MeasureString("Press A") / 2, 1, SpriteEffects.None, 0);
        }

    }
}
