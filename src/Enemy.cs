/*
 * Defines falling obstacles and the static texture store they draw from. Each Enemy is placed at
 * the left or right edge of one of five lanes, just above the screen. It moves down 2 pixels per
 * Update call and draws a texture picked at random from Assets.obstacles, so Assets.Load must have
 * run before any Enemy is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace RhythmGame
{
    class Enemy
    {
        /// <summary>
        /// Left edges of lanes 1 to 5 start at 57 and are 190.4 pixels apart; the matching right
        /// edges sit 146 pixels further on.
        /// </summary>
        public float[] leftOfLaneXpositions = new float[5];
        public float[] rightOfLaneXpositions = new float[5];

        /// <summary>
        /// The box is 45 by 17. The constructor sets its position, and Player collision tests read
        /// it each frame.
        /// </summary>
        public Rectangle boundingBox = new Rectangle(0, 0, 45, 17);
        public float width = 15 + (float)GamestateManager.random.NextDouble() * 30;
        private bool leftOfLane;
        /// <summary>
        /// Picked once per Enemy during field initialisation; the upper bound of Next is exclusive,
        /// so any loaded texture can be chosen.
        /// </summary>
        private Texture2D texture = Assets.obstacles[GamestateManager.random.Next(0, Assets.obstacles.Length)];

        public int Lane = 0;
        public int Beat = 0;
        /// <summary>
        /// lane is one-based and must be 1 to 5, or the array lookups below throw.
        /// </summary>
        public Enemy(int lane, bool leftOfLane, int _Beat)
        {
            
            Beat = _Beat;
            Lane = lane;
            for (int i = 0; i < 5; i++)
            {
                leftOfLaneXpositions[i] = 57 + 190.4f * i;
                rightOfLaneXpositions[i] = 57 + 190.4f * i + 146;
            }

            this.leftOfLane = leftOfLane;


            if (!leftOfLane)
            {
                // Shifts the box left by its width so its right edge lines up with the lane's
                // right side; for lane 1 that is 203 - 45 = 158.
                boundingBox.X = (int)rightOfLaneXpositions[lane - 1] - 45;
                // Starting at -68 keeps the box above the screen until Update has moved it down 26
                // times, 2 pixels each, to -16, where its 17-pixel height first reaches row 0.
                boundingBox.Y = -68;
            }
            else
            {
                boundingBox.X = (int)leftOfLaneXpositions[lane - 1];
                boundingBox.Y = -68;
            }
        }

        public void Update()
        {
            boundingBox.Y += 2;
        }

        public void Draw()
        {
            // Obstacles on the left side of a lane are mirrored.
            GamestateManager.spriteBatch.Draw(texture, boundingBox, null, Color.White, 0f, Vector2.Zero, leftOfLane ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);

        }

    }

    public static class Assets
    {
        public static Texture2D Checkpoint;
        public static Texture2D MainMenu;
        public static Texture2D[] obstacles = new Texture2D[19];

        public static void Load()
        {
            MainMenu = GamestateManager.content.Load<Texture2D>("Menus/title3");
            Checkpoint = GamestateManager.content.Load<Texture2D>("finish");
            for (int i = 1; i < 20; i++)
            {
                // Content names Beats/1 to Beats/19 fill slots 0 to 18, matching the array length
                // of 19.
                obstacles[i - 1] = GamestateManager.content.Load<Texture2D>("Beats/" + (i));
            }
        }

        public static void OldLoad()
        {
            obstacles[0]= GamestateManager.content.Load<Texture2D>("obstacle01 (1)");
            obstacles[1] = GamestateManager.content.Load<Texture2D>("obstacle01 (2)");
            obstacles[2] = GamestateManager.content.Load<Texture2D>("obstacle01 (3)");
            obstacles[3] = GamestateManager.content.Load<Texture2D>("obstacle02 (1)");
            obstacles[4] = GamestateManager.content.Load<Texture2D>("obstacle02 (2)");
            obstacles[5] = GamestateManager.content.Load<Texture2D>("obstacle02 (3)");
            obstacles[6] = GamestateManager.content.Load<Texture2D>("obstacle03 (1)");
            obstacles[7] = GamestateManager.content.Load<Texture2D>("obstacle03 (2)");
            obstacles[8] = GamestateManager.content.Load<Texture2D>("obstacle03 (3)");

        }
    }
}
