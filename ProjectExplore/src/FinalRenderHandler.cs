/*
 * Puts the finished frame on screen. The scene is rendered into the static Target, and Draw copies
 * it to the back buffer, centered on (640, 360), scaled by the saved titleSafeRatio and tinted
 * during flashes. Reading Target sets renderSet; Draw shows the frame only when it is set and then
 * clears it, so a frame where Target was not read shows only the black clear. PostFlashColor
 * starts a flash, which Update turns into an on or off state each frame from the timer's ticks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectExplore
{
    public class FinalRenderHandler : DrawableGameComponent
    {

        SpriteBatch spriteBatch;
        public static bool renderSet = false;

        private static RenderTarget2D target;

        public static Texture2D lastTexture;

        static Color flashColor;
        bool flashingNow;
        static bool flashing;
        static Timer flashTimer;
        public static RenderTarget2D Target
        {
            get
            {
                renderSet = true;
                return target;
            }
            set
            {
                target = value;
            }
        }
        public FinalRenderHandler(Game game)
            : base(game)
        {
            // A screen-sized target in the display's format, with no depth buffer.
            target = new RenderTarget2D(game.GraphicsDevice, ProjectExplore.ScreenWidth, ProjectExplore.ScreenHeight, false, game.GraphicsDevice.DisplayMode.Format, DepthFormat.None);
            flashColor = Color.White;
            flashTimer = new Timer(1.0, 1, 1.0);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        /// <summary>
        /// flashingNow follows the timer's tick state each frame; when the timer reports done, the
        /// flash ends and the plain white tint returns.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (flashing)
            {
                if (flashTimer.TickReached())
                    flashingNow = true;
                else
                    flashingNow = false;

                if (flashTimer.UpdateTimerAndCheck(gameTime))
                {
                    flashing = false;
                    flashingNow = false;
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Rendering switches back to the back buffer before the target is drawn, since a
            // render target cannot be read as a texture while it is set.
            Game.GraphicsDevice.SetRenderTarget(null);
            Game.GraphicsDevice.Clear(Color.Black);

            lastTexture = target;

            spriteBatch.Begin();

            // With the origin at the texture's center, the title-safe scale shrinks or grows the
            // image around (640, 360).
            if (renderSet)
                spriteBatch.Draw(lastTexture, new Vector2(640f, 360f),
                    null, flashingNow ? flashColor : Color.White, 0f, new Vector2(lastTexture.Width / 2, lastTexture.Height / 2), SaveHandler.GameSaveData.titleSafeRatio, SpriteEffects.None, 0f);

            spriteBatch.End();

            renderSet = false;

            base.Draw(gameTime);
        }

        /// <summary>
        /// Replaces any flash in progress with the new color and timer settings, and restarts the
        /// shared timer.
        /// </summary>
        public static void PostFlashColor(double time, Color color, int amountOfFlashes, double lengthOfFlash)
        {
            flashing = true;
            flashColor = color;
            flashTimer.SetTimeLimit(time);
            flashTimer.AmountOfTicks = amountOfFlashes;
            flashTimer.TickLength = lengthOfFlash;
            flashTimer.Reset();
        }
    }
}
