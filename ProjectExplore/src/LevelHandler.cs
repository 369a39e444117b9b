#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
#endregion

///////////////////////////////
//COLLISION BODY NUMBERS KEY://
///////////////////////////////

///1 = PLAYER
///2 = ENEMY
///3 = BULLET
///4 = PLATFORM
///5 = ENEMY SHIELD
///6 = PLYAER SHIELD

namespace ProjectExplore
{
    public class LevelHandler : DrawableGameComponent
    {
        /// <summary>
        /// The camera class in general.
        /// </summary>
        public static Camera camera;

        public class Camera
        {
            /// <summary>
            /// Floats to alter for the scale and rotation.
            /// </summary>
            private float scale, rotation, rotateTo;
            private Timer rotationTimer;
            private bool rotating;
            private float scaleTo;
            private Timer scaleTimer;
            private bool scaling;

            /// <summary>
            /// Getters for the scale and rotation floats.
            /// </summary>
            public float Scale
            {
                get { return scale; }
            }

            public float Rotation
            {
                get { return rotation; }
            }

            /// <summary>
            /// Rotated is true while a non-zero target is set, even before the view has turned.
            /// </summary>
            public bool Rotated 
            {
                get 
                {
                    if (rotateTo == 0)
                        return false;
                    return true;
                }
            }

            public Camera()
            {
                rotationTimer = new Timer();
                scaleTimer = new Timer();

                scale = 3f;
                scaleTo = 3f;
            }

            public void Update(GameTime gameTime)
            {
                /// Check if the timer is done...
                if (rotating)
                    if (rotationTimer.UpdateTimerAndCheck(gameTime))
                    {
                        rotating = false;
                        // When the timer ends, the target returns to 0 and the view eases back at
                        // 1 degree per update.
                        rotateTo = 0;
                    }

                /// Rotate screen.
                RotatingScreen();

                /// Check if the scale timer is done.
                if (scaling)
                    if (scaleTimer.UpdateTimerAndCheck(gameTime))
                    {
                        scaling = false;
                        // Scale returns to the default of 3 at 0.0125 per update. Going from 2
                        // back to 3 takes 80 updates.
                        scaleTo = 3;
                    }

                /// Zoom in screen.
                ZoomingScreen();
            }

            /// <summary>
            /// Increment or decrement the rotation to the value specified.
            /// </summary>
            private void RotatingScreen()
            {
                /// Call the Increase Decrease function.
                IncreaseDecrease(ref rotation, rotateTo, 1f);
            }

            /// <summary>
            /// Increment or decrement the scale to the value specified.
            /// </summary>
            private void ZoomingScreen()
            {
                /// Call the increase decrease function.
                IncreaseDecrease(ref scale, scaleTo, .0125f);
            }

            /// <summary>
            /// Increase or decrease the specified value specified by the specified time.
            /// </summary>
            private void IncreaseDecrease(ref float current, float to, float amount)
            {
                /// If the difference is less than .005, just set it to the value.
                if (Math.Abs(current - to) < .005)
                    current = to;

                /// If the current is equal to to, don't do anything.
                if (current == to)
                {
                    return;
                }

                /// Else increment the value.
                else if (current < to)
                    current += amount;
                /// Else decrement the value.
                else if (current > to)
                    current -= amount;
            }

            /// <summary>
            /// Rotate the screen by the specified degrees by the specified time.
            /// </summary>
            /// <param name="rotateTo">The specified degrees to rotate to</param>
            /// <param name="time">The specified time</param>
            public void RotateScreen(float rotateTo, double time)
            {
                // A new timer restarts the countdown, so repeated calls keep the view rotated.
                rotationTimer = new Timer(time);
                rotating = true;
                this.rotateTo = rotateTo;
            }

            /// <summary>
            /// Zoom in or out to the desired scale by a specified time.
            /// </summary>
            /// <param name="scaleTo">The desired scale</param>
            /// <param name="time">The specified time</param>
            public void ScaleScreen(float scaleTo, double time)
            {
                scaleTimer = new Timer(time);
                scaling = true;
                this.scaleTo = scaleTo;
            }
        }

        /// <summary>
        /// Level variable.
        /// </summary>
        private Level currentLevel;

        /// <summary>
        /// Spritebatch for the level, rendertarget2D for the main game screen.
        /// </summary>
        private SpriteBatch spriteBatch;
        public RenderTarget2D gameScreen;

        /// <summary>
        /// Contains thigns like the current shaketime, jitter, and if the screen is currently shaking. 
        /// Also contains whether the level is being loaded.
        /// </summary>
        private double currentShakeTime;
        private int shakeJitter;
        private bool shakingScreen;
        private double totalShakeTime;
        private bool loadingLevel;

        public bool SetupLoad { get; set; }
        public int LevelCount { get; set; }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="game">Game1</param>
        public LevelHandler(Game game) : base(game)
        {
            /// Instantiate the camera.
            camera = new Camera();
        }

        /// <summary>
        /// Initilialize the handler.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Load the level handler content.
        /// </summary>
        protected override void LoadContent()
        {
            /// Instantiate the sprite batch and render target.
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            // This matches the 640x360 centre offset used in Draw.
            gameScreen = new RenderTarget2D(GraphicsDevice, ProjectExplore.ScreenWidth, ProjectExplore.ScreenHeight, false,
                SurfaceFormat.Color, DepthFormat.None);

            base.LoadContent();
        }

        /// <summary>
        /// Update the level handler.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            /// Update the camera.
            camera.Update(gameTime);

            /// If the level is not over...
            if (currentLevel != null)
            {
                /// If the level is complete and no text is showing, or level 0 or 5 is complete, exit to the menu.
                if (!((!currentLevel.LevelComplete || currentLevel.ShowingText) &&
                    (!currentLevel.LevelComplete || LevelCount != 0) &&
                    !(currentLevel.LevelComplete && LevelCount == 5)))
                    ExitToMenu();
            }

            /// If the game is currently loading a level...
            if (loadingLevel)
            {
                /// Load level.
                LoadLevel();

                /// Stop loading the level.
                loadingLevel = false;
            }

            /// If the game is going to load the level...
            if (SetupLoad)
            {
                /// Start the loading the level.
                loadingLevel = true;

                /// Stop setting up the level.
                SetupLoad = false;
            }

            /// If the level is not null...
            if (currentLevel != null)
            {
                /// If the user receives a guide visible event, pause the game.
                if (Guide.IsVisible)
                    if (currentLevel.CurrentGameState == Level.GameState.GAME_IN_PROGRESS)
                        Pause();

                /// Update level.
                currentLevel.Update(gameTime);

                /// If the screen is shaking...
                if (shakingScreen)
                    /// Shake our screen.
                    ShakeingScreen(gameTime);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draw the level handler.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            /// If the render target is not set...
            if (!FinalRenderHandler.renderSet)
                /// Set render target in the Final Handler to the device.
                Game.GraphicsDevice.SetRenderTarget(FinalRenderHandler.Target);

            /// Clear everything.
            Game.GraphicsDevice.Clear(Color.Black);

            /// If the level isn't null...
            if (currentLevel != null)
            {
                /// Create our transformation.
                /// This follows the player but the origin is still at 0, 0 because we have to negate the 
                /// shakeJitter applied to the position.
                /// The rotation just creates a cool effect by rotating the screen.
                /// Rotating does that, the scale is set by the scale in the camera and the last translation 
                /// is the 1280x720 offset.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null,
                    Matrix.CreateTranslation(new Vector3(
                    -(int)currentLevel.PlayerOne.Body.Position.X +
                    shakeJitter,
                    -(int)currentLevel.PlayerOne.Body.Position.Y +
                    shakeJitter, 0f))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(camera.Rotation))
                    * Matrix.CreateScale(new Vector3(camera.Scale, camera.Scale, 0))
                    * Matrix.CreateTranslation(new Vector3(640f,
                        360f, 0f)));
                currentLevel.Draw(spriteBatch, gameTime);
            }
            else
                spriteBatch.Begin();

            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Pause the game if pause is indicated.
        /// </summary>
        public void Pause()
        {
            /// Stop the level handler from being visible or updating.
            Enabled = false;
            Visible = false;

            /// Set the game screen to the last texture made by the final render handler.
            MenuHandler.gameScreen = ProjectExplore.DeepCopyTexture(FinalRenderHandler.lastTexture);

            /// Turn the pause menu on.
            ((ProjectExplore)Game).menuHandler.Enabled = true;
            ((ProjectExplore)Game).menuHandler.Visible = true;
        }

        /// <summary>
        /// Load a new level using the level count.
        /// </summary>
        public void LoadLevel()
        {
            /// Save the game.
            SaveHandler.Save();

            /// Create a new level.
            currentLevel = new Level(this, LevelCount);
        }

        /// <summary>
        /// Exit out from the level to the menu.
        /// </summary>
        public void ExitToMenu()
        {
            /// Play the menu music.
            AudioHandler.PlayImmediately(0);

            /// Reset the menu.
            ((ProjectExplore)Game).menuHandler.gameInProgress = false;

            /// Turn the menu handler back on.
            ((ProjectExplore)Game).menuHandler.Enabled = true;
            ((ProjectExplore)Game).menuHandler.Visible = true;

            /// Set variables.
            Visible = false;
            Enabled = false;

            /// If the level is complete, record it in the upgrades.
            if (currentLevel.LevelComplete)
                currentLevel.CurrentUpgrades.AddLevelComplete(currentLevel.LevelName);

            /// Save the game.
            SaveHandler.GameSaveData.persistentUpgrades = currentLevel.CurrentUpgrades;
            SaveHandler.Save();

            /// If the current level is beaten...
            if (currentLevel.LevelComplete)
            {
                /// If the level count is 0 or 4 (the story levels)...
                if (LevelCount == 0 || LevelCount == 4)
                {
                    /// Set the game in progress and turn the menu handler back off.
                    ((ProjectExplore)Game).menuHandler.gameInProgress = true;

                    ((ProjectExplore)Game).menuHandler.Enabled = false;
                    ((ProjectExplore)Game).menuHandler.Visible = false;
                    Visible = true;
                    Enabled = true;

                    /// Increment level count by 1.
                    LevelCount++;

                    /// Load the new level.
                    LoadLevel();
                }
                /// Else if the boss or the return levels are beaten, set the current level to null and return to the menu.
                else
                    currentLevel = null;
            }
            /// Else if the current level is not beaten, return to the menu.
            else
                currentLevel = null;
        }

        /// <summary>
        /// Shake the screen.
        /// </summary>
        /// <param name="time">the time the screen shakes for.</param>
        /// <param name="intensity">the intensity value of the screen shake</param>
        public void ShakeScreen(double time, int intensity)
        {
            /// If the screen is not already shaking, shake it back and forth.
            if (!shakingScreen)
            {
                shakeJitter = intensity;
                totalShakeTime = time;
                shakingScreen = true;
            }
        }

        private void ShakeingScreen(GameTime gameTime)
        {
            /// This basically makes it so that the offset switches positive to negative to positive, etc.
            shakeJitter = -shakeJitter;

            /// Update elapsed time.
            currentShakeTime += gameTime.ElapsedGameTime.TotalSeconds;

            /// If the time has been reached, finish shaking the screen.
            if (currentShakeTime >= totalShakeTime)
            {
                currentShakeTime = 0;
                shakingScreen = false;
                shakeJitter = 0;
            }
        }
    }
}
