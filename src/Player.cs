/*
 * Models one player's runner, which sits at the bottom of one of five lanes and hops between the
 * lane's left and right edges on a gamepad press. It dies on touching any enemy in
 * MainGame.enemies and can come back after a wait. The ID, from 1 to 5, picks the colour, sprite
 * set, control button and starting lane. Update drives a state machine of running, switching
 * sides, dead and ready to respawn, with each state showing its own Animation, and Draw renders
 * the current frame at position. Update reads GamestateManager.gameTime and input, so the manager
 * must refresh both before each call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace RhythmGame
{
    class Player
    {
        public int ID;
        public int lane;
        public Color colour;
        public int Score = 0;
        /// <summary>
        /// Seconds spent running, accumulated by UpdateTimeAlive.
        /// </summary>
        public float TimeAlive = 0;
        public int InitialLane = 0;
        public Vector2 position;
        /// <summary>
        /// A 20 by 20 box centred on position, used for enemy collision.
        /// </summary>
        public Rectangle boundingRectangle;
       
        /// <summary>
        /// Holds one Animation per State; Update and Draw index it by the current state, so every
        /// State value needs an entry.
        /// </summary>
        private Dictionary<State, Animation> animations = new Dictionary<State, Animation>();
        public State state = State.running;
        public enum State
        {
            running,
            switchingSides,
            dead,
            readyToRespawn
        }
    
        /// <summary>
        /// Left x of lanes 1 to 5 starts at 80, with lanes 190.2 apart. Right positions are 100
        /// further on, which equals the distance covered during one side switch.
        /// </summary>
        public float[] leftOfLaneXpositions = new float[5];
        public float[] rightOfLaneXpositions = new float[5];
        public bool isLeftOfLane = true;
        public Buttons controlKey;
        
        /// <summary>
        /// Indexed by ID - 1. Update itself goes through GamestateManager.Jump, which maps lanes 1
        /// to 5 to the same buttons in the same order.
        /// </summary>
        public Buttons[] controlKeys = new Buttons[5]; // col 1 to 5

        private float switchingSidesTimer = 0;
        /// <summary>
        /// Length of one side switch; position moves 100 pixels over this time, which is 1 pixel
        /// per millisecond.
        /// </summary>
        private float timeToSwitchSides = 100; // milliseconds

        private float timeDead = 0;
        /// <summary>
        /// How long a dead player must wait before a button press can respawn it.
        /// </summary>
        private float timeBeforeRespawnAllowed = 5000; // milliseconds


        public Player(int ID)
        {
            controlKeys[0] = Buttons.LeftTrigger; 
            controlKeys[1] = Buttons.LeftShoulder;    
            controlKeys[2] = Buttons.A;
            controlKeys[3] = Buttons.RightShoulder;    
            controlKeys[4] = Buttons.RightTrigger;

            for (int i = 0; i < 5; i ++)
            {
                leftOfLaneXpositions[i] = 80 + 190.2f * i;
                rightOfLaneXpositions[i] = 80 + 190.2f * i + 100;
            }
            this.ID = ID;
            Texture2D[] runningTextures = new Texture2D[4];
            Texture2D[] switchSidesTextures = new Texture2D[1];
            Texture2D[] deadTextures = new Texture2D[1];
           

            // ID must be 1 to 5, or this lookup throws.
            controlKey = controlKeys[ID - 1];

            // Each case loads four running frames, one jump frame and one fallen frame for that
            // colour.
            switch (ID)
            {
                
                case 2:
                    colour = Color.Blue;
                    
                    runningTextures[0] = GamestateManager.content.Load<Texture2D>("character_Blue01");
                    runningTextures[1] = GamestateManager.content.Load<Texture2D>("character_Blue02");
                    runningTextures[2] = GamestateManager.content.Load<Texture2D>("character_Blue03");
                    runningTextures[3] = GamestateManager.content.Load<Texture2D>("character_Blue04");
                    switchSidesTextures[0] = GamestateManager.content.Load<Texture2D>("character_Bluejump");
                    deadTextures[0] = GamestateManager.content.Load<Texture2D>("character_BlueFallen");
                    break;
                case 3:
                     
                    colour = Color.Red;
                    
                    runningTextures[0] = GamestateManager.content.Load<Texture2D>("character_Red01");
                    runningTextures[1] = GamestateManager.content.Load<Texture2D>("character_Red02");
                    runningTextures[2] = GamestateManager.content.Load<Texture2D>("character_Red03");
                    runningTextures[3] = GamestateManager.content.Load<Texture2D>("character_Red04");
                    switchSidesTextures[0] = GamestateManager.content.Load<Texture2D>("character_Redjump");
                    deadTextures[0] = GamestateManager.content.Load<Texture2D>("character_RedFallen");
                    break;
                case 5:
                    colour = Color.LimeGreen;
                    
                    runningTextures[0] = GamestateManager.content.Load<Texture2D>("character_Green01");
                    runningTextures[1] = GamestateManager.content.Load<Texture2D>("character_Green02");
                    runningTextures[2] = GamestateManager.content.Load<Texture2D>("character_Green03");
                    runningTextures[3] = GamestateManager.content.Load<Texture2D>("character_Green04");
                    switchSidesTextures[0] = GamestateManager.content.Load<Texture2D>("character_Greenjump");
                    deadTextures[0] = GamestateManager.content.Load<Texture2D>("character_GreenFallen");
                    break;
                case 4:
                    colour = Color.Yellow;
                   
                    runningTextures[0] = GamestateManager.content.Load<Texture2D>("character_Yellow01");
                    runningTextures[1] = GamestateManager.content.Load<Texture2D>("character_Yellow02");
                    runningTextures[2] = GamestateManager.content.Load<Texture2D>("character_Yellow03");
                    runningTextures[3] = GamestateManager.content.Load<Texture2D>("character_Yellow04");
                    switchSidesTextures[0] = GamestateManager.content.Load<Texture2D>("character_Yellowjump");
                    deadTextures[0] = GamestateManager.content.Load<Texture2D>("character_YellowFallen");
                    break;
                case 1:
               
                    colour = Color.Fuchsia;
                    
                    runningTextures[0] = GamestateManager.content.Load<Texture2D>("character_Pink01");
                    runningTextures[1] = GamestateManager.content.Load<Texture2D>("character_Pink02");
                    runningTextures[2] = GamestateManager.content.Load<Texture2D>("character_Pink03");
                    runningTextures[3] = GamestateManager.content.Load<Texture2D>("character_Pink04");
                    switchSidesTextures[0] = GamestateManager.content.Load<Texture2D>("character_Pinkjump");
                    deadTextures[0] = GamestateManager.content.Load<Texture2D>("character_PinkFallen");
                    break;
            }

            
            // Each player starts in the lane that matches its ID, so the ID also serves as a lane
            // number.
            lane = ID;



            InitialLane = lane;

            animations.Add(State.running, new Animation(runningTextures, true));
            animations.Add(State.switchingSides, new Animation(switchSidesTextures, true));
            animations.Add(State.dead, new Animation(deadTextures, false));
            animations.Add(State.readyToRespawn, new Animation(runningTextures, true)); // nb: we never call .update so it's a frozen pictures - that's what we want.
            isLeftOfLane = true;
            // isLeftOfLane was just set and switchingSidesTimer is 0, so this places the player
            // exactly on the left edge.
            ResetPosition();
        }

        public void ResetPosition()
        {
            // Y is screenHeight - 100, which is 668 at the default height of 768.
            position = new Vector2(leftOfLaneXpositions[lane - 1], GamestateManager.screenHeight - 100);
            // The rectangle is built from the left-edge position, before the side adjustment
            // below; Update recentres it on the final position.
            boundingRectangle = new Rectangle((int)position.X - 10, (int)position.Y - 10, 20, 20);

            // Mid-switch progress is kept: with the timer at 50 of 100 ms, the left side gives
            // left x + 50 and the right side gives right x - 50.
            if (isLeftOfLane)
                position = new Vector2(leftOfLaneXpositions[lane - 1] + 100 * switchingSidesTimer / timeToSwitchSides, position.Y);
            else
                position = new Vector2(rightOfLaneXpositions[lane - 1] - 100 * switchingSidesTimer / timeToSwitchSides, position.Y);

        }

        public void UpdateTimeAlive(bool GamePause)
        {
            // Time only accrues while the player is running and the game is not paused.
            if (state != State.dead && state != State.readyToRespawn && !GamePause && state != State.switchingSides)
            {
                TimeAlive += (float)GamestateManager.gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        public void Update()
        {
            // Recentred from the position set in the previous Update, so the collision test works
            // on where the player stood at the start of this frame.
            boundingRectangle.X = (int)position.X - 10;
            boundingRectangle.Y = (int)position.Y - 10;

            if (state != State.readyToRespawn)
                animations[state].Update();

            

            switch (state)
            {
                case State.running:

                    // Jump fires only on the frame the lane's button goes down, because the button
                    // check compares against the previous gamepad state. Holding the button
                    // therefore does not repeat switches.
                    if (GamestateManager.Jump(lane))
                    {
                        //a check to jump over obstacle
                        state = State.switchingSides;
                    }


                    // A player who starts switching this frame skips the collision test, and the
                    // switching state never runs one, so a player cannot die mid-switch.
                    if (state != State.switchingSides)
                    {
                        foreach (Enemy e in Gamestates.MainGame.enemies)
                        {
                            // The loop does not stop at the first hit, so each overlapping enemy
                            // adds one to TotalDeaths and plays the death sound in the same frame.
                            if (e.boundingBox.Intersects(boundingRectangle))
                            {
                                Gamestates.MainGame.TotalDeaths++;
                                Sound.PlayDeath();
                                state = State.dead;
                            }
                        }
                    }
                    break;
                case State.switchingSides:
                    // The milliseconds elapsed since the last frame drive the switch forward.
                    switchingSidesTimer += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;

                    // Reaching 100 ms ends the switch. The side flips and the timer resets before
                    // the position is computed, so the player lands exactly on the new side's x.
                    if (switchingSidesTimer >= timeToSwitchSides)
                    {
                        //done
                        switchingSidesTimer = 0;
                        state = State.running;
                        
                        isLeftOfLane = !isLeftOfLane;
                    }

                    float switchingSpeed = 100;
                    // From the left side the x sweeps from left x to left x + 100, which is the
                    // right x; from the right side it sweeps back. At a timer of 40, the left side
                    // gives left x + 40.
                    if (isLeftOfLane)
                        position = new Vector2(leftOfLaneXpositions[lane - 1] + switchingSpeed * switchingSidesTimer / timeToSwitchSides, position.Y);
                    else
                        position = new Vector2(rightOfLaneXpositions[lane - 1] - switchingSpeed * switchingSidesTimer / timeToSwitchSides, position.Y);
                    break;
                case State.dead:
                    timeDead += (float)GamestateManager.gameTime.ElapsedGameTime.TotalMilliseconds;

                    // After 5000 ms the player waits for a press; timeDead is cleared so the next
                    // death counts from zero.
                    if (timeDead >= timeBeforeRespawnAllowed)
                    {
                        state = State.readyToRespawn;
                        timeDead = 0;
                    }

                    break;
                case State.readyToRespawn:
                    // Respawning starts a side switch, so the player stays immune until the switch
                    // ends and then resumes running on the other side.
                    if (GamestateManager.Jump(lane))
                    {
                        // Only respawning plays the jump sound; an ordinary switch from running
                        // does not.
                        Sound.playEffect(Sound.Effects.Jump, 1f);
                        state = State.switchingSides;
                    }
                    break;

            }
        }

        public void Draw()
        {
            Color switchColor = Color.White;
            // Dead and waiting players are drawn at half opacity.
            if (state == State.readyToRespawn || state == State.dead) switchColor = Color.White * 0.5f;
            // Using the texture centre as the origin makes position the sprite's centre at half
            // scale; left-side players are mirrored.
            GamestateManager.spriteBatch.Draw(animations[state].texture, position, null, switchColor, 0f, new Vector2(animations[state].texture.Width / 2, animations[state].texture.Height / 2), 0.5f, isLeftOfLane ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
        }
    }
}
