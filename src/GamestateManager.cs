using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace RhythmGame
{
    public class GamestateManager : Microsoft.Xna.Framework.Game
    {
        #region declarations


        #region FPSDisplayDeclarations
        static float frameRate = 0;
        static int frameCount = 0;
        static float frameCheckLength = 1;//one second. Can be a fraction also.
        static float frameCheckCount = 0;
        #endregion

        GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        public static SpriteFont font;
        public static ContentManager content;

        //mouse
        public static MouseState currentMouseState, lastMouseState;
        public static Vector2 touch;
        public static bool newClick;

        //keyboard
        public static KeyboardState currentKeyboardState, lastKeyboardState;

        //gamepad
        public static GamePadState currentGamepadState, lastGamepadState;
        public static PlayerIndex indexToUse = PlayerIndex.One;
        
        //random
        public static Random random = new Random();

        //screenvars
        public static int screenWidth = 1024;
        public static int screenHeight = 768;

        //texture
        public static Texture2D white;
        public static Texture2D circle;

        public static GameTime gameTime;

        public enum State
        {
            MainGame, MainMenu, GameoverScreen, ExitGame, SplashScreen
        }

        private State state = State.SplashScreen;

        
        private Dictionary<State, Gamestates.Gamestate> states = new Dictionary<State,  Gamestates.Gamestate>();
        #endregion



        public GamestateManager()
        {
            graphics = new GraphicsDeviceManager(this);
            
            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.IsFullScreen = true;

            IsMouseVisible = true;
            Components.Add(new GamerServicesComponent(this));
        }




        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        public static bool Jump(int lane)
        {
            switch (lane)
            {
                case 1:
                    return (IsKeyPressed(Buttons.LeftTrigger));
                
                case 2:
                    return (IsKeyPressed(Buttons.LeftShoulder));
                
                case 3:
                    return (IsKeyPressed(Buttons.A));
                
                case 4:
                    return (IsKeyPressed(Buttons.RightShoulder));
                
                case 5:
                    return (IsKeyPressed(Buttons.RightTrigger));
                
                default: return false;
            }
        }

        public void Reset(int numberOfPlayers)
        {
            gameTime = new GameTime();
            Sound.Reset();
            states.Remove(State.MainGame);
            states.Add(State.MainGame, new Gamestates.MainGame(numberOfPlayers));
        }


        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            content = Content;
            Sound.Init(content);
            font = content.Load<SpriteFont>("SpriteFont1");
            white = content.Load<Texture2D>("White");
            circle = content.Load<Texture2D>("circle");

            states.Add(State.MainGame, new Gamestates.MainGame(0));
            states.Add(State.MainMenu, new Gamestates.MainMenu());
            states.Add(State.GameoverScreen, new Gamestates.GameOverScreen());
            states.Add(State.SplashScreen, new Gamestates.SplashScreen());

            states[State.MainMenu].parent = this;
            Assets.Load();
        }







        



        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        #region FPSDisplay
        public static void CheckFrameRate()
        {
            

            frameCheckCount += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (frameCheckCount > frameCheckLength)
            {
                frameRate = frameCount/frameCheckLength;
                frameCount = 0;
                frameCheckCount = 0;
            }
                frameCount++;
        }
        #endregion


        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            #region FPSDisplay
            GamestateManager.gameTime = gameTime;
            #endregion
            
            #region InputHandlerUpdate
            lastMouseState = currentMouseState;
            lastKeyboardState = currentKeyboardState;
            lastGamepadState = currentGamepadState;

            currentMouseState = Mouse.GetState();
            currentKeyboardState = Keyboard.GetState();
            currentGamepadState = GamePad.GetState(indexToUse);
            #endregion


            if (states.ContainsKey(state)) state = states[state].Update();

            newClick = currentMouseState.LeftButton == ButtonState.Pressed
    && lastMouseState.LeftButton == ButtonState.Released;
            touch.X = currentMouseState.X;
            touch.Y = currentMouseState.Y;

            if (state == State.ExitGame) Exit();

            base.Update(gameTime);
        }

        public static bool IsClickWithin(Rectangle r)
        {
            return
                r.X < touch.X &&
                r.X + r.Width > touch.X &&
                r.Y < touch.Y &&
                r.Y + r.Height > touch.Y &&
                newClick;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin();


            states[state].Draw();


            spriteBatch.End();
            base.Draw(gameTime);
        }

        #region InputHandler

        //returns true only first time

        public static bool IsNewKeyPress(Keys key)
        {
            return (currentKeyboardState.IsKeyDown(key) &&
                    lastKeyboardState.IsKeyUp(key));
        }

        public static bool IsKeyPressed(Keys key)
        {
            return (currentKeyboardState.IsKeyDown(key));
        }



        //gamepad button functions
        public static bool IsKeyPressed(Buttons button)
        {
            return currentGamepadState.IsButtonDown(button) &&
                   lastGamepadState.IsButtonUp(button);

        }

        #endregion

        #region RandomHandler
        #region RandomNumberStuff
        //C# just doesnt have a random bool
        public static bool RandomBool()
        {
            return random.Next(0, 2) == 0;
            
        }
        #endregion
        #endregion






        #region DebugLineFunctions


        public static void Write(object value)
        {
            System.Diagnostics.Debug.WriteLine(value.ToString());
        }

        public static void NewLine()
        {
            System.Diagnostics.Debug.WriteLine("");
        }



        public static void Break()
        {
            int i=0;
        }
        #endregion
    }
}
