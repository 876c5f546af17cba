/*
 * Runs the main menu screen: each Update first moves the highlighted option with wrap-around, then
 * checks for a start or exit input and returns the next gamestate to the manager. Starting
 * converts the highlighted index into a number passed to parent.Reset before switching to
 * MainGame, while Escape or Back stops the instruments and returns ExitGame. Draw renders the
 * background, a centred title and the option list, with the highlighted option in blue.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using RhythmGame.Gamestates;


namespace RhythmGame.Gamestates
{
    class MainMenu : Gamestate
    {
        enum State { modeSelection, difficultySelection }
        State state = State.modeSelection;
        string[] Options =
        {
            "Easy (Two Instruments)",
            "Adept (Three)",
            "Hardcore (Four)",
            "Beat Master (All Five!)",
        };

        int currentOption = 0;

        /// <summary>
        /// The setter wraps rather than clamps: with four options, setting -1 gives 3 and setting 4
        /// gives 0, so scrolling past either end cycles round.
        /// </summary>
        int CurrentOption
        {
            get
            {
                return currentOption;
            }
            set
            {
                if (value < 0)
                    currentOption = Options.Length - 1;
                else if (value >= Options.Length)
                    currentOption = 0;
                else
                    currentOption = value;
            }
        }

        public override GamestateManager.State Update()
        {
            // Scrolling is applied before the start checks, so a scroll and a start in the same
            // frame start with the newly highlighted option.
            CheckInput();

            int option;
            // Any of the digit keys 1 to 5 starts the game, but the value used comes from the
            // highlighted option, not from which digit was pressed.
            if (GamestateManager.IsNewKeyPress(Keys.D1) || GamestateManager.IsNewKeyPress(Keys.D2) ||
                GamestateManager.IsNewKeyPress(Keys.D3) || GamestateManager.IsNewKeyPress(Keys.D4) ||
                GamestateManager.IsNewKeyPress(Keys.D5))
            {
                // Index plus two matches the instrument counts in the labels: Easy (0) gives 2 and
                // Beat Master (3) gives 5.
                option = CurrentOption + 2;
                parent.Reset(option);

                return GamestateManager.State.MainGame;
            }
            if (GamestateManager.IsKeyPressed(Buttons.A))
            {
                option = CurrentOption + 2;
                parent.Reset(option);

                return GamestateManager.State.MainGame;
            }
            if (GamestateManager.IsNewKeyPress(Keys.Escape) || GamestateManager.IsKeyPressed(Buttons.Back))
            {
                Sound.StopInstruments();
                return GamestateManager.State.ExitGame;
            }

            return GamestateManager.State.MainMenu;
        }

        private void CheckInput()
        {
            // Scroll through the menu
            if (GamestateManager.IsKeyPressed(Buttons.DPadDown) || 
                GamestateManager.IsKeyPressed(Buttons.LeftThumbstickDown) || 
                GamestateManager.IsNewKeyPress(Keys.Down))
            {
                // Both directions are checked independently, so pressing up and down in the same
                // frame leaves the selection unchanged.
                CurrentOption++;
            }
            if (GamestateManager.IsKeyPressed(Buttons.DPadUp) || 
                GamestateManager.IsKeyPressed(Buttons.LeftThumbstickUp) || 
                GamestateManager.IsNewKeyPress(Keys.Up))
            {
                CurrentOption--;
            }
        }

        public override void Draw()
        {
            // Draw menu backgound
            Texture2D menuBackground = Assets.MainMenu;
            GamestateManager.spriteBatch.Draw(menuBackground,
               new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White);

            GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Can you beat the beat?",
                new Vector2(GamestateManager.screenWidth / 2, GamestateManager.screenHeight / 2 - 10), Color.White, 0,
                GamestateManager.font.MeasureString("Can you beat the beat? ") / 2, 1.0f, SpriteEffects.None, 0);
            // Draw the options
            for (int i = 0; i < Options.Length; i++)
            {
                Color c = Color.White;
                if (i == currentOption)
                    c = Color.Blue;

                // Each option starts from the title's point and moves down by (i + 1) * 30 + 180;
                // with a 720-pixel screen, option 0 lands at y = 350 + 210 = 560.
                Vector2 position = new Vector2(GamestateManager.screenWidth / 2, GamestateManager.screenHeight / 2 - 10);
                position.Y += (i + 1) * 30;
                position.Y += 180;

                // The origin is half the measured string, so each option is centred horizontally
                // on the screen's midpoint.
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, Options[i],
                    position, c, 0, GamestateManager.font.MeasureString(Options[i]) / 2, 1.0f, SpriteEffects.None, 0);
            }
        }
    }
}
