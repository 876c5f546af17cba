/*
 * Runs each job of the game against the shared fixture: a test takes a gamestate or starts a fresh
 * MainGame, pushes frames of chosen length and input through it, then checks private fields by
 * reflection, drawn pixels, or which Sound instances changed. MainGame.enemies,
 * MainGame.TotalDeaths, Sound's arrays, GamestateManager's input fields and Guide.IsTrialMode are
 * static, so whatever a test leaves in them carries into later tests unless something resets them;
 * the trial flag is put back in a finally block. LaneButtons, Players and AddEnemyOn are also used
 * by RuleTests.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using RhythmGame;
using RhythmGame.Gamestates;
using Xunit;
using static RhythmGame.Tests.GameFixture;
using State = RhythmGame.GamestateManager.State;

namespace RhythmGame.Tests
{
    // One test for each job of the game (shared/jobs.md), in its order.
    [Collection("Game")]
    public class JobTests
    {
        readonly GameFixture fixture;

        public JobTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        internal static Dictionary<int, Player> Players(MainGame game)
        {
            // Players are keyed by player number from 1, which is why the colour check looks up
            // Key - 1.
            return Get<Dictionary<int, Player>>(game, "players");
        }

        /// <summary>
        /// Indexed by lane - 1, from the left trigger for lane 1 to the right trigger for lane 5,
        /// so LaneButtons[player.lane - 1] presses the player's own lane button.
        /// </summary>
        internal static readonly Buttons[] LaneButtons =
        {
            Buttons.LeftTrigger, Buttons.LeftShoulder, Buttons.A, Buttons.RightShoulder, Buttons.RightTrigger
        };

        // An obstacle that overlaps the player once it has fallen one frame.
        internal static void AddEnemyOn(Player player)
        {
            Enemy enemy = new Enemy(player.lane, true, 0);
            // Only the location moves, so the box keeps the size the constructor gave it.
            enemy.boundingBox.Location = new Point((int)player.position.X - 20, (int)player.position.Y - 20);
            MainGame.enemies.Add(enemy);
        }

        static bool IsWhite(Color c)
        {
            // All three channels must be above 200, so pale grey or tinted pixels do not count;
            // HasColour needs just one passing pixel.
            return c.R > 200 && c.G > 200 && c.B > 200;
        }

        [Fact]
        public void Start_OpensFullScreenWindowWithContentOnSplash()
        {
            GamestateManager game = fixture.Game;
            // An entry point shows the assembly builds as a program with a Main.
            Assert.NotNull(typeof(GamestateManager).Assembly.EntryPoint);
            GraphicsDeviceManager graphics = (GraphicsDeviceManager)game.Services.GetService(typeof(IGraphicsDeviceManager));
            Assert.True(graphics.IsFullScreen);
            Assert.Equal(1024, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(768, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.NotNull(GamestateManager.font);
            Assert.NotNull(Assets.MainMenu);
            Assert.All(Assets.obstacles, Assert.NotNull);
            Assert.All(Get<SoundEffect[]>(typeof(Sound), "deathSounds"), Assert.NotNull);
            // The private state field is the gamestate the manager's own Update runs, so the game
            // begins on the splash.
            Assert.Equal(State.SplashScreen, Get<State>(game, "state"));

            Color[] splash = fixture.Draw(fixture.State(State.SplashScreen));
            // A white pixel in the 90x30 box near the centre of the 1024x768 picture shows the
            // splash text was drawn.
            Assert.True(HasColour(splash, new Rectangle(470, 330, 90, 30), IsWhite));
        }

        [Fact]
        public void Splash_EnterClickOrPadAOpensMenu_EscapeOrBQuits()
        {
            Gamestate splash = fixture.State(State.SplashScreen);
            Assert.Equal(State.SplashScreen, Frame(splash));

            // indexToUse is set to Three first so the next check shows Enter setting it to One.
            GamestateManager.indexToUse = PlayerIndex.Three;
            Assert.Equal(State.MainMenu, Press(splash, Keys.Enter));
            Assert.Equal(PlayerIndex.One, GamestateManager.indexToUse);

            // The click is set directly, not simulated, and cleared again so later tests see no
            // click.
            GamestateManager.newClick = true;
            Assert.Equal(State.MainMenu, Frame(splash));
            GamestateManager.newClick = false;

            Assert.Equal(State.ExitGame, Press(splash, Keys.Escape));
            Assert.Equal(State.ExitGame, Press(splash, button: Buttons.B));
        }

        [Fact]
        public void MainMenu_MovesHighlightWithWrapAndStartsGameForHighlightedDifficulty()
        {
            Gamestate menu = fixture.State(State.MainMenu);
            // Option 0 is the top of four rows; Up from 0 wraps to 3, Down from 3 wraps back to 0.
            Set(menu, "currentOption", 0);

            Press(menu, Keys.Up);
            Assert.Equal(3, Get<int>(menu, "currentOption"));
            Press(menu, Keys.Down);
            Assert.Equal(0, Get<int>(menu, "currentOption"));
            // DPad down and left stick down each move one row: 0 to 1 to 2.
            Press(menu, button: Buttons.DPadDown);
            Press(menu, button: Buttons.LeftThumbstickDown);
            Assert.Equal(2, Get<int>(menu, "currentOption"));

            Color[] pixels = fixture.Draw(menu);
            for (int i = 0; i < 4; i++)
            {
                // Rows start at y 574 and are 30 pixels apart; only the highlighted row 2 may hold
                // pure blue.
                bool blue = HasColour(pixels, new Rectangle(300, 574 + 30 * i, 424, 20), c => c == Color.Blue);
                Assert.Equal(i == 2, blue);
            }

            // D1 starts the game; with option 2 highlighted the new MainGame has four players.
            Assert.Equal(State.MainGame, Press(menu, Keys.D1));
            Assert.Equal(4, Players((MainGame)fixture.State(State.MainGame)).Count);
            // Starting a game leaves the highlight where it was.
            Assert.Equal(2, Get<int>(menu, "currentOption"));
            Assert.Equal(State.MainGame, Press(menu, button: Buttons.A));
            Assert.Equal(2, Get<int>(menu, "currentOption"));
            Assert.Equal(State.ExitGame, Press(menu, Keys.Escape));
            Assert.Equal(State.ExitGame, Press(menu, button: Buttons.Back));
        }

        [Fact]
        public void Game_GivesPlayersCharactersAndTintedLanes_AndSpawnsFallingObstaclesFromCharts()
        {
            MainGame game = fixture.NewGame(5);
            Color[] colours = { Color.Fuchsia, Color.Blue, Color.Red, Color.Yellow, Color.LimeGreen };
            // Player n gets colours[n - 1]: player 1 fuchsia through player 5 lime green.
            foreach (KeyValuePair<int, Player> pair in Players(game))
                Assert.Equal(colours[pair.Key - 1], pair.Value.colour);

            game = fixture.NewGame(2);
            List<Player> players = Players(game).Values.ToList();
            Assert.NotEqual(players[0].lane, players[1].lane);
            GamestateManager.gameTime = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(3));
            Color[] pixels = fixture.Draw(game);
            foreach (Player player in players)
                Assert.Equal(player.colour, pixels[300 * 1024 + 130 + (int)(190.4f * (player.lane - 1))]);

            // Ten 150 ms frames give ten beats here, and the charts place three obstacles, all in
            // lane 3, within them.
            for (int beat = 0; beat < 10; beat++)
                Frame(game, 150);
            Assert.Equal(10, Get<int>(game, "beatCount"));
            Assert.Equal(3, MainGame.enemies.Count);
            Assert.All(MainGame.enemies, e => Assert.Equal(3, e.Lane));

            int y = MainGame.enemies[0].boundingBox.Y;
            Frame(game);
            // An obstacle falls 2 pixels in one 1/60 s frame.
            Assert.Equal(y + 2, MainGame.enemies[0].boundingBox.Y);
        }

        [Fact]
        public void Jump_SwitchesSides_ObstacleKills_ButtonRespawnsAfterFiveSeconds()
        {
            MainGame game = fixture.NewGame(2);
            Player player = Players(game).Values.First();
            Buttons button = LaneButtons[player.lane - 1];

            // The lane button starts a side switch; one 100 ms frame ends it with the player no
            // longer on the left of the lane.
            Press(game, button: button);
            Assert.Equal(Player.State.switchingSides, player.state);
            Frame(game, 100);
            Assert.Equal(Player.State.running, player.state);
            Assert.False(player.isLeftOfLane);

            // The obstacle is added only after the switch has ended, because a switching player is
            // spared.
            AddEnemyOn(player);
            Frame(game);
            Assert.Equal(Player.State.dead, player.state);
            Assert.Equal(1, MainGame.TotalDeaths);

            // The button does nothing while the player is dead.
            Press(game, button: button);
            Assert.Equal(Player.State.dead, player.state);
            // Clearing the obstacles keeps the long frame from doing anything but the wait.
            MainGame.enemies.Clear();
            // One 5000 ms frame is the whole five-second wait.
            Frame(game, 5000);
            Assert.Equal(Player.State.readyToRespawn, player.state);
            SoundEffectInstance[] effects = Effects();
            // Respawning goes straight into a side switch and plays exactly one sound.
            Press(game, button: button);
            Assert.Equal(Player.State.switchingSides, player.state);
            Assert.Equal(1, Played(effects));
        }

        [Fact]
        public void Score_FiftyForEachObstaclePassingALivingPlayer_TimeAliveAtTheEnd()
        {
            MainGame game = fixture.NewGame(2);
            List<Player> players = Players(game).Values.ToList();
            foreach (Player player in players)
            {
                Enemy enemy = new Enemy(player.lane, true, 0);
                // Each living or dead player gets an obstacle on the bottom row of its lane, so
                // the next frames take it past the players.
                enemy.boundingBox.Y = GamestateManager.screenHeight - 1;
                MainGame.enemies.Add(enemy);
            }
            // The dead second player gets nothing for its obstacle.
            players[1].state = Player.State.dead;
            Frame(game);
            Frame(game);
            Assert.Equal(50, players[0].Score);
            Assert.Equal(0, players[1].Score);
            Assert.Equal(50, game.TotalScore);

            // Dying adds time alive to the score: 2.5 s raises 50 to 100, so 20 points a second.
            players[0].TimeAlive = 2.5f;
            players[0].state = Player.State.dead;
            Frame(game);
            Assert.Equal(100, players[0].Score);
            Assert.Equal(100, game.TotalScore);
        }

        [Fact]
        public void Music_PlaysNextSliceWhenBeatMarkerReachesPlayers_VolumeFollowsLanes()
        {
            MainGame game = fixture.NewGame(2);
            Music music = Get<Music>(game, "music");
            // Stops whatever earlier tests left playing, so IsPlaying reflects only this test.
            Sound.StopInstruments();
            Frame(game, 20);
            Assert.Single(music.BeatMarkers);
            // After 347 frames of 20 ms (6.94 s) no slice has played; the 348th frame, at 6.96 s,
            // brings the marker to the players, TriBeatCount goes to 1, bang starts and 15 markers
            // are queued.
            for (int i = 0; i < 346; i++)
                Frame(game, 20);
            Assert.Equal(0, music.TriBeatCount);
            Assert.False(IsPlaying("bangI"));
            Frame(game, 20);
            Assert.Equal(1, music.TriBeatCount);
            Assert.Equal(15, music.BeatMarkers.Count);
            Assert.True(IsPlaying("bangI"));

            string[] volumes = { "beepVol", "bassVol", "bangVol", "brrpVol", "bingVol" };
            List<Player> players = Players(game).Values.ToList();
            players[1].state = Player.State.dead;
            Frame(game, 20);
            for (int lane = 1; lane <= 5; lane++)
            {
                // A lane with no player plays at its default over 2.666, a living player's lane at
                // full default, and the dead player's lane at a tenth.
                float expected = Sound.GetDefaultVolume(lane) / 2.666f;
                if (lane == players[0].lane) expected = Sound.GetDefaultVolume(lane);
                if (lane == players[1].lane) expected = Sound.GetDefaultVolume(lane) / 10;
                Assert.Equal(expected, Get<float>(typeof(Sound), volumes[lane - 1]));
            }
        }

        [Fact]
        public void Pause_StopsTimeAndShowsOverlay_RRewindsFortyFiveBeats()
        {
            MainGame game = fixture.NewGame(2);
            Player player = Players(game).Values.First();
            Frame(game, 3000);
            fixture.Draw(game);
            // Beat 100 and TriBeatCount 40 make the rewind's change easy to read.
            Set(game, "beatCount", 100);
            Music music = Get<Music>(game, "music");
            music.TriBeatCount = 40;
            MainGame.enemies.Add(new Enemy(1, true, 0));

            Press(game, Keys.P);
            Assert.True(Get<bool>(game, "IsPause"));
            float timeAlive = player.TimeAlive;
            int y = MainGame.enemies[0].boundingBox.Y;
            // A paused 1000 ms frame changes neither time alive, the obstacle's position nor the
            // beat count.
            Frame(game, 1000);
            Assert.Equal(timeAlive, player.TimeAlive);
            Assert.Equal(y, MainGame.enemies[0].boundingBox.Y);
            Assert.Equal(100, Get<int>(game, "beatCount"));
            // The pause overlay's text is pure white in this box near the centre.
            Assert.True(HasColour(fixture.Draw(game), new Rectangle(470, 380, 80, 25), c => c == Color.White));

            // R rewinds 45 beats, 100 to 55, lowers TriBeatCount by 15, 40 to 25, and empties the
            // obstacles and beat markers.
            Press(game, Keys.R);
            Assert.Equal(55, Get<int>(game, "beatCount"));
            Assert.Equal(25, music.TriBeatCount);
            Assert.Empty(MainGame.enemies);
            Assert.Empty(music.BeatMarkers);

            Press(game, button: Buttons.Start);
            Assert.False(Get<bool>(game, "IsPause"));

            SoundEffectInstance[] before = Effects();
            // A jump effect stopped by hand stays stopped after resumeSoundEffects, so resuming
            // does not restart a stopped effect.
            Sound.PlayEffect(Sound.Effects.Jump);
            // The new instance is the one missing from the snapshot.
            SoundEffectInstance jump = Effects().First(i => !before.Contains(i));
            jump.Stop();
            Sound.resumeSoundEffects();
            Assert.Equal(SoundState.Stopped, jump.State);
            Frame(game, 1000);
            // Unpaused, a 1000 ms frame counts toward time alive again.
            Assert.True(player.TimeAlive > timeAlive);
        }

        [Fact]
        public void Checkpoint_FallsAtBeat250_ThenBuildSoundAndLanesShuffledForThreeSeconds()
        {
            MainGame game = fixture.NewGame(3);
            // From beat 250, one 150 ms frame reaches the checkpoint beat, and it is not the final
            // line.
            Set(game, "beatCount", 250);
            Frame(game, 150);
            Checkpoint checkpoint = Assert.Single(game.checkpoints);
            Assert.False(checkpoint.Final);
            int y = checkpoint.boundingBox.Y;
            Frame(game);
            Assert.Equal(y + 2, checkpoint.boundingBox.Y);

            // On the bottom row the checkpoint is passed next frame: it is removed, lane mixing
            // starts and one sound plays.
            checkpoint.boundingBox.Y = GamestateManager.screenHeight - 1;
            SoundEffectInstance[] effects = Effects();
            Frame(game);
            Assert.Empty(game.checkpoints);
            Assert.True(Get<bool>(game, "mixingUpLanes"));
            Assert.Equal(1, Played(effects));
            List<int> lanes = Players(game).Values.Select(p => p.lane).ToList();
            // The three players end on three different lanes, each within 1 to 5.
            Assert.Equal(3, lanes.Distinct().Count());
            Assert.All(lanes, lane => Assert.InRange(lane, 1, 5));

            Frame(game, 3000);
            Assert.False(Get<bool>(game, "mixingUpLanes"));
        }

        [Fact]
        public void GameOver_TwoDeadAtOnce_ScreenAndSoundFadeIn_AfterFiveSecondsOneGoesToMenu()
        {
            MainGame game = fixture.NewGame(3);
            List<Player> players = Players(game).Values.ToList();
            // Three players: one dead leaves the game going, a second makes it lost.
            players[0].state = Player.State.dead;
            Frame(game);
            Assert.False(Get<bool>(game, "LostGame"));
            players[1].state = Player.State.dead;
            Frame(game);
            Assert.True(Get<bool>(game, "LostGame"));

            // D1 straight after losing is ignored and the game stays.
            Assert.Equal(State.MainGame, Press(game, Keys.D1));
            SoundEffectInstance[] effects = Effects();
            // A 6 s frame passes the fade-in, during which one sound plays.
            Frame(game, 6000);
            Color[] pixels = fixture.Draw(game);
            Assert.Equal(1, Played(effects));
            foreach (Player player in players)
                Assert.True(HasColour(pixels, new Rectangle(67 + 190 * (player.InitialLane - 1), 245, 40, 20), IsWhite));
            Assert.Equal(State.MainMenu, Press(game, Keys.D1));
        }

        [Fact]
        public void Win_FinalLinePassesAtBeat1065_ResultsCheerAndBackToMenu()
        {
            // Trial mode is turned off so the game can run to the final line, and restored in
            // finally even if an assert fails.
            Guide.IsTrialMode = false;
            try
            {
                MainGame game = fixture.NewGame(2);
                List<Player> players = Players(game).Values.ToList();
                // From beat 1065, one 150 ms frame brings in the final line.
                Set(game, "beatCount", 1065);
                Frame(game, 150);
                Checkpoint final = Assert.Single(game.checkpoints);
                Assert.True(final.Final);
                // 10 s alive gives 200 points, 20 a second, when the line passes.
                players[0].TimeAlive = 10f;
                final.boundingBox.Y = GamestateManager.screenHeight - 1;
                Frame(game);
                Assert.True(Get<bool>(game, "BeatGame"));
                Assert.Equal(200, players[0].Score);

                SoundEffectInstance[] effects = Effects();
                Frame(game, 6000);
                fixture.Draw(game);
                Assert.Equal(1, Played(effects));
                Assert.Equal(State.MainMenu, Press(game, button: Buttons.A));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void Trial_GoesBackToMenuAtBeat536()
        {
            // Holds only because the win test restores the flag.
            Assert.True(Guide.IsTrialMode);
            MainGame game = fixture.NewGame(2);
            // Beat 535 and a 150 ms frame reach beat 536 still in the game; the next frame goes
            // back to the menu.
            Set(game, "beatCount", 535);
            Assert.Equal(State.MainGame, Frame(game, 150));
            Assert.Equal(State.MainMenu, Frame(game));
        }

        [Fact]
        public void Back_EscapeOrBackStopsInstrumentsAndGoesToMenu()
        {
            MainGame game = fixture.NewGame(2);
            // With a marker added, the first frame has a marker to play, after which bang is
            // playing.
            Get<Music>(game, "music").BeatMarkers.Add(700);
            Frame(game);
            Assert.True(IsPlaying("bangI"));
            // Escape goes to the menu and stops bang.
            Assert.Equal(State.MainMenu, Press(game, Keys.Escape));
            Assert.False(IsPlaying("bangI"));

            // A fresh game checks the pad's Back button the same way.
            game = fixture.NewGame(2);
            Assert.Equal(State.MainMenu, Press(game, button: Buttons.Back));
        }
    }
}
