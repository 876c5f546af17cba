/*
 * Runs one play session of a five-lane rhythm level: players are dealt into distinct lanes, and
 * Update advances a beat counter every 150 ms of unpaused time. Each tick asks LevelDesign per
 * lane whether to flip the spike side, stop or start spikes, and spawns an Enemy for each active
 * lane. Scrolling checkpoints either trigger a timed lane mix-up or, if final, end the run in a
 * win. Losing is decided from player states and the shared static TotalDeaths. Draw layers lanes,
 * backgrounds, enemies, players and result overlays, and finishes with a fade-in and start
 * countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace RhythmGame.Gamestates
{
    class MainGame : Gamestate
    {
        /// <summary>
        /// Shared static list of live spikes; the constructor and the pause-menu rewind both
        /// replace it with a new empty list.
        /// </summary>
        public  static List<Enemy> enemies = new List<Enemy>();
        /// <summary>
        /// Keyed by each player's starting lane number (1–5); the key never changes even when the
        /// player's lane does, and most loops walk it by position with ElementAt rather than by
        /// key.
        /// </summary>
        private Dictionary<int, Player> players = new Dictionary<int,Player>();
        private Music music;

        /// <summary>
        /// Seconds of unpaused time since the state was created, accumulated in DrawFadeIn; drives
        /// the opening fade and countdown.
        /// </summary>
        private float totalTime = 0;
        /// <summary>
        /// Holds the previous frame's countdown value so the tick sound plays once per change
        /// rather than every frame.
        /// </summary>
        private double lastCountDown = 0;
        private double countDown;
        /// <summary>
        /// Shared by the win and lose screens so whichever end sound applies plays exactly once.
        /// </summary>
        private bool playedCheer;
        private bool noFail = false;

        private bool IsPause = false;
        private bool startMix = false;
        private bool BeatGame = false;
        private bool LostGame = false;
        /// <summary>
        /// Seconds since the run ended; it gates the return to menu at 5 s, fades the result
        /// screens over 5 s and delays the end sound to 2 s.
        /// </summary>
        private float gameOverCount = 0;
        private Texture2D buttons;
        private int numPlayers;
        /// <summary>
        /// Incremented once per spike tick and used as the index for every LevelDesign query, the
        /// progress percentage and the trial cutoff.
        /// </summary>
        private int beatCount = 0;
        private float timeBetweenSamples = 450f;
        /// <summary>
        /// Starts equal to the interval so the first music marker is placed as soon as any time has
        /// elapsed, since the check is a strict greater-than.
        /// </summary>
        private float timeSinceLastSample = 450f;
        private float timeBetweenSpikes = 150f;
        /// <summary>
        /// Starts equal to the interval so the first spike tick fires on the first unpaused update
        /// (the check uses &gt;=).
        /// </summary>
        private float timeSinceLastSpikes = 150f;
        /// <summary>
        /// Per-lane flags indexed 0–4; true means the lane spawns nothing, and all start true so
        /// lanes stay empty until LevelDesign switches them on.
        /// </summary>
        private bool[] noSpikes = new bool[5];
        /// <summary>
        /// Per-lane side passed to each new Enemy; flipped whenever LevelDesign reports change code
        /// 1 for that lane.
        /// </summary>
        private bool[] spikesSpawnOnLeft = new bool[5];
        private float timeBetweenSideChange = 250f + (float)GamestateManager.random.NextDouble()*250f;
        private float timeSinceLastSideChange = 0f;
        public int TotalScore;
        public List<Checkpoint> checkpoints;

        /// <summary>
        /// Mix-up state: UpdateCheckPoints raises startMix, Update consumes it to shuffle players,
        /// then mixingUpLanes stays true for timeItTakesToMixUpLanes milliseconds.
        /// </summary>
        bool mixingUpLanes = false;
        private float timeSinceLastMixUp = 10000f;
        private float timeBetweenLaneMixUps = 30000f;
        private float timeSpentMixingUpLanes = 0f;
        private float timeItTakesToMixUpLanes = 3000f;

        private float timeSinceLastLaneJump = 0f;
        /// <summary>
        /// Starts at zero so the first lane jump of a mix-up happens on its first frame; afterwards
        /// it is recomputed after every jump.
        /// </summary>
        private float timeBetweenLaneJumpsWhenMixing = 0f;

        Texture2D Results;
        Texture2D DiedScreen;
        public static int TotalDeaths = 0;
        Texture2D background1;
        Texture2D background2;
        Texture2D background3;

        /// <summary>
        /// Resets the static shared state, deals players into lanes, loads the textures, and
        /// prepares music and the level data before the first Update.
        /// </summary>
        public MainGame(int NumPlayers)
        {

            numPlayers = NumPlayers;
            TotalDeaths = 0;
            players = new Dictionary<int,Player>();
            enemies = new List<Enemy>();
            checkpoints = new List<Checkpoint>();

            // Every lane starts with spikes off and a random spawn side.
            for (int i = 0; i < 5; i++)
            {
                spikesSpawnOnLeft[i] = GamestateManager.RandomBool();
                noSpikes[i] = true;
            }

            InitPlayers(NumPlayers);

            // Re-primes the spike timer so the very first unpaused update produces beat zero.
            timeSinceLastSpikes = timeBetweenSpikes;

            Results = GamestateManager.content.Load<Texture2D>("Menus/xboxScreen");
            DiedScreen = GamestateManager.content.Load<Texture2D>("Menus/gameOver");
            background1 = GamestateManager.content.Load<Texture2D>("bg_01");
            background2 = GamestateManager.content.Load<Texture2D>("bg_02");
            background3 = GamestateManager.content.Load<Texture2D>("bg_03");
            buttons = GamestateManager.content.Load<Texture2D>("Menus/buttons");

            music = new Music();
            // The same Music object is updated in UpdateMusic and rewound by the pause-menu
            // rewind.
            music.Init(GamestateManager.screenHeight - 162, 180f);
            music.Reset();

            LevelDesign.Init();
        }

        /// <summary>
        /// Draws numPlayers distinct lane numbers from 1–5 without replacement, and each number
        /// becomes both the dictionary key and the Player's constructor argument. For two players,
        /// picking index 3 from [1,2,3,4,5] gives 4, then index 0 from [1,2,3,5] gives 1.
        /// numPlayers must be at most five, because the pool is empty after five draws.
        /// </summary>
        private void InitPlayers(int numPlayers)
        {
            TotalDeaths = 0;
            List<int> remainingNumbers = new List<int>();
            remainingNumbers.AddRange(new int[] { 1, 2, 3, 4, 5 });
            for (int i = 0; i < numPlayers; i++)
            {
                int randomIndex = GamestateManager.random.Next(0, remainingNumbers.Count);
                int result = remainingNumbers.ElementAt(randomIndex);
                players.Add(result, new Player(result));
                remainingNumbers.RemoveAt(randomIndex);
            }
        }

        /// <summary>
        /// Only called by Update once the run has been won or lost, so the counter measures time
        /// since the end.
        /// </summary>
        public void UpdateGameOver()
        {
            gameOverCount += (float)GamestateManager.gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Recomputed from scratch each call, so bonuses added directly to a Player's Score show up
        /// on the next call.
        /// </summary>
        private void UpdateScore()
        {
            TotalScore = 0;
            for (int i = 0; i < players.Count; i++)
            {
                TotalScore += players.ElementAt(i).Value.Score;
            }
        }

        /// <summary>
        /// Runs at the end of Update, so a pause toggle takes effect on the following frame.
        /// </summary>
        private void CheckInput()
        {
            // Pausing is locked out once the run is won or lost, so the result screens cannot be
            // frozen.
            if (!LostGame && !BeatGame)
            {
                if (GamestateManager.IsNewKeyPress(Keys.P) || GamestateManager.IsKeyPressed(Buttons.Start))
                {
                    IsPause = !IsPause;
                    if (IsPause) Sound.PauseInstruments();
                    else Sound.ResumeInstruments();
                }
            }
            if (IsPause)
            {
                // While paused, R rewinds 45 beats and moves the music's TriBeatCount back 15. It
                // only works past beat 46, so beatCount 100 becomes 55. It clears the on-screen
                // enemies and beat markers and stops the instruments, while checkpoints and the
                // spike flags are left as they are.
                int BeatJumps = 15;
                if (GamestateManager.IsNewKeyPress(Keys.R))
                {
                    if (beatCount > BeatJumps * 3 + 1)
                    {
                        beatCount -= (BeatJumps * 3);
                        music.TriBeatCount -= BeatJumps;
                        enemies = new List<Enemy>();
                        music.BeatMarkers = new List<float>();
                        Sound.StopInstruments();

                    }
                }
            }
        }

        /// <summary>
        /// Writes a source line with the clicked spike's beat number, for example
        /// melodyList.Add(37); for a spike spawned on beat 37.
        /// </summary>
        private void CheckEnemiesForClick()
        {
            foreach (Enemy enemy in enemies)
            {
                if (GamestateManager.IsClickWithin(enemy.boundingBox))
                {
                    GamestateManager.Write("melodyList.Add(" + enemy.Beat + ");");
                }
            }
        }

        /// <summary>
        /// Checks if the game is over and dose the nesasery score updating
        /// </summary>
        private void CheckGameOver()
        {
            // The early return keeps the survival bonus from being added again on later frames.
            if (LostGame) return;
            int Count = 0;
            for (int i = 0; i < players.Count; i++)
            {
                Player player = players.ElementAt(i).Value;
                if (player.state == Player.State.dead | player.state == Player.State.readyToRespawn) Count++;
            }
            // The run is lost once two or more players are dead or waiting to respawn at the same
            // time.
            if (Count > 1) LostGame = true;
            // The run is also lost when total deaths reach the player count; for example, with
            // three players the third death ends it.
            if (TotalDeaths > numPlayers - 1) LostGame = true;
            if (LostGame)
            {
                // Survival bonus: TimeAlive rounded to two decimals, times 20, truncated to int;
                // 10.5 s alive adds 210 points.
                for (int i = 0; i < players.Count; i++)
                    players.ElementAt(i).Value.Score += (int)(Math.Round(players.ElementAt(i).Value.TimeAlive, 2) * 20);
                UpdateScore();
            }
        }

        /// <summary>
        /// Starts from all five lanes, removes each occupied lane, and halves the volume of every
        /// lane left, repeated each frame including while paused.
        /// </summary>
        private void CheckLanesForNoCharacters()
        {
            List<int> missingLanes = new List<int>();
            for (int j = 1; j <= 5; j++) missingLanes.Add(j);
            for (int i = 0; i < players.Count; i++)
            {
                missingLanes.Remove(players.ElementAt(i).Value.lane);
            }
            for (int i = 0; i < missingLanes.Count; i++) Sound.HalfVolume(missingLanes[i]);
        }

        /// <summary>
        /// Updates the gamestate, returns the next gamestate
        /// </summary>
        /// <returns>The new state to use</returns>
        public override GamestateManager.State Update()
        {
            // In trial mode the session ends at beat 536. The marketplace opens only for a
            // signed-in gamer allowed to buy content and only if the Guide is not already showing,
            // but the return to the menu happens either way.
            if (beatCount >= 536 && Guide.IsTrialMode){
                if (Gamer.SignedInGamers[GamestateManager.indexToUse] != null)
                {
                    if (Gamer.SignedInGamers[GamestateManager.indexToUse].Privileges.AllowPurchaseContent && !Guide.IsVisible)
                    {
                        Guide.ShowMarketplace(GamestateManager.indexToUse);
                    }
                }
                return GamestateManager.State.MainMenu;
            }

            // The system Guide overlay forces a pause so gameplay does not run behind it.
            if (!IsPause && Guide.IsVisible)
            {
                IsPause = true;
                Sound.PauseInstruments();
            }
            CheckLanesForNoCharacters();

            // Checked before input and simulation so a loss detected this frame stops the gameplay
            // block below on the same frame.
            CheckGameOver();
            // Escape or Back leaves at any time, paused or not, and stops the instruments first.
            if (GamestateManager.IsNewKeyPress(Keys.Escape) || GamestateManager.IsKeyPressed(Buttons.Back))
            {
                Sound.StopInstruments();
                return GamestateManager.State.MainMenu;
            }
            if (BeatGame | LostGame)
            {
                UpdateGameOver();
                // Results can only be dismissed after they have been up for more than 5 seconds.
                if ((GamestateManager.IsNewKeyPress(Keys.D1) || GamestateManager.IsKeyPressed(Buttons.A)) && gameOverCount > 5f)
                    return GamestateManager.State.MainMenu;
            }

            if (!IsPause && !BeatGame && !LostGame)
            {
                UpdateScore();
                UpdateCheckPoints();

                // Start of a mix-up: each player is placed on the left edge of a distinct,
                // randomly drawn lane. Pool values are 0–4, so the lane becomes result + 1 while
                // the value indexes the X-position table directly.
                if (startMix && !mixingUpLanes)
                {
                    Sound.PlayBuild();
                    startMix = false;
                    timeSinceLastMixUp = 0;
                    mixingUpLanes = true;
                    List<int> remainingNumbers = new List<int>();
                    for (int i = 0; i < 5; i++) remainingNumbers.Add(i);
                    for (int i = 0; i < players.Count; i++)
                    {
                        int randomIndex = GamestateManager.random.Next(0, remainingNumbers.Count);
                        int result = remainingNumbers[randomIndex];

                        players.ElementAt(i).Value.position.X = players.ElementAt(i).Value.leftOfLaneXpositions[result];
                        players.ElementAt(i).Value.lane = result + 1;
                        players.ElementAt(i).Value.isLeftOfLane = true;
                        players.ElementAt(i).Value.ResetPosition();

                        remainingNumbers.RemoveAt(randomIndex);
                    }
                }

                // During a mix-up all players rotate one lane to the right with wrap-around (5
                // becomes 1), so they stay in distinct lanes. The gap between jumps grows from 100
                // ms toward 700 ms as the 3000 ms mix-up progresses; at 1500 ms it is 100 + 0.5 ×
                // 600 = 400 ms.
                if (mixingUpLanes)
                {
                    timeSpentMixingUpLanes += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;
                    // When the mix-up finishes, timeSpentMixingUpLanes is reset before the jump
                    // check, so a jump on that same frame sets the next interval back to 100 ms.
                    if (timeSpentMixingUpLanes >= timeItTakesToMixUpLanes)
                    {
                        timeSinceLastMixUp = 0f;
                        mixingUpLanes = false;
                        startMix = false;
                        timeSpentMixingUpLanes = 0;
                    }

                    timeSinceLastLaneJump += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (timeSinceLastLaneJump >= timeBetweenLaneJumpsWhenMixing)
                    {
                        timeSinceLastLaneJump = 0;
                        timeBetweenLaneJumpsWhenMixing = 100f + (timeSpentMixingUpLanes / timeItTakesToMixUpLanes) * 600;
                        for (int i = 0; i < players.Count; i++)
                        {
                            players.ElementAt(i).Value.lane++;
                            if (players.ElementAt(i).Value.lane > 5) players.ElementAt(i).Value.lane -= 5;
                            players.ElementAt(i).Value.ResetPosition();
                        }
                    }
                }

                timeSinceLastSpikes += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;
                // One spike tick is one beat: checkpoints are spawned for the current beat, each
                // lane's spikes are decided, and only then is beatCount advanced.
                if (timeSinceLastSpikes >= timeBetweenSpikes)
                {
                    CheckCheckPoints();
                    for (int i = 0; i < 5; i++)
                    {
                        int change = 0;
                        // Lane index 3 reads LevelDesign at the current beat, while the other
                        // lanes read 12 beats ahead.
                        if (i == 3)
                            change = LevelDesign.GetSpikeChanges(i, beatCount);
                        else change = LevelDesign.GetSpikeChanges(i, beatCount + 12);
                        // Change codes: 1 flips the spawn side, 2 turns the lane off, 3 turns it
                        // on; any other value leaves the lane unchanged.
                        if (change == 1)
                        {
                            spikesSpawnOnLeft[i] = !spikesSpawnOnLeft[i];
                        }
                        if (change == 2)
                        {
                            noSpikes[i] = true;
                        }
                        if (change == 3)
                        {
                            noSpikes[i] = false;
                        }
                        // If any of the last 30 beats, counting the current one, is a checkpoint,
                        // the lane is forced off. With a checkpoint at beat 200, beats 200–229
                        // spawn nothing, and the lane stays off afterwards until LevelDesign sends
                        // code 3.
                        for (int j = 0; j < 30; j++)
                        {
                            if (LevelDesign.GetCheckpoint(beatCount - j)) noSpikes[i] = true ;
                        }
                        if (!noSpikes[i])
                            enemies.Add(new Enemy(i + 1, spikesSpawnOnLeft[i], beatCount));
                    }
                    timeSinceLastSpikes = 0f;
                    beatCount++;
                }

                for (int j = 0; j < enemies.Count; j++)
                {
                    enemies[j].Update();
                    // A spike passing the bottom of the screen means it was survived, so the
                    // player currently in that lane may score before the spike is discarded.
                    if (enemies[j].boundingBox.Y > GamestateManager.screenHeight)
                    {
                        UpdatePlayerScore(enemies[j].Lane);
                        enemies.RemoveAt(j);
                    }
                }

                foreach (Player player in players.Values)
                {
                    player.Update();
                }

                if (GamestateManager.IsNewKeyPress(Keys.Escape))
                    return GamestateManager.State.MainMenu;

                UpdateMusic();
            }
            // Runs every frame; the flag tells each player whether play is stopped by a pause or
            // by the end of the run.
            foreach (Player player in players.Values)
            {
               player.UpdateTimeAlive(IsPause | LostGame | BeatGame);
            }
            CheckInput();
           
            return GamestateManager.State.MainGame;
        }

        /// <summary>
        /// Update the appropriate checkpoints
        /// </summary>
        private void CheckCheckPoints()
        {
            if (LevelDesign.GetEnd(beatCount))
                checkpoints.Add(new Checkpoint(true));
            if (LevelDesign.GetCheckpoint(beatCount))
                checkpoints.Add(new Checkpoint(false));
        }

        /// <summary>
        /// Checks if the player should score or not
        /// </summary>
        private void UpdateCheckPoints()
        {
            for (int i = 0; i < checkpoints.Count; i++)
            {
                checkpoints[i].Update();
                if (checkpoints[i].boundingBox.Y > GamestateManager.screenHeight)
                {
                    if (checkpoints[i].Final)
                    {
                        for (int j = 0; j < players.Count; j++)
                            players.ElementAt(j).Value.Score += (int)(Math.Round(players.ElementAt(j).Value.TimeAlive, 2) * 20);
                        UpdateScore();
                        BeatGame = true;
                    }
                    else
                    {
                        if (!mixingUpLanes)
                        {
                           startMix = true;
                            
                        }
                    }
                    checkpoints.Remove(checkpoints[i]);
                }
            }
        }

        /// <summary>
        /// Returns the player's position in the dictionary's enumeration order, not its key, or -1
        /// if no player is in that lane; callers pass the result to ElementAt or test it against
        /// -1.
        /// </summary>
        private int GetPlayerInLane(int Lane)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players.ElementAt(i).Value.lane == Lane)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Awards 50 points only when the lane's player is running or switching sides, so a dead or
        /// respawning player gets nothing for spikes passing through their lane.
        /// </summary>
        private void UpdatePlayerScore(int Lane)
        {
            int index = GetPlayerInLane(Lane);
            if (index == -1) return;
            if (players.ElementAt(index).Value.state == Player.State.running | players.ElementAt(index).Value.state == Player.State.switchingSides)
                players.ElementAt(index).Value.Score += 50;
        }

        /// <summary>
        /// Adds a new beat marker every time more than 450 ms accumulate. Each track is marked
        /// alive or silent by the lane its player currently stands in, so a mix-up moves
        /// instruments with the players.
        /// </summary>
        private void UpdateMusic()
        {
            timeSinceLastSample += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;
            if (timeSinceLastSample > timeBetweenSamples)
            {
                timeSinceLastSample = 0f;
                music.NewMarker(0f);
            }
            for (int i = 0; i < players.Count; i++)
            {
                Player player = players.ElementAt(i).Value;
                bool isAlive = player.state == Player.State.running | player.state == Player.State.switchingSides;
                music.SetTrackAlive(player.lane, isAlive);
            }
            music.Update();
        }

        /// <summary>
        /// Draw order: lane tints, then background1 at half opacity, button hints, enemies, the two
        /// foreground layers, players, checkpoints, the pause overlay, result screens, HUD, and
        /// finally the fade-in over everything.
        /// </summary>
        public override void Draw()
        {
            for (int i = 0; i < 5; i++)
            {
                // Empty lanes get no tint. An occupied lane takes its player's colour and is drawn
                // at half strength while that player is dead.
                if (GetPlayerInLane(i + 1) == -1) continue;
                Color colour = Color.White;
                foreach (Player player in players.Values){
                    if (player.lane - 1 == i) colour = player.colour;
                }
                foreach (Player player in players.Values){
                    if (player.lane - 1 == i)
                    {
                        if (player.state == Player.State.dead)
                           GamestateManager.spriteBatch.Draw(GamestateManager.white, new Rectangle(GamestateManager.screenWidth / 5 * i, 0, GamestateManager.screenWidth / 5, GamestateManager.screenHeight), colour * 0.5f);
                        else GamestateManager.spriteBatch.Draw(GamestateManager.white, new Rectangle(GamestateManager.screenWidth / 5 * i, 0, GamestateManager.screenWidth / 5, GamestateManager.screenHeight), colour * 1.0f);
                    }
                }
            }

            GamestateManager.spriteBatch.Draw(background1, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White * 0.5f);

            DrawButtons();

            foreach (Enemy enemy in enemies)
            {
                enemy.Draw();
            }

            GamestateManager.spriteBatch.Draw(background2, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White);
            GamestateManager.spriteBatch.Draw(background3, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White);

            foreach (Player player in players.Values)
            {
                player.Draw();
            }

            DrawCheckpoints();
            if (IsPause)
            {
                GamestateManager.spriteBatch.Draw(GamestateManager.white, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.Black * 0.5f);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Pause!", new Vector2(GamestateManager.screenWidth / 2 - 36, GamestateManager.screenHeight / 2), Color.White * 1.0f);
            }

            DrawDied();
            DrawWin();

            // Progress counts from beat 40 over 1050 beats and is clamped to 0–100; beatCount 565
            // gives (525 / 1050) × 100 = 50%.
            double PercentComplete = ((beatCount - 40) / 1050f) * 100;
            PercentComplete = Math.Round(PercentComplete);
            if (PercentComplete < 0) PercentComplete = 0;
            if (PercentComplete > 100) PercentComplete = 100;
            
            if (!BeatGame && !LostGame)
            {
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Total Score: " + TotalScore, new Vector2(30, 30), Color.White * 1.0f);
                // The leading spaces push the percentage to the right of the score while both use
                // the same draw position.
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "                                  Percent Complete: " + PercentComplete + "%", new Vector2(30, 30), Color.White * 1.0f);
            }
            DrawFadeIn();
        }

        /// <summary>
        /// totalTime advances here in Draw rather than in Update, and not while paused. The black
        /// overlay fades from full at 0 s to clear at 2 s.
        /// </summary>
        private void DrawFadeIn()
        {
            if (!IsPause)
            {
                totalTime += (float)GamestateManager.gameTime.ElapsedGameTime.TotalSeconds;
            }

            float fadeAmount = 1f - (totalTime / 2);

            GamestateManager.spriteBatch.Draw(GamestateManager.white, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.Black * fadeAmount);



            lastCountDown = countDown;
            // The countdown is round(6.333 − totalTime) and is only drawn for values 3, 2 and 1.
            // At totalTime 3.0 it shows 3, while at 2.8 it rounds to 4 and stays hidden.
            countDown = Math.Round(6.333f - totalTime);
            // The offsets leave the text at (444, 490).
            Vector2 position = new Vector2(454, 245);
            position.Y += 145;
            position.X -= 10;
            position.Y += 50;
            position.Y += 50;
            if (countDown > 3) return;
            if (countDown > 0)
            {
                if (countDown != lastCountDown) Sound.playEffect(0, 0.2f);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "     " + countDown, position, Color.White);
            }
        }

        private void DrawCheckpoints()
        {
            foreach (Checkpoint checkpoint in checkpoints)
            {
                checkpoint.Draw();
            }
        }

        /// <summary>
        /// Lose screen: the overlay and text fade in over 5 seconds, and the game-over sound plays
        /// once after 2 seconds.
        /// </summary>
        private void DrawDied()
        {
            if (!LostGame) return;
            float CoolRatio = gameOverCount / 5f;
            if (gameOverCount > 2f){
                if (!playedCheer)
                {
                    Sound.PlayGameOver();
                    playedCheer = true;
                }
            }
            if (CoolRatio > 1f) CoolRatio = 1f;
            GamestateManager.spriteBatch.Draw(DiedScreen, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White * CoolRatio);
            Vector2 position;
            for (int i = 0; i < players.Count; i++)
            {
                // Columns follow each player's starting lane, 190 pixels apart, so starting lane 3
                // puts the text at x = 447.
                int Lane = players.ElementAt(i).Value.InitialLane;
                position = new Vector2(67 + 190 * (Lane - 1), 245);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, GetCharacterName(Lane), position, Color.White * CoolRatio);
                position.Y += 141;
                position.X -= 5;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Score: " + players.ElementAt(i).Value.Score, position, Color.White * CoolRatio);
                position.Y += 50;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Time: " + Math.Round(players.ElementAt(i).Value.TimeAlive, 2), position, Color.White * CoolRatio);

            }
            // Redraws the same text in black at a tenth of the fade opacity over the white pass.
            for (int i = 0; i < players.Count; i++)
            {
                int Lane = players.ElementAt(i).Value.InitialLane;
                position = new Vector2(67 + 190 * (Lane - 1), 245);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, GetCharacterName(Lane), position, Color.Black * CoolRatio * 0.1f);
                position.Y += 141;
                position.X -= 5;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Score: " + players.ElementAt(i).Value.Score, position, Color.Black * CoolRatio * 0.1f);
                position.Y += 50;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Time: " + Math.Round(players.ElementAt(i).Value.TimeAlive, 2), position, Color.Black * CoolRatio * 0.1f);

            }

            position = new Vector2(261, 245);
            position.Y += 145;
            position.X -= 10;
            position.Y += 50;
            position.Y += 50;
            // Same progress formula as the HUD but without clamping, so it can read below 0 or
            // above 100.
            double PercentComplete = ((beatCount - 40) / 1050f) * 100;
            PercentComplete = Math.Round(PercentComplete);
            GamestateManager.spriteBatch.DrawString(GamestateManager.font, "\n\n\nPercent \nComplete: \n" + PercentComplete + "%", position, Color.White * CoolRatio);
            position.X += 193;
            GamestateManager.spriteBatch.DrawString(GamestateManager.font, "\n\n\nTotal\nScore:\n" + TotalScore, position, Color.White * CoolRatio);
        }

        /// <summary>
        /// Maps starting lanes 1–5 to character names; any other value gives an empty string.
        /// </summary>
        private string GetCharacterName(int i)
        {
            switch (i)
            {
                case 1: return "Beep";
                case 2: return "Bosh";
                case 3: return "Bang";
                case 4: return "Brrp";
                case 5: return "Bing";
                default: return "";
            }
        }
        /// <summary>
        /// Win screen, laid out like the lose screen but with the results texture and a cheer in
        /// place of the game-over sound.
        /// </summary>
        private void DrawWin()
        {
            if (!BeatGame) return;
            float CoolRatio = gameOverCount / 5f;
            if (gameOverCount > 2f)
            {
                if (!playedCheer)
                {
                    Sound.PlayCheer();
                    playedCheer = true;
                }
            }
            if (CoolRatio > 1f) CoolRatio = 1f;
            GamestateManager.spriteBatch.Draw(Results, new Rectangle(0, 0, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White * CoolRatio);
            Vector2 position;
            for (int i = 0; i < players.Count; i++)
            {
                int Lane = players.ElementAt(i).Value.InitialLane;
                position = new Vector2(67 + 190 * (Lane - 1), 245);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, GetCharacterName(Lane), position, Color.White * CoolRatio);
                position.Y += 141;
                position.X -= 5;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Score:" + players.ElementAt(i).Value.Score, position, Color.White * CoolRatio);
                position.Y += 50;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Time:" + Math.Round(players.ElementAt(i).Value.TimeAlive, 2) + "s", position, Color.White * CoolRatio);

            }
            for (int i = 0; i < players.Count; i++)
            {
                int Lane = players.ElementAt(i).Value.InitialLane;
                position = new Vector2(67 + 190 * (Lane - 1), 245);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, GetCharacterName(Lane), position, Color.Black * CoolRatio * 0.1f);
                position.Y += 141;
                position.X -= 5;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Score:" + players.ElementAt(i).Value.Score, position, Color.Black * CoolRatio*0.1f);
                position.Y += 50;
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "Time:" + Math.Round(players.ElementAt(i).Value.TimeAlive, 2) + "s", position, Color.Black*CoolRatio*0.1f);

            }

            position = new Vector2(454, 245);
            position.Y += 145;
            position.X -= 10;
            position.Y += 50;
            position.Y += 50;
            GamestateManager.spriteBatch.DrawString(GamestateManager.font, "    WAY\n    TO\n    GO!\n\nTotal\nScore:\n" + TotalScore, position, Color.White * CoolRatio);
        }
        /// <summary>
        /// The control hints fade out over the first 7 seconds of the first enumerated player's
        /// TimeAlive and then stay hidden; at least one player must exist.
        /// </summary>
        private void DrawButtons()
        {
            float fadeAmount2 = 1f - (players.ElementAt(0).Value.TimeAlive / 7f);
            if (fadeAmount2 < 0) fadeAmount2 = 0;
            GamestateManager.spriteBatch.Draw(buttons, new Rectangle(0, -30, GamestateManager.screenWidth, GamestateManager.screenHeight), Color.White * 0.75f * fadeAmount2);
        }

        /// <summary>
        /// Labels each player's current lane column with its character name, then labels one column
        /// per player with an instrument.
        /// </summary>
        private void DrawInfo()
        {
            Vector2 position = new Vector2(0, 0);
            for (int i = 0; i < players.Count; i++)
            {
                int Lane = players.ElementAt(i).Value.lane;
                position = new Vector2(60 + 190 * (Lane - 1), 10);

                GamestateManager.spriteBatch.DrawString(GamestateManager.font, GetCharacterName(players.ElementAt(i).Value.InitialLane), position, Color.White);
                position.Y += 141;
                position.X -= 5;
            }
            for (int i = 0; i < players.Count; i++)
            {
                position = new Vector2(60 + 190 * (i), 32);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "On " + GetInstrument(i), position, Color.White);
                GamestateManager.spriteBatch.DrawString(GamestateManager.font, "On " + GetInstrument(i), position, Color.Black * 0.5f);
            }

        }

        /// <summary>
        /// Maps a 0-based column index to its instrument label; any other value gives an empty
        /// string.
        /// </summary>
        private string GetInstrument(int lane)
        {
            switch (lane)
            {
                case 0: return "Left Chip";
                case 1: return "Bass";
                case 2: return "Drums";
                case 3: return "Lead";
                case 4: return "Right Chip";
                default: return "";
            }
        }
    }
}
