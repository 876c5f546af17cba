/*
 * Steps through an array of textures at a fixed 100 milliseconds per frame, using the elapsed game
 * time, and exposes the current frame through texture. A looping animation wraps around; a
 * non-looping one sets finished and stops changing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RhythmGame
{
    public class Animation
    {
        private Texture2D[] textures;
        private int textureToDraw = 0;
        public float lengthOfAnimation;
        public float timeSinceStartOfAnimation = 0;
        bool loop;
        public bool finished = false;
        public Texture2D texture;
        public Animation(Texture2D[] textures, bool loop)
        {
            this.textures = textures;
            this.loop = loop;
            texture = textures[0];
            // Update compares against textures.Length * 100 directly, so this field only reports
            // the length; three frames give 300 ms.
            lengthOfAnimation = textures.Length*100;
        }
        public void Update()
        {
            if (finished) return;
            //update time
            timeSinceStartOfAnimation += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;
            #region Wrapping and stuff
            // With 3 frames at 310 ms, looping drops back to 10 ms and picks frame 0; without
            // looping, finished is set and texture keeps the last frame chosen.
            if (timeSinceStartOfAnimation >= textures.Length * 100)
            {
                if (loop)
                    timeSinceStartOfAnimation -= textures.Length * 100;
                else
                    finished = true;
            }
            for (int i = 0; i < textures.Length; i++)
            {
                if (timeSinceStartOfAnimation / 100f >= i && timeSinceStartOfAnimation / 100f < i + 1)
                {
                    textureToDraw = i;
                }

            }
            #endregion

            texture = textures[textureToDraw];
        }
        public void Reset()
        {
            timeSinceStartOfAnimation = 0;
            finished = false;
        }
    }
}
