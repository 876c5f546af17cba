/*
 * Beat markers are vertical positions that move down 2 pixels per Update. When one reaches the
 * player's center line, it is removed, the next note of a four-step instrument cycle is played
 * through Sound, and TriBeatCount is incremented. Init must run before Update or NewMarker, since
 * it creates the list and fixes the center line. DrawBeats draws each marker as a faint green
 * stripe and the center line in red.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace RhythmGame
{
    class Music
    {
        public List<float> BeatMarkers;

        int addCount = 0;

        float playerCenter;
        public void Init(int playerStart, float playerHeight)
        {
            // Example: a player starting at 400 with height 50 gives a center line at 425.
            playerCenter = playerStart + playerHeight / 2f;

            BeatMarkers = new List<float>();
        }
        public void Update()
        {
            UpdateBeatMarkers();
        }
        public void SetTrackAlive(int i, bool alive)
        {
            if (alive) Sound.NormalVolume(i);
            else Sound.QuietVolume(i);
        }
        void UpdateBeatMarkers()
        {
            if (BeatMarkers.Count <= 0) return;

            for (int i = 0; i < BeatMarkers.Count; i++)
                BeatMarkers[i] += 2;

            // At most one marker fires per Update. Returning right after RemoveAt ends the loop
            // before the later indices shift.
            for (int i = 0; i < BeatMarkers.Count; i++)
            {
                if (BeatMarkers[i] >= playerCenter)
                {
                    PlayMusic();
                    BeatMarkers.RemoveAt(i);
                    TriBeatCount++;
                    return;
                }
            }
        }
        public int TriBeatCount;
        /// <summary>
        /// TriBeatCount and addCount are kept, so the note sequence carries on after a reset.
        /// </summary>
        public void Reset()
        {
            BeatMarkers = new List<float>();
        }

        public void NewMarker(float start)
        {
            BeatMarkers.Add(start);
            addCount++;
        }

        public void PlayMusic()
        {
            if (TriBeatCount < 0) return;
            // Example: TriBeatCount 9 gives x = 3 and 9 % 4 = 1, so PlayMelody(4) plays the queued
            // brrp sample and queues sample number 4.
            int x = TriBeatCount / 4 + 1;

            switch (TriBeatCount % 4)
            {
                case 0:
                    Sound.PlayBang(x + 1);
                    break;
                case 1:
                    Sound.PlayMelody(x + 1);
                    break;
                case 2:
                    Sound.PlayBass(x + 1);
                    Sound.PlayBeep(x + 1);
                    break;
                case 3:
                    Sound.PlayBing(x + 1);
                    break;
            }
        }

        public void DrawBeats(SpriteBatch sb)
        {
            Rectangle r;

            for (int i = 0; i < BeatMarkers.Count; i++)
            {
                r = new Rectangle(0, (int)BeatMarkers[i] - 2, GamestateManager.screenWidth, 5);
                sb.Draw(GamestateManager.white, r, Color.ForestGreen * 0.333f);
            }

            r = new Rectangle(0, (int)playerCenter - 2, GamestateManager.screenWidth, 5);
            sb.Draw(GamestateManager.white, r, Color.Red);
        }
    }
}
