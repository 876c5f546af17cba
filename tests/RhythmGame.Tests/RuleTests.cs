/*
 * Checks the smaller rules under the jobs: chart lookups in LevelDesign, each lane's first
 * obstacle beat, checkpoint clearing, collision and respawn timing, when the game is lost, lane
 * mixing, rewinding, and which instruments each music slice starts. Each test starts its own game
 * from the shared fixture and drives it with Frame and Press and the JobTests helpers LaneButtons,
 * Players and AddEnemyOn.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using RhythmGame;
using RhythmGame.Gamestates;
using Xunit;
using static RhythmGame.Tests.GameFixture;
using static RhythmGame.Tests.JobTests;

namespace RhythmGame.Tests
{
    // The rules the jobs rest on.
    [Collection("Game")]
    public class RuleTests
    {
        readonly GameFixture fixture;

        public RuleTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void Charts_SwitchSideAtEachChartBeat_OffTwoBeatsBefore_OnTwoAfter_OffAtTheEnd()
        {
            // Init loads the charts before any lookup.
            LevelDesign.Init();
            // As the test name reads, 1 switches side, 2 turns off, 3 turns on and 0 leaves things
            // alone: beat 60 is a chart beat in lane 1, so 58 turns off and 62 back on, and 1067,
            // two past the end at 1065, turns off.
            Assert.Equal(2, LevelDesign.GetSpikeChanges(1, 58));
            Assert.Equal(1, LevelDesign.GetSpikeChanges(1, 60));
            Assert.Equal(3, LevelDesign.GetSpikeChanges(1, 62));
            Assert.Equal(0, LevelDesign.GetSpikeChanges(1, 61));
            Assert.Equal(3, LevelDesign.GetSpikeChanges(1, 37));
            Assert.Equal(2, LevelDesign.GetSpikeChanges(1, 1067));
            // Over beats 0 to 1099, checkpoints fall only at 250, 500 and 750, and the end only at
            // 1065.
            Assert.Equal(new[] { 250, 500, 750 }, Enumerable.Range(0, 1100).Where(LevelDesign.GetCheckpoint));
            Assert.Equal(new[] { 1065 }, Enumerable.Range(0, 1100).Where(LevelDesign.GetEnd));
        }

        [Fact]
        public void Charts_EachLaneStartsAtItsInstrumentsFirstOnBeat_TheLeadTwelveBeatsAhead()
        {
            MainGame game = fixture.NewGame(5);
            // 112 frames of 150 ms cover beats 0 to 111, and lane 4 starts last, at 111, so every
            // lane has its first obstacle.
            for (int beat = 0; beat <= 111; beat++)
                Frame(game, 150);
            Dictionary<int, int> firstBeat = MainGame.enemies.GroupBy(e => e.Lane).ToDictionary(g => g.Key, g => g.Min(e => e.Beat));
            Assert.Equal(new Dictionary<int, int> { { 1, 78 }, { 2, 25 }, { 3, 7 }, { 4, 111 }, { 5, 67 } }, firstBeat);
        }

        [Fact]
        public void Checkpoint_ClearsEveryLane()
        {
            MainGame game = fixture.NewGame(2);
            // noSpikes holds one flag per lane; clearing all five first shows the checkpoint
            // setting every one.
            bool[] noSpikes = Get<bool[]>(game, "noSpikes");
            for (int i = 0; i < 5; i++) noSpikes[i] = false;
            Set(game, "beatCount", 250);
            Frame(game, 150);
            Assert.Empty(MainGame.enemies);
            Assert.All(noSpikes, Assert.True);
        }

        [Fact]
        public void Collision_SparesASwitchingPlayer_DeadPlayerWaitsTheFullFiveSeconds()
        {
            MainGame game = fixture.NewGame(2);
            Player player = Players(game).Values.First();
            // The obstacle arrives while the player is switching, and the player survives.
            Press(game, button: LaneButtons[player.lane - 1]);
            AddEnemyOn(player);
            Frame(game);
            Assert.Equal(Player.State.switchingSides, player.state);

            MainGame.enemies.Clear();
            player.state = Player.State.dead;
            // 4900 + 50 = 4950 ms is still dead; the next 50 ms reach 5000 and the player is
            // ready.
            Frame(game, 4900);
            Frame(game, 50);
            Assert.Equal(Player.State.dead, player.state);
            Frame(game, 50);
            Assert.Equal(Player.State.readyToRespawn, player.state);
        }

        [Fact]
        public void GameOver_WhenDeathsReachThePlayers_EvenOneAtATime()
        {
            MainGame game = fixture.NewGame(3);
            // With three players, two deaths keep the game going and three lose it.
            MainGame.TotalDeaths = 2;
            Frame(game);
            Assert.False(Get<bool>(game, "LostGame"));
            MainGame.TotalDeaths = 3;
            Frame(game);
            Assert.True(Get<bool>(game, "LostGame"));
            // Once lost, P no longer pauses.
            Assert.Equal(GamestateManager.State.MainGame, Press(game, Keys.P));
            Assert.False(Get<bool>(game, "IsPause"));
        }

        [Fact]
        public void MixUp_MovesEveryPlayerOneLaneOnWrappingFiveToOne()
        {
            MainGame game = fixture.NewGame(5);
            // Forcing startMix starts a mix on the next frame; 110 ms later each player has moved
            // one lane, lane % 5 + 1 taking 3 to 4 and 5 to 1.
            Set(game, "startMix", true);
            Frame(game);
            List<int> lanes = Players(game).Values.Select(p => p.lane).ToList();
            Frame(game, 110);
            Assert.Equal(lanes.Select(lane => lane % 5 + 1), Players(game).Values.Select(p => p.lane));
        }

        [Fact]
        public void Rewind_OnlyWhilePausedAndPastBeat46()
        {
            MainGame game = fixture.NewGame(2);
            Frame(game);
            Set(game, "beatCount", 100);
            // R without pausing leaves the beat count alone.
            Press(game, Keys.R);
            Assert.Equal(100, Get<int>(game, "beatCount"));

            Press(game, Keys.P);
            Set(game, "beatCount", 46);
            // Paused at beat 46, R still does nothing: the beat must be past 46.
            Press(game, Keys.R);
            Assert.Equal(46, Get<int>(game, "beatCount"));
        }

        [Fact]
        public void Music_SlicesGoBangBrrpBassAndBeepBing_NoneBeforeTheStart()
        {
            Music music = Get<Music>(fixture.NewGame(2), "music");
            string[][] slices =
            {
                new[] { "bangI" }, new[] { "brrpI" }, new[] { "bassI", "beepI" }, new[] { "bingI" }, new string[0]
            };
            // TriBeatCount 4 to 7 each start one slice, and -1, before the start, starts none.
            int[] triBeats = { 4, 5, 6, 7, -1 };
            string[] all = { "bangI", "brrpI", "bassI", "beepI", "bingI" };
            for (int i = 0; i < slices.Length; i++)
            {
                // Stopping instruments before each slice keeps one slice's sounds from counting
                // for the next.
                Sound.StopInstruments();
                music.TriBeatCount = triBeats[i];
                music.PlayMusic();
                foreach (string instrument in all)
                    Assert.Equal(slices[i].Contains(instrument), IsPlaying(instrument));
            }
        }
    }
}
