#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Shows the current fps of the game in the top left corner.
    /// </summary>
    public class FrameRateCounter : DrawableGameComponent
    {
        ContentManager content;

        SpriteBatch spriteBatch;

        SpriteFont spriteFont;

        int frameRate = 0;

        int frameCounter = 0;

        TimeSpan elapsedTime = TimeSpan.Zero;

        public FrameRateCounter(Game game) : base(game)
        {
            // Instantiate the content manager.
            content = new ContentManager(game.Services);
        }

        protected override void LoadContent()
        {
            {
                // Instantiate the sprite batch.
                spriteBatch = new SpriteBatch(GraphicsDevice);

                // Load the sprite font.
                spriteFont = Game.Content.Load<SpriteFont>("Fonts/NormalFont");
            }
        }

        protected override void UnloadContent()
        {
                content.Unload();
        }

        public override void Update(GameTime gameTime)
        {
            // The frame rate is the number of Draw calls counted over the last full second. It
            // reads 0 until the first second has passed.
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the overshoot, so the windows do
                // not drift.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Increase the frame counter.
            frameCounter++;

            // The string for fps.
            string fps = string.Format("fps: {0}", frameRate);

            // Begin the sprite batch.
            spriteBatch.Begin();

            // Draw the string.
            spriteBatch.DrawString(spriteFont, fps, new Vector2(33, 33), Color.Black);
            // The copy drawn one pixel below and right in black acts as a drop shadow.
            spriteBatch.DrawString(spriteFont, fps, new Vector2(32, 32), Color.White);

            // End the sprite batch.
            spriteBatch.End();
        }
    }

}
