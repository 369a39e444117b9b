/*
 * The game's entry type. It fixes the back buffer at 1280x720, registers the save, level, menu,
 * medal, final-render, audio and frame-rate handlers as components, and lets the framework's
 * Update and Draw drive them. The level handler starts disabled and hidden while the others are
 * active. A static helper copies a texture's pixels onto the game's graphics device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class ProjectExplore : Microsoft.Xna.Framework.Game
    {
        // Visual resolution constants
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        // The variables that store the game
        private static GraphicsDeviceManager graphics;
        public LevelHandler levelHandler;
        public MenuHandler menuHandler;
        public MedalHandler medalHandler;
        public SaveHandler saveHandler;
        AudioHandler audioHandler;
        FinalRenderHandler finalRenderHandler;
        FrameRateCounter frameRateCounter;
        Settings settings;

        public ProjectExplore()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = ProjectExplore.ScreenWidth;
            graphics.PreferredBackBufferHeight = ProjectExplore.ScreenHeight;

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            settings = new Settings();
            
            saveHandler = new SaveHandler(this);
            Components.Add(saveHandler);

            levelHandler = new LevelHandler(this);
            levelHandler.Enabled = false;
            levelHandler.Visible = false;
            Components.Add(levelHandler);

            menuHandler = new MenuHandler(this);
            Components.Add(menuHandler);

            medalHandler = new MedalHandler(this);
            Components.Add(medalHandler);


            finalRenderHandler = new FinalRenderHandler(this);
            Components.Add(finalRenderHandler);

            audioHandler = new AudioHandler(this);
            Components.Add(audioHandler);

            frameRateCounter = new FrameRateCounter(this);
            Components.Add(frameRateCounter);

            // The base call initializes the registered components, so every handler has to be
            // added to Components before it.
            base.Initialize();
        }

        protected override void LoadContent()
        {

        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// Reads every pixel into a Color array and writes them into a new texture of the same
        /// size, so later edits to the copy leave the source unchanged.
        /// </summary>
        public static Texture2D DeepCopyTexture(Texture2D texture)
        {
            Color[] data = new Color[texture.Width * texture.Height];
            texture.GetData(data);
            Texture2D result = new Texture2D(graphics.GraphicsDevice, texture.Width, texture.Height);
            result.SetData(data);
            return result;
        }
    }
}
