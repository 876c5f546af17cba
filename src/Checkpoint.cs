/*
 * A screen-wide bar 10 pixels tall that starts at the top, moves down 2 pixels per Update and is
 * drawn stretched over its box with the shared sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RhythmGame
{
    class Checkpoint
    {
        public bool Final;

        Texture2D texture = Assets.Checkpoint;
        public Rectangle boundingBox = new Rectangle(0, 0, GamestateManager.screenWidth, 10);
        public Checkpoint(bool _Final)
        {
            Final = _Final;
        }
        public void Update()
        {
            boundingBox.Y += 2;
        }
        public void Draw()
        {
            GamestateManager.spriteBatch.Draw(texture, boundingBox, Color.White);
        }
    }
}
