/*
 * Builds one game, runs a single frame so its content loads, and gives tests helpers to drive it
 * by hand. Frame and Press write the static keyboard, gamepad and time fields that a gamestate's
 * Update reads, then call that Update directly. Draw renders one gamestate off screen into a pixel
 * array, and Effects, Played and IsPlaying read Sound's static instance arrays to tell whether a
 * sound started or is playing. Get and Set reach private instance or static fields by reflection.
 * GameCollection hands this one fixture to every class in the "Game" collection, so those classes
 * share its state and xUnit runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RhythmGame;
using RhythmGame.Gamestates;
using Xunit;

namespace RhythmGame.Tests
{
    // MonoGame holds one Game at a time: every test shares one GamestateManager, as Program.Main creates it,
    // with its content loaded by one frame, and drives its gamestates as its Update does.
    public class GameFixture : IDisposable
    {
        public readonly GamestateManager Game = new GamestateManager();

        public GameFixture()
        {
            // RunOneFrame does startup and one frame, which loads the font, textures and sounds
            // before any test reads them.
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            Game.Dispose();
        }

        internal Gamestate State(GamestateManager.State state)
        {
            // Reads the private states dictionary; a state with no entry throws
            // KeyNotFoundException.
            return Get<Dictionary<GamestateManager.State, Gamestate>>(Game, "states")[state];
        }

        internal MainGame NewGame(int players)
        {
            // Reset rebuilds the main game for this many players, and the MainGame entry is then
            // cast back for the test.
            Game.Reset(players);
            return (MainGame)State(GamestateManager.State.MainGame);
        }

        // One frame of ms milliseconds, with the given key and button held.
        internal static GamestateManager.State Frame(Gamestate state, float ms = 1000f / 60f, Keys key = Keys.None, Buttons button = 0)
        {
            // Copying current into last before writing the new state lets a gamestate see a key
            // going down: a key held across two calls is down in both states, so it counts as new
            // only in the first.
            GamestateManager.lastKeyboardState = GamestateManager.currentKeyboardState;
            GamestateManager.lastGamepadState = GamestateManager.currentGamepadState;
            GamestateManager.currentKeyboardState = new KeyboardState(key);
            // Both sticks and triggers are zero and only the given buttons are held; a Buttons
            // value of 0 holds none.
            GamestateManager.currentGamepadState = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, button);
            // Only elapsed time is set and total time stays zero; the default 1000/60 ≈ 16.67 ms
            // is one 60 Hz frame.
            GamestateManager.gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms));
            return state.Update();
        }

        // One frame in which the key or button goes down.
        internal static GamestateManager.State Press(Gamestate state, Keys key = Keys.None, Buttons button = 0)
        {
            // Emptying the current states first makes Frame copy empty states into last, so the
            // key reads as newly pressed even if the frame before held it.
            GamestateManager.currentKeyboardState = new KeyboardState();
            GamestateManager.currentGamepadState = new GamePadState();
            return Frame(state, 1000f / 60f, key, button);
        }

        // Draws a gamestate as GamestateManager.Draw does, into a 1024x768 picture.
        internal Color[] Draw(Gamestate state)
        {
            GraphicsDevice device = Game.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, GamestateManager.screenWidth, GamestateManager.screenHeight))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.CornflowerBlue);
                GamestateManager.spriteBatch.Begin();
                state.Draw();
                GamestateManager.spriteBatch.End();
                // Unbinding the target hands drawing back to the back buffer before the target is
                // read and disposed.
                device.SetRenderTarget(null);
                Color[] pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        internal static SoundEffectInstance[] Effects()
        {
            // Clone keeps a snapshot of the instance references, which Played later compares slot
            // by slot against the live array.
            return (SoundEffectInstance[])Get<SoundEffectInstance[]>(typeof(Sound), "effectsI").Clone();
        }

        // How many sound effects started since the Effects() taken before.
        internal static int Played(SoundEffectInstance[] before)
        {
            SoundEffectInstance[] now = Effects();
            int count = 0;
            // Counts slots whose instance changed; before must come from Effects() so both arrays
            // have the same length, and a slot replaced twice between the calls counts once.
            for (int i = 0; i < now.Length; i++)
                if (now[i] != before[i]) count++;
            return count;
        }

        internal static bool IsPlaying(string instrument)
        {
            // The null and disposed checks come before State, so State is read only on live
            // instances.
            return Get<SoundEffectInstance[]>(typeof(Sound), instrument).Any(i => i != null && !i.IsDisposed && i.State == SoundState.Playing);
        }

        internal static bool HasColour(Color[] pixels, Rectangle area, Func<Color, bool> match)
        {
            // Index y * screenWidth + x assumes a full-screen picture as Draw returns; the scan
            // stops at the first match.
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (match(pixels[y * GamestateManager.screenWidth + x])) return true;
            return false;
        }

        internal static T Get<T>(object owner, string name)
        {
            // A Type as owner reads a static field, so GetValue gets null as its target; any other
            // object reads its own field.
            return (T)Field(owner, name).GetValue(owner as Type == null ? owner : null);
        }

        internal static void Set(object owner, string name, object value)
        {
            Field(owner, name).SetValue(owner as Type == null ? owner : null, value);
        }

        static FieldInfo Field(object owner, string name)
        {
            Type type = owner as Type ?? owner.GetType();
            // GetField returns null for an unknown name, and Get and Set then throw
            // NullReferenceException; private fields of base classes are not found.
            return type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
