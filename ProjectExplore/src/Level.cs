/*
 * Runs one playable or scripted stage. The constructor loads a tile map and turns the User1 codes
 * of its first two layers into collision tiles, objects, enemies and player one, then starts the
 * fade-in and the level's music. Each frame the owner calls Update, which advances the fades, the
 * dialog, the optional second player, the actors, the bullets and the objects, culls tiles to the
 * camera and then steps the collision engine. Draw renders the visible tile window, the actors and
 * the HUD relative to a camera centred on player one. Helpers such as NearestTiles,
 * FindNearestTile and CreateSafetyRectangle let entities measure distances to walls on the
 * 16-pixel grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Module_Basic_Entities;

namespace ProjectExplore
{
    /// <summary>
    /// Holds all per-level state. A respawn after death replaces only the PlayerActor objects and
    /// keeps everything else, such as enemies, objects and the tile grid, as it was.
    /// </summary>
    class Level
    {
        //Game states
        public enum GameState { FADEIN, GAME_IN_PROGRESS, FADEOUT };

        //Screen width in Pixels
        public const int Width = 427;

        //Screen height in Pixels
        public const int Height = 240;

        //Name of level to be created-used when saving game
        string levelName;

        //Current game state
        GameState gameState;

        //Transition objects
        double fadeInTimer;
        /// <summary>
        /// Index of the black mask frame shown during a fade, from 0 to 4. Draw loads blackmask
        /// plus fadeInScreen + 1, so the textures used run from blackmask1 to blackmask5.
        /// </summary>
        int fadeInScreen;

        //Local two player actor variables
        PlayerActor[] players; //0 is player one, 1 is player two

        /// <summary>
        /// Owner of this level; it supplies the Game, and with it the ContentManager, and the
        /// screen shake used by the victory demo.
        /// </summary>
        LevelHandler handler;

        //Tile map level ID, static rows
        Map2D map;
        /// <summary>
        /// The map's first layer. It is both the source of layerOneUserOne and the only layer Draw
        /// renders.
        /// </summary>
        Layer2D layer;
        /// <summary>
        /// User1 code of every cell on layer one, indexed [column, row]. NearestTiles treats codes
        /// 1 and 3 here as walls, while collision bodies live in tileGrid.
        /// </summary>
        int[,] layerOneUserOne;
        /// <summary>
        /// User1 code of every cell on layer two, in the same shape as layer one; it is read only
        /// while CreateData spawns entities.
        /// </summary>
        int[,] layerTwoUserOne;
        /// <summary>
        /// One collision tile per map cell, or null for open space. It is built from layer one,
        /// then overwritten or cleared by layer two, and TileCleanUp switches its tiles in and out
        /// of the physics simulation.
        /// </summary>
        SolidTile[,] tileGrid;
        /// <summary>
        /// Screen-sized rectangle at CameraPosition, refreshed once per Update by
        /// CreateCameraRectangle; TileRectangle and Draw's tile window read this stored copy.
        /// </summary>
        Rectangle cameraRectangle;

        //Dynamic lists
        List<EnemyActorBase> enemyList;
        /// <summary>
        /// Public list that other code may add to; TidyUp removes and disposes any bullet whose
        /// HitObject is set.
        /// </summary>
        public List<Bullet> bulletList;
        bool debug;
        /// <summary>
        /// Checkpoints, pickups, machinery and hidden messages created by CreateData; Update
        /// updates them every frame, even while halfFrameRate pauses the actors.
        /// </summary>
        List<ObjectBase> objectList;

        //Extra text display
        bool halvingFrameRate;
        /// <summary>
        /// While halvingFrameRate is set, ShowText flips this every frame, and on the frames it is
        /// true, players, enemies and bullets skip their update.
        /// </summary>
        bool halfFrameRate;
        /// <summary>
        /// True from ShowDialogText until ShowText finishes the hold period.
        /// </summary>
        bool showText;
        /// <summary>
        /// Priority of the dialog on screen; a new dialog replaces it only when its priority number
        /// is smaller.
        /// </summary>
        int textPriority;

        /// <summary>
        /// Prefix of dialogTextComplete revealed so far, rebuilt from the start on each ShowText
        /// call.
        /// </summary>
        string dialogText;
        /// <summary>
        /// Seconds elapsed since the current dialog began.
        /// </summary>
        double dialogTimer;
        /// <summary>
        /// Seconds the typewriter reveal takes to show the whole string.
        /// </summary>
        double dialogTimerEnd;
        /// <summary>
        /// Full text of the current dialog.
        /// </summary>
        string dialogTextComplete;
        
        //Player one starting position
        Vector2 startPosition;

        //Half player speed mechanism
        bool halfPlayerSpeed;

        /// <summary>
        /// Read only by DrawHud while FightingBoss is set, to size the boss health bar from Health
        /// and InitialHealth.
        /// </summary>
        public EnemyActor_BossBase Boss;

        //Checks if player one may spawn in player two
        bool canSpawnPlayerTwo;
        /// <summary>
        /// Cooldown that runs while canSpawnPlayerTwo is false after player two has been removed;
        /// when it fires, joining is allowed again.
        /// </summary>
        Timer playerTwoSpawnTimer;
        /// <summary>
        /// Set when a controller other than player one's presses Start during the cooldown; DrawHud
        /// then shows the remaining wait.
        /// </summary>
        bool showMessage;
        Timer showMessageTimer;
        /// <summary>
        /// Created only for levels 0 and 5, the levels where PlayerOne.Demo is set, and read only
        /// by DemoCode.
        /// </summary>
        Timer demoTimer;
        int levelNumber;

        public string LevelName { get { return levelName; } }

        /// <summary>
        /// Within this class only DemoCode sets it, when a demo script finishes.
        /// </summary>
        public bool LevelComplete { get; set; }

        public GameState CurrentGameState { get { return gameState; } }

        public PlayerActor PlayerOne
        {
            // Slot 0 is filled by CreateData from the map's 999 cell. Update, Draw and
            // CameraPosition read it without a null check, so every map needs that cell.
            get { return players[0]; }
        }

        public PlayerActor PlayerTwo
        {
            // Null until a second controller joins, and null again after a DeletePlayerTwo request
            // is handled.
            get { return players[1]; }
        }

        public LevelHandler Handler { get { return handler; } }

        /// <summary>
        /// Shorthand for the game's content manager; Draw and DrawHud load their textures and fonts
        /// through it on every frame.
        /// </summary>
        public ContentManager ContentManager { get { return handler.Game.Content; } }

        /// <summary>
        /// Built in the constructor with this level and stepped once per Update, after TidyUp.
        /// </summary>
        public CollisionEngine CollisionEngine { get { return collisionEngine; } } CollisionEngine collisionEngine;

        /// <summary>
        /// Offsets player one's position by half the screen so the player sits at the screen
        /// centre. With the integer halves 213 and 120, a player at (500, 300) gives (287, 180).
        /// The value is recomputed on every read, so it moves as soon as the player does.
        /// </summary>
        public Vector2 CameraPosition { get { return new Vector2(PlayerOne.Body.Position.X - Level.Width / 2, PlayerOne.Body.Position.Y - Level.Height / 2); } }

        public int[,] LayerOneUserOne { get { return layerOneUserOne; } }

        public SolidTile[,] TileGrid { get { return tileGrid; } }

        public Rectangle CameraRectangle { get { return cameraRectangle; } }

        /// <summary>
        /// Camera rectangle widened by 20 pixels on every side, 467 by 280 for this screen.
        /// TileCleanUp keeps tiles touching this margin in the simulation, so tiles just off screen
        /// still collide.
        /// </summary>
        public Rectangle TileRectangle { get { return new Rectangle(cameraRectangle.X - 20, cameraRectangle.Y - 20, cameraRectangle.Width + 40, cameraRectangle.Height + 40); } }

        /// <summary>
        /// Settable so the whole list can be replaced; Update and Draw use whichever list is
        /// current when they run.
        /// </summary>
        public List<ObjectBase> ObjectList { get { return objectList; } set { objectList = value; } }

        public bool RedKeyFound { get; set; }

        public bool BlueKeyFound { get; set; }

        public bool GreenKeyFound { get; set; }

        /// <summary>
        /// True while a dialog is being revealed or held.
        /// </summary>
        public bool ShowingText { get { return showText; } }

        public LevelUpgrades CurrentUpgrades { get; set; }

        /// <summary>
        /// When true, Draw shows only the collision engine's debug view plus any dialog.
        /// </summary>
        public bool Debug { get { return debug; } set { debug = value; } }

        /// <summary>
        /// Player one's spawn point, first set from the map's 999 cell; the death respawn in Update
        /// puts both players here.
        /// </summary>
        public Vector2 StartPosition { get { return startPosition; } set { startPosition = value; } }

        /// <summary>
        /// When set, DrawHud hides the key icons and draws the Boss health bar instead, so Boss
        /// must be assigned before this is set.
        /// </summary>
        public bool FightingBoss { get; set; }

        /// <summary>
        /// While set, HalfingPlayerSpeed makes the players update only on alternate frames.
        /// </summary>
        public bool HalvingPlayerSpeed { get; set; }

        /// <summary>
        /// Request flag: the next Update clears player two, resets this flag and starts the join
        /// cooldown.
        /// </summary>
        public bool DeletePlayerTwo { get; set; }

        public int LevelNumber { get { return levelNumber; } }

        //Level constructor
        public Level(LevelHandler handler, int level)
        {
            // Stops any playing track at once; PlayMusic at the end of the constructor starts this
            // level's track.
            AudioHandler.StopImmediately();

            players = new PlayerActor[2];
            // levelName is compared with Level1 to Level4 below to pick the title card, and the
            // same number selects the map asset.
            levelName = "Level" + level;
            levelNumber = level;
            // Starts from the saved persistent upgrades when the save holds some, otherwise from a
            // fresh LevelUpgrades.
            if (SaveHandler.GameSaveData.persistentUpgrades == null)
                CurrentUpgrades = new LevelUpgrades();
            else
                CurrentUpgrades = SaveHandler.GameSaveData.persistentUpgrades;
            this.handler = handler;
            // collisionEngine and both entity lists are created before CreateData, which adds to
            // enemyList and objectList while it scans the map.
            collisionEngine = new CollisionEngine(handler, this);
            bulletList = new List<Bullet>();
            // Loads the Map2D for this number, for example Maps\Level3 for level 3; layer 0 is
            // kept for drawing and for reading codes.
            map = handler.Game.Content.Load<Map2D>(@"Maps\Level" + level);
            layer = (Layer2D)map.GetLayerAt(0);
            enemyList = new List<EnemyActorBase>();
            objectList = new List<ObjectBase>();

            // Builds the tile grid, all entities and player one; code after this line may rely on
            // PlayerOne.
            CreateData();

            // Levels 1 to 4 open with a title card revealed over 4 seconds at priority 0.
            if (levelName == "Level1")
                ShowDialogText("SALVAGE", 4, false, 0);

            if (levelName == "Level2")
                ShowDialogText("CONTAINED", 4, false, 0);

            if (levelName == "Level3")
                ShowDialogText("GRAVITAS", 4, false, 0);

            if (levelName == "Level4")
                ShowDialogText("REIMAGED", 4, false, 0);

            // Normal levels begin with a fade-in; the demo branch below overrides this with
            // GAME_IN_PROGRESS, so demos skip the fade.
            gameState = GameState.FADEIN;

            //This allows player one to spawn player two in
            canSpawnPlayerTwo = true;
            // The join cooldown only starts counting once player two has been removed;
            // showMessageTimer clears the wait message when it fires.
            playerTwoSpawnTimer = new Timer(60 * 0.5f);
            showMessageTimer = new Timer(2);

            // Levels 0 and 5 are scripted. The player is driven by DemoDirection, a skip prompt
            // replaces the HUD, no second player can join because CheckForPlayerTwo needs Demo to
            // be false, and DemoCode advances the script from demoTimer ticks.
            if (LevelNumber == 0 || LevelNumber == 5)
            {
                PlayerOne.Demo = true;
                gameState = GameState.GAME_IN_PROGRESS;
                if (LevelNumber == 0)
                {
                    //Level zero is an intro demo
                    demoTimer = new Timer(20, 4, 5);
                    ShowDialogText("Returning from\nprevious missions...", 4, false, 0);
                }
                else
                {
                    //Level five is "victory" demo
                    demoTimer = new Timer(100, 100, 1);
                    PlayerOne.DemoDirection = Direction.RIGHT;
                    ShowDialogText("WARNING - WOULD\nHIGHLY SUGGEST\nEVACUATING", 6, false, 0);
                }
            }

            // Starts track LevelNumber + 1.
            PlayMusic();
        }

        //Update code
        public void Update(GameTime gameTime)
        {
            //Fade in and out code
            if (gameState == GameState.FADEIN || gameState == GameState.FADEOUT)
            {
                // The second-player check is skipped while fading. FadeInOut can change gameState,
                // so the rest of this Update already sees the new state.
                FadeInOut(gameTime);
            }
            //Check for player two
            else if (PlayerTwo == null && !PlayerOne.Demo)
                CheckForPlayerTwo();

            // Handled before the cooldown check, so the cooldown begins counting on this same
            // frame.
            if (DeletePlayerTwo)
            {
                players[1] = null;
                DeletePlayerTwo = false;
                canSpawnPlayerTwo = false;
            }

            //See if the timer has elapsed for player one to spawn in player two
            if (!canSpawnPlayerTwo)
                if (playerTwoSpawnTimer.UpdateTimerAndCheck(gameTime))
                    canSpawnPlayerTwo = true;

            //See if the message should be shown, if the user one tries to get start the game
            if (showMessage)
                if (showMessageTimer.UpdateTimerAndCheck(gameTime) || canSpawnPlayerTwo)
                {
                    // Reset so that the next Start press shows the message for the full period
                    // again.
                    showMessageTimer.Reset();
                    showMessage = false;
                }

            //Checks for Text displaying
            if (showText)
                ShowText(gameTime);

            //Half player speed mechanism
            HalfingPlayerSpeed();

            // Actors pause on the frames ShowText marks. During fades halfPlayerSpeed is ignored,
            // so the players keep updating while the screen fades.
            if (!halfFrameRate)
            {
                //Player update
                if (!halfPlayerSpeed || gameState == GameState.FADEIN || gameState == GameState.FADEOUT)
                {
                    // Player one updates on every frame not paused; player two updates only during
                    // play and while player one is not phasing in or out, the same gate Draw uses.
                    PlayerOne.Update(gameTime);
                    if (PlayerTwo != null)
                        if (gameState != GameState.FADEIN && gameState != GameState.FADEOUT)
                            if (PlayerOne.Body.PlayerState != PlayerState.PhaseIn && PlayerOne.Body.PlayerState != PlayerState.PhaseOut)
                                PlayerTwo.Update(gameTime);
                }
            }
            
            // The demo script runs only for levels 0 and 5, where the constructor set Demo.
            if (PlayerOne.Demo)
                DemoCode(gameTime);

            // Rebuilt after the players move, so the camera and TidyUp's tile culling below follow
            // this frame's position.
            CreateCameraRectangle(); //Dynamically updates the cameras rectangle

            // These loops re-read Count, so an enemy or bullet appended during an update is also
            // updated in the same frame.
            if (!halfFrameRate)
            {
                //Dynamically updates enemy and bullets
                for (int i = 0; i < enemyList.Count; i++)
                    enemyList[i].Update(gameTime);
                for (int i = 0; i < bulletList.Count; i++)
                {
                    bulletList[i].Update(gameTime);
                }
            }

            //Dynamically updates objects
            for (int i = 0; i < objectList.Count; i++)
                objectList[i].Update(gameTime);

            // Switches on the tiles around the new camera and drops spent bullets before the
            // collision step, so that step runs without them.
            TidyUp();
            // Steps collision after all movement for the frame is done.
            collisionEngine.Update(gameTime);

            // A dying player starts the fade-out; FadeInOut later switches to FADEIN, which
            // triggers the respawn below.
            if (PlayerOne.Dying)
                gameState = GameState.FADEOUT;

            //If player one is dead, recall player one and respawn player two
            if (PlayerOne.Dead && gameState == GameState.FADEIN)
            {
                // Takes every tile in the scanned window out of the simulation before the players
                // are rebuilt at startPosition; the next TidyUp switches back on the tiles around
                // the respawned camera. Player two, if present, is rebuilt with its own controller
                // index.
                TileCleanUp(false);
                players[0] = new PlayerActor(startPosition, this, Settings.GlobalPlayerOneIndex);
                if (PlayerTwo != null)
                    players[1] = new PlayerActor(startPosition, this, PlayerTwo.Index);
            }
            // Play time is kept in minutes and also grows during fades, dialogs and demos.
            SaveHandler.GameSaveData.timePlayed += gameTime.ElapsedGameTime.TotalMinutes;
        }

        //Drawing code
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // Debug mode replaces the whole scene with the collision engine's drawing; the dialog
            // text below is still drawn.
            if (debug)
                collisionEngine.Draw(spriteBatch);
            else
            {
                //Optimizes the drawing process for level
                int x = (int)(CameraPosition.X / 16); if (x < 0) x = 0;
                int y = (int)(CameraPosition.Y / 16); if (y < 0) y = 0;
                // Drawing window in cells: the start comes from the camera's top left, the end
                // from its bottom right plus 48 pixels, and both are clamped to the grid. With the
                // camera at X = 287 the columns run from 17 up to (714 + 48) / 16 = 47.
                int w = (cameraRectangle.X + cameraRectangle.Width + 48) / 16; if (w > tileGrid.GetLength(0)) w = tileGrid.GetLength(0);
                int h = (cameraRectangle.Y + cameraRectangle.Height + 48) / 16; if (h > tileGrid.GetLength(1)) h = tileGrid.GetLength(1);
                // Draws only the first layer, limited to that window.
                layer.Draw((float)gameTime.ElapsedGameTime.TotalSeconds, spriteBatch, Vector2.Zero, Color.White, x, y, w, h); //Draws only the level tiles that are in the camera
                
                //Black mask
                if (gameState == GameState.FADEIN || gameState == GameState.FADEOUT)
                    spriteBatch.Draw(ContentManager.Load<Texture2D>("Images/etc/blackmask" + (fadeInScreen + 1)), new Vector2(CameraPosition.X - 100, CameraPosition.Y - 100), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.95f);


                //Draws player one
                PlayerOne.Draw(spriteBatch);

                //Draws player Two
                if (PlayerTwo != null)
                    if (gameState != GameState.FADEIN && gameState != GameState.FADEOUT)
                        if (PlayerOne.Body.PlayerState != PlayerState.PhaseIn && PlayerOne.Body.PlayerState != PlayerState.PhaseOut)
                            PlayerTwo.Draw(spriteBatch);

                //Draws bullets
                foreach (Bullet bullet in bulletList)
                    bullet.Draw(spriteBatch);

                //Draws Enemies
                foreach (EnemyActorBase enemy in enemyList)
                    enemy.Draw(spriteBatch);

                //Draws objects
                foreach (ObjectBase objectB in objectList)
                    objectB.Draw(spriteBatch);

                //Draws hud
                if (!PlayerOne.Demo)
                    DrawHud(spriteBatch);
                else
                    spriteBatch.DrawString(ContentManager.Load<SpriteFont>(@"Fonts\NormalFont"), "Press Start to Skip", CameraPosition, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            }

            //Text beside camera, even if camera is in debug mode
            if (showText)
            {
                //Black mask
                if (halvingFrameRate)
                    spriteBatch.Draw(ContentManager.Load<Texture2D>("Images/etc/blackmask3"), new Vector2((int)CameraPosition.X - 100, (int)CameraPosition.Y - 100), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.95f);
                //Dialog text
                SpriteFont largeFont = ContentManager.Load<SpriteFont>(@"Fonts\LargeFont");
                // The text is measured so that its centre can be used as the draw origin.
                float width = largeFont.MeasureString(dialogText).X;
                float height = largeFont.MeasureString(dialogText).Y;
                // Drawn in yellow, centred horizontally and 45 pixels below the screen centre.
                spriteBatch.DrawString(largeFont, dialogText, new Vector2((int)CameraPosition.X + Level.Width / 2, (int)CameraPosition.Y + Level.Height / 2 + 45), Color.Yellow, 0f, new Vector2(width / 2, height / 2), 1f, SpriteEffects.None, 1f);
            }
        }

        /// <summary>
        /// Every HUD item is placed at CameraPosition plus a screen offset, in the same world
        /// coordinates as the rest of the scene.
        /// </summary>
        private void DrawHud(SpriteBatch spriteBatch)
        {
            //Gets texture2D and rectangle for the health that surrounds the hud
            Texture2D healthBorderTexture = ContentManager.Load<Texture2D>(@"Images\etc\healthborder");

            //Draws border if boost is obtained
            if (CurrentUpgrades.gotBOOST)
            {
                // Drawn about its centre, so the panel's right edge meets the screen's right edge
                // and its top meets the screen's top.
                spriteBatch.Draw(healthBorderTexture, new Vector2((int)CameraPosition.X + Level.Width - healthBorderTexture.Width + healthBorderTexture.Width / 2, (int)CameraPosition.Y + healthBorderTexture.Height / 2), null, Color.White, 0f, new Vector2(healthBorderTexture.Width / 2, healthBorderTexture.Height / 2), 1f, SpriteEffects.None, 0.55f);

                //Draws the boost text
                SpriteFont tempSpriteFont = ContentManager.Load<SpriteFont>(@"Fonts\NormalFont");
                // The meter is cast to int, so 57.8 shows as SER-B: 57%; the text turns red once
                // the meter is 20 or below.
                var tempXLocation = tempSpriteFont.MeasureString("SER-B: " + (int)PlayerOne.BoostMeter + "%").X;
                var tempYLocation = tempSpriteFont.MeasureString("SER-B: " + (int)PlayerOne.BoostMeter + "%").Y;

                //Draws the border then the text over top of the border
                spriteBatch.DrawString(tempSpriteFont, "SER-B: " + (int)PlayerOne.BoostMeter + "%", new Vector2((int)CameraPosition.X + Level.Width - healthBorderTexture.Width + healthBorderTexture.Width / 2, (int)CameraPosition.Y + healthBorderTexture.Height / 2), (PlayerOne.BoostMeter > 20 ? Color.Yellow : Color.Red), 0f, new Vector2(tempXLocation / 2, tempYLocation / 2), 1f, SpriteEffects.None, 0.56f);
            }

            SpriteFont NormalFont = ContentManager.Load<SpriteFont>(@"Fonts\NormalFont");
            
            var width = NormalFont.MeasureString("SER-B: " + (int)PlayerOne.BoostMeter + "%").X;
            var height = NormalFont.MeasureString("SER-B: " + (int)PlayerOne.BoostMeter + "%").Y;

            //Draws the warning that player one must wait before spawning in the second player
            if (showMessage)
                spriteBatch.DrawString(NormalFont, "Wait " + Math.Round(playerTwoSpawnTimer.TimeLeft, 0) + " Seconds...", new Vector2((int)CameraPosition.X + healthBorderTexture.Width - healthBorderTexture.Width / 2, (int)CameraPosition.Y - healthBorderTexture.Height / 2 + Level.Height), Color.Yellow, 0f, new Vector2(width / 2, height / 2), 1f, SpriteEffects.None, 0.9f);

            //Draws the decontainment timer
            if (PlayerOne.Decontained)
                spriteBatch.DrawString(NormalFont, "Crushing Death In:  " + Math.Round(PlayerOne.DecontainedTimer.TimeLeft, 3), new Vector2((int)CameraPosition.X + Level.Width / 2, (int)CameraPosition.Y + Level.Height / 2 - 50), Color.Yellow, 0f, new Vector2(width / 2, height / 2), 1f, SpriteEffects.None, 0.9f);

            //Gets the key colors and either draws them or doesn't
            Texture2D RedKey = ContentManager.Load<Texture2D>(@"Images\objects\redkey");
            Texture2D BlueKey = ContentManager.Load<Texture2D>(@"Images\objects\bluekey");
            Texture2D GreenKey = ContentManager.Load<Texture2D>(@"Images\objects\greenkey");
            // Keys stack upwards from the bottom-right corner, red lowest, then green, then blue,
            // each one key height apart; they are hidden during boss fights.
            if (!FightingBoss)
            {
                if (RedKeyFound)
                    spriteBatch.Draw(RedKey, new Vector2((int)CameraPosition.X + Level.Width - RedKey.Width, (int)CameraPosition.Y + Level.Height - RedKey.Height), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.85f);
                if (GreenKeyFound)
                    spriteBatch.Draw(GreenKey, new Vector2((int)CameraPosition.X + Level.Width - RedKey.Width, (int)CameraPosition.Y + Level.Height - RedKey.Height * 2), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.85f);
                if (BlueKeyFound)
                    spriteBatch.Draw(BlueKey, new Vector2((int)CameraPosition.X + Level.Width - RedKey.Width, (int)CameraPosition.Y + Level.Height - RedKey.Height * 3), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.85f);
            }

            //Gets the bomb amounts and either draws them or doesn't
            if (CurrentUpgrades.gotSERBOMB)
            {
                // One bomb icon per LightBombs, 10 pixels apart, in a row starting at the boost
                // panel's left edge and 2 pixels below it.
                Texture2D BombText = ContentManager.Load<Texture2D>(@"Images\etc\bomb");
                for (int i = 0; i < PlayerOne.LightBombs; i++)
                    spriteBatch.Draw(BombText, new Vector2((int)CameraPosition.X + Level.Width - healthBorderTexture.Width + i * 10, (int)CameraPosition.Y + healthBorderTexture.Height + 2), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.85f);
            }

            //Boss health meter
            if (FightingBoss)
            {
                Texture2D bossHealthTexture = ContentManager.Load<Texture2D>(@"Images\etc\bosshealth");
                // The source rectangle is cut to the boss's remaining fraction, so Health 30 of
                // 120 keeps a quarter of the texture width. Rotated 90 degrees and scaled to 0.65,
                // the bar runs vertically at the screen's right edge, centred on player one's Y,
                // which is the camera's vertical centre.
                spriteBatch.Draw(bossHealthTexture, new Vector2((int)CameraPosition.X + Level.Width - bossHealthTexture.Height / 2, PlayerOne.Body.Position.Y), new Rectangle(0, 0, (int)(bossHealthTexture.Width * ((float)Boss.Health / Boss.InitialHealth)), bossHealthTexture.Height), Color.White, MathHelper.ToRadians(90), new Vector2(bossHealthTexture.Width / 2, bossHealthTexture.Height / 2), 0.65f, SpriteEffects.None, 0.55f);
            }

            //Draws the player one and player two health meter
            Texture2D healthTexture = ContentManager.Load<Texture2D>(@"Images\etc\health");
            // One half-scale icon per health point along the top left, each spaced half the
            // texture width plus 3 pixels from the last, starting 3 pixels in.
            for (int i = 0; i < PlayerOne.Health; i++)
                spriteBatch.Draw(healthTexture, new Vector2((int)CameraPosition.X + i * (healthTexture.Width / 2) + (3 * i) + 3, (int)CameraPosition.Y + 3), null, Color.White, 0f, Vector2.Zero, .5f, SpriteEffects.None, 0.85f);
        }

        //This controlls the in and out transition
        private void FadeInOut(GameTime gameTime)
        {
            // Seconds since the current fade began; both directions share this timer, and it is
            // reset when a fade ends.
            fadeInTimer += gameTime.ElapsedGameTime.TotalSeconds;

            // Five mask frames; the fade's progress picks the last one reached.
            int totalScreens = 5;
            double percentComplete = 0;

            // Fading out runs the progress from 1 down towards 0 and fading in runs it from 0 up
            // to 1, each over 6 seconds.
            if (gameState == GameState.FADEOUT)
                percentComplete = 1 - fadeInTimer / 6;
            if (gameState == GameState.FADEIN)
                percentComplete = fadeInTimer / 6;

            // Capped so the mask index cannot pass the last frame.
            if (percentComplete > 1)
                percentComplete = 1;

            // Leaves fadeInScreen at the highest index below totalScreens * percentComplete. Three
            // seconds into a fade-in, 5 * 0.5 = 2.5, so indices 0, 1 and 2 run and frame 2
            // (blackmask3) shows. When the product is 0 the loop does not run and the previous
            // index stays.
            for (int i = 0; i < totalScreens * percentComplete; i++)
            {
                fadeInScreen = i;
            }

            // When the fade ends, FADEIN hands over to play, while FADEOUT chains into FADEIN, the
            // state in which Update respawns a dead player one.
            if (fadeInTimer >= 6 + 6 * (1 / totalScreens))
            {
                fadeInScreen = 0;
                fadeInTimer = 0;
                //Will fade out and cause the character to die
                if (gameState == GameState.FADEIN)
                    gameState = GameState.GAME_IN_PROGRESS;
                else if (gameState == GameState.FADEOUT)
                    gameState = GameState.FADEIN;
            }
        }

        //Dynamically creates the camera rectangle
        public void CreateCameraRectangle()
        {
            // Snapshots the camera for this frame, with CameraPosition truncated to whole pixels.
            cameraRectangle = new Rectangle((int)CameraPosition.X, (int)CameraPosition.Y, Level.Width, Level.Height);
        }

        //Allows for a Tiled map layer ID to be converted to pixels for collision
        private void CreateData()
        {
            // Both code grids take the first layer's size, so the second map layer must be at
            // least as wide and tall as the first.
            layerOneUserOne = new int[layer.MapWidth, layer.MapHeight];
            layerTwoUserOne = new int[layer.MapWidth, layer.MapHeight];

            // Copies each cell's User1 value into the matching array.
            CreateDataHelper((Layer2D)map.GetLayerAt(0), layerOneUserOne);
            CreateDataHelper((Layer2D)map.GetLayerAt(1), layerTwoUserOne);

            // Cells left unset stay null, meaning no collision tile.
            tileGrid = new SolidTile[layerOneUserOne.GetLength(0), layerOneUserOne.GetLength(1)];

            //Layer one holds the tiles
            for (int i = 0; i < layerOneUserOne.GetLength(0); i++)
                for (int j = 0; j < layerOneUserOne.GetLength(1); j++)
                {
                    // Layer one codes: 1 is solid, 3 negative, 4 to 7 boost tiles by direction and
                    // 510 a hidden-message object. Each cell sits at (i * 16, j * 16), so cells
                    // are 16 pixels square.
                    if (layerOneUserOne[i, j] == 3)
                        //Negative tile
                        tileGrid[i, j] = new NegativeTile(new Vector2(i * 16, j * 16), this);
                    if (layerOneUserOne[i, j] == 1)
                        //Regular tile, nothing special
                        tileGrid[i, j] = new SolidTile(new Vector2(i * 16, j * 16), this);
                    if (layerOneUserOne[i, j] == 4)
                        //Boost tile to the right
                        tileGrid[i, j] = new BoostTile(new Vector2(i * 16, j * 16), this, Direction.RIGHT);
                    if (layerOneUserOne[i, j] == 5)
                        //Boost tile to the left
                        tileGrid[i, j] = new BoostTile(new Vector2(i * 16, j * 16), this, Direction.LEFT);
                    if (layerOneUserOne[i, j] == 6)
                        //Boost tile upwards
                        tileGrid[i, j] = new BoostTile(new Vector2(i * 16, j * 16), this, Direction.UP);
                    if (layerOneUserOne[i, j] == 7)
                        //Boost tile downwards
                        tileGrid[i, j] = new BoostTile(new Vector2(i * 16, j * 16), this, Direction.DOWN);
                    if (layerOneUserOne[i, j] == 510)
                        //Hidden message
                        objectList.Add(new HIDDEN_MESSAGE(new Vector2(i * 16, j * 16), this));
                }

            //Layer two holds the objects, enemies and player one
            for (int i = 0; i < layerTwoUserOne.GetLength(0); i++)
                for (int j = 0; j < layerTwoUserOne.GetLength(1); j++)
                {
                    #region Collision Cases - no tile
                    // Layer two is scanned after layer one, so 9999 removes a tile that layer one
                    // placed, and codes 1 and 2 replace it.
                    if (layerTwoUserOne[i, j] == 9999) 
                        tileGrid[i, j] = null;
                    #endregion

                    #region Collision Cases - solid, boost, breakable
                    if (layerTwoUserOne[i, j] == 1)
                        //Regular tile, nothing special
                        tileGrid[i, j] = new SolidTile(new Vector2(i * 16, j * 16), this);
                    if (layerTwoUserOne[i, j] == 2)
                        //Breakable by SER-B, tile 
                        tileGrid[i, j] = new TileBoostBreak(new Vector2(i * 16, j * 16), this);
                    #endregion

                    #region Object Cases
                    // Object and enemy codes only add entities and leave tileGrid untouched, so
                    // whatever layer one placed in that cell remains.
                    if (layerTwoUserOne[i, j] == 20)
                        //Checkpoint
                        objectList.Add(new Checkpoint(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 200)
                        //MovingSpike
                        objectList.Add(new MovingSpike(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 201)
                        //Decontainment Room
                        objectList.Add(new Decontainment(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 202)
                        //Recontainment Room
                        objectList.Add(new Recontainment(new Vector2(i * 16, j * 16), this));
                    #endregion

                    #region Wall Cases
                    if (layerTwoUserOne[i, j] == 500)
                        //Moving wall from left to right through the level
                        enemyList.Add(new EnemyActor_Grunt(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 501)
                        //Diongal wall train
                        enemyList.Add(new EnemyActor_WallTrain(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 502)
                        //Wall comes down and shoots straight line of bullets
                        enemyList.Add(new EnemyActor_Wall(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 503)
                        //Wall type red, torment
                        enemyList.Add(new EnemyActor_ColorWall(new Vector2(i * 16, j * 16), this, EnemyActor_ColorWall.WallType.RedWall));
                    if (layerTwoUserOne[i, j] == 504)
                        //Wall type blue
                        enemyList.Add(new EnemyActor_ColorWall(new Vector2(i * 16, j * 16), this, EnemyActor_ColorWall.WallType.BlueWall));
                    if (layerTwoUserOne[i, j] == 505)
                        //Wall type green
                        enemyList.Add(new EnemyActor_ColorWall(new Vector2(i * 16, j * 16), this, EnemyActor_ColorWall.WallType.GreenWall));
                    if (layerTwoUserOne[i, j] == 506)
                        //Goes around the wall and shoots bullets
                        enemyList.Add(new EnemyActor_SpinSaw(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 507)
                        //Goes around the wall and turns to point at the player shooting bullets
                        enemyList.Add(new EnemyActor_Destroyer(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 508)
                        //Goes around the wall and turns and shoots bullets
                        enemyList.Add(new EnemyActor_Rotator(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 509)
                        //Blocks some space of the level and shoots 3 bullets in random directions
                        enemyList.Add(new EnemyActor_WallTriShot(new Vector2(i * 16, j * 16), this));
                    // On layer two 510 is an enemy, while on layer one the same number is a hidden
                    // message; the two grids are read independently.
                    if (layerTwoUserOne[i, j] == 510)
                        //Shoots 1 way or reflects depending on its cool down timer
                        enemyList.Add(new EnemyActor_Retaliator(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 511)
                        //Shoots 4 bullets between 90 degrees
                        enemyList.Add(new EnemyActor_CrossShot(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 512)
                        //Slows the player or player two down for a few seconds
                        enemyList.Add(new EnemyActor_PlayerSlower(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 513)
                        //Moves around and absorbs any objects in the way
                        enemyList.Add(new EnemyActor_Absorber(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 514)
                        //Moves around and shoots all directions
                        enemyList.Add(new EnemyActor_Pest(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 515)
                        //Phase shot enemy
                        enemyList.Add(new EnemyActor_PhaseShot(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 516)
                        //Turret
                        enemyList.Add(new EnemyActor_Turret(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 517)
                        //Wall type artifact
                        enemyList.Add(new EnemyActor_ColorWall(new Vector2(i * 16, j * 16), this, EnemyActor_ColorWall.WallType.ArtifactWall));
                    #endregion

                    #region Item Upgrade Cases
                    // Upgrade pickups use codes 100 to 114; the artifacts 105 to 107 pass their
                    // numbers 1 to 3 to the same class.
                    if (layerTwoUserOne[i, j] == 100)
                        //Upgrade set for SER weapon
                        objectList.Add(new Upgrade_SERGUN(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 101)
                        //Upgrade set for red key
                        objectList.Add(new Upgrade_REDKEY(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 102)
                        //Upgrade set for blue key
                        objectList.Add(new Upgrade_BLUEKEY(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 103)
                        //Upgrade set for green key
                        objectList.Add(new Upgrade_GREENKEY(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 104)
                        //Upgrade set for boost
                        objectList.Add(new Upgrade_BOOST(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 105)
                        //Upgrade set for artifact 1
                        objectList.Add(new Upgrade_ARTIFACT(new Vector2(i * 16, j * 16), this, 1));
                    if (layerTwoUserOne[i, j] == 106)
                        //Upgrade set for artifact 2
                        objectList.Add(new Upgrade_ARTIFACT(new Vector2(i * 16, j * 16), this, 2));
                    if (layerTwoUserOne[i, j] == 107)
                        //Upgrade set for artifact 3
                        objectList.Add(new Upgrade_ARTIFACT(new Vector2(i * 16, j * 16), this, 3));
                    if (layerTwoUserOne[i, j] == 108)
                        //Upgrade set for health
                        objectList.Add(new Upgrade_HEALTH(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 109)
                        //Upgrade set for shield
                        objectList.Add(new Upgrade_SHIELD(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 110)
                        //Upgrade set for phase shot
                        objectList.Add(new Upgrade_PHASESHOT(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 111)
                        //Upgrade set for bombs
                        objectList.Add(new Upgrade_BOMB(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 112)
                        //Upgrade set for boost increase
                        objectList.Add(new Upgrade_BOOSTUP(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 113)
                        //Upgrade set for serplus
                        objectList.Add(new Upgrade_SERPLUS(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 114)
                        //Upgrade set for gas
                        objectList.Add(new Upgrade_GAS(new Vector2(i * 16, j * 16), this));
                    #endregion

                    #region Random Machinery Cases
                    if (layerTwoUserOne[i, j] == 600)
                        //Machine that pushes player one in an updraft
                        objectList.Add(new WindGenerator(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 601)
                        //Machine that turns on the electricity
                        objectList.Add(new ElectricPC(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 602)
                        //Electricity
                        objectList.Add(new Electricity(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 603)
                        //Machine that warps player one from one location to another
                        objectList.Add(new Warp(new Vector2(i * 16, j * 16), this));
                    #endregion

                    #region Player One
                    if (layerTwoUserOne[i, j] == 999)
                    {
                        // Player one starts here, and this cell is also the respawn point. Cells
                        // are scanned column by column, so with several 999 cells the last one
                        // scanned, in the rightmost such column, wins.
                        players[0] = new PlayerActor(new Vector2(i * 16, j * 16), this, Settings.GlobalPlayerOneIndex);
                        startPosition = new Vector2(i * 16, j * 16);
                    }
                    #endregion

                    #region Boss Cases
                    // Boss codes 5000 to 5003 go into enemyList like any other enemy; Boss itself
                    // is not set here.
                    if (layerTwoUserOne[i, j] == 5000)
                        //Knife boss
                        enemyList.Add(new EnemyActor_BossKnife(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 5001)
                        //Drill Boss
                        enemyList.Add(new EnemyActor_BossDrill(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 5002)
                        //Laser Boss
                        enemyList.Add(new EnemyActor_BossLaser(new Vector2(i * 16, j * 16), this));
                    if (layerTwoUserOne[i, j] == 5003)
                        //Final Boss
                        enemyList.Add(new EnemyActor_FinalBoss(new Vector2(i * 16, j * 16), this));
                    #endregion
                }
        }

        //Helper method for Create Data
        private void CreateDataHelper(Layer2D layer, int[,] array)
        {
            // Reads User1 of the block each tile uses; Tiles is indexed [column][row], matching
            // the [i, j] order of the arrays.
            for (int i = 0; i < array.GetLength(0); i++)
            {
                for (int j = 0; j < array.GetLength(1); j++)
                    array[i, j] = (int)layer.GetBlockInformation(layer.Tiles[i][j].Id).Value.User1;
            }
        }

        //If boolean halfplayerspeed is true, then its increased - if increased, halfplayerspeed must equal false to turn back
        private void HalfingPlayerSpeed()
        {
            // While HalvingPlayerSpeed holds, the flag flips every frame, so the players update on
            // alternate frames; dropping the request resets it at once.
            if (HalvingPlayerSpeed)
            {
                halfPlayerSpeed = !halfPlayerSpeed;
            }
            else
                halfPlayerSpeed = false;
        }

        //Checks to see if bullets and tiles should be deleted
        private void TidyUp()
        {
            // Switches on the tiles near the camera every frame.
            TileCleanUp(true);

            //Removes Bullets

            for (int i = 0; i < bulletList.Count; i++)
            {
                // A spent bullet's body is disposed first, then i steps back because RemoveAt
                // shifts the next bullet into slot i; without that, the second of two spent
                // bullets in a row would stay until the next frame.
                if (bulletList[i].HitObject)
                {
                    bulletList[i].Body.Dispose();
                    bulletList.RemoveAt(i);
                    i--;
                }
            }
        }

        //This cleans up tiles outside of the camera, so only that draw and is given a physical body dynamically
        public void TileCleanUp(bool makeTileInSimulation)
        {
            // The scan window starts 3 cells before the camera's cell and is clamped to the grid
            // edges.
            int x = (int)(CameraPosition.X / 16 - 3); if (x < 0) x = 0;
            int y = (int)(CameraPosition.Y / 16 - 3); if (y < 0) y = 0;
            int w = (int)(CameraPosition.X / 16 + Level.Width + 2 + 3); if (w > tileGrid.GetLength(0)) w = tileGrid.GetLength(0);
            int h = (int)(CameraPosition.Y / 16 + Level.Height + 2 + 3); if (h > tileGrid.GetLength(1)) h = tileGrid.GetLength(1);

            for (int i = x; i < w; i++)
            {
                for (int j = y; j < h; j++)
                    if (tileGrid[i, j] != null)
                        if (tileGrid[i, j].Body.Rectangle.Intersects(TileRectangle))
                        {
                            // Tiles touching TileRectangle are switched on when
                            // makeTileInSimulation is true and off when it is false; the flag is
                            // written only when it changes.
                            if (makeTileInSimulation)
                            { if (!tileGrid[i, j].Body.InSimulation) tileGrid[i, j].Body.InSimulation = true; }
                            else
                            { if (tileGrid[i, j].Body.InSimulation) tileGrid[i, j].Body.InSimulation = false; }
                        }
                        else
                        {
                            // Tiles in the window but clear of the camera margin are always taken
                            // out of the simulation.
                            if (tileGrid[i, j].Body.InSimulation)
                                tileGrid[i, j].Body.InSimulation = false;
                        }
            }
        }

        //This displays text and halves the frame rate, creates an empty list of text and gives the timers proper references
        public void ShowDialogText(string dialog, double timer, bool halveFrameRate, int priority)
        {
            // Accepted when nothing is showing or when the new priority number is smaller:
            // priority 0 replaces a priority 2 dialog on screen, but an equal priority is ignored.
            if (!showText || priority < textPriority)
            {
                //Halving frame rate doesn't halve frame rate, it just shuts off everything but whatever displays text beside the camera
                halvingFrameRate = halveFrameRate;

                // Resets the reveal so the new text types out from its first character.
                dialogText = "";
                dialogTimer = 0;
                dialogTimerEnd = timer;
                dialogTextComplete = dialog;
                showText = true;
                textPriority = priority;
            }
        }

        //Helps the middle method ShowDialogText
        private void ShowText(GameTime gameTime)
        {
            //Allows text to display while your frame rate is halved, will cause the rest to hop at high speeds
            if (halvingFrameRate)
                halfFrameRate = !halfFrameRate;

            // Called on every Update while showText is set.
            dialogTimer += gameTime.ElapsedGameTime.TotalSeconds;
            dialogText = "";
            double percentageComplete = dialogTimer / dialogTimerEnd;
            if (percentageComplete > 1)
                percentageComplete = 1;
            // Reveals characters in step with time. For the 7-letter SALVAGE over 4 seconds, at 2
            // seconds the bound is 3.5, so 4 letters show.
            for (int i = 0; i < dialogTextComplete.Length * percentageComplete; i++)
                dialogText = dialogText + dialogTextComplete[i];

            // After the full reveal the text is held for a short tail; then the dialog closes and
            // any actor pausing from halvingFrameRate stops.
            if (dialogTimer >= dialogTimerEnd + (dialogTimerEnd * (1 / dialogTextComplete.Length)) + 1)
            {
                halvingFrameRate = false;
                halfFrameRate = false;

                dialogTimer = 0;
                showText = false;
            }
        }

        //This method finds the cords and tiles either side of a body
        public Direction FindNearestTile(CollisionBody body, bool wallHelper, bool snapBody)
        {
            //Tile cords
            int x = (int)body.Position.X / 16;
            int y = (int)body.Position.Y / 16;

            // Stays zero unless one of the four cases below matches.
            Vector2 snapPos = Vector2.Zero;

            // Result when no single side is the nearest.
            Direction direction = Direction.DOWN;

            //Tiles distances
            int up = 0;
            int right = 0;
            int down = 0;
            int left = 0;

            // Distances in cells, in the order up, right, down, left, as NearestTiles returns
            // them.
            var list = NearestTiles(body);
            up = list[0];
            right = list[1];
            down = list[2];
            left = list[3];

            if (wallHelper)
            {
                // With wallHelper set, equal left and right distances return UP at once with no
                // snap; equal up and down distances flip the body and turn it 90 degrees before
                // returning UP, even when snapBody is false.
                if (left == right)
                    return Direction.UP;
                else if (up == down)
                {
                    body.FlipBody();
                    body.Rotation = MathHelper.ToRadians(90);
                    return Direction.UP;
                }
            }

            // LEFT is chosen only when the left wall is strictly the nearest; ties fall through to
            // the later cases.
            if (left < right && left < down && left < up)
            {
                direction = Direction.LEFT;
                if (snapBody)
                {
                    body.FlipBody();
                    body.Rotation = MathHelper.ToRadians(90);
                }
                // Snaps to the wall cell's row, half a tile plus half the body width off the
                // cell's centre, so the body sits flush against that wall. The cell's own
                // position is used, since a wall cleared with 9999 has no tile.
                snapPos = new Vector2(((x - left) * 16 + 8 + body.Width / 2), y * 16);
            }
            else if (right < left && right < down && right < up)
            {
                direction = Direction.RIGHT;
                if (snapBody)
                {
                    body.FlipBody();
                    body.Rotation = MathHelper.ToRadians(270);
                }
                // Mirror of the left snap: with x = 6 and right = 3 the wall is column 9, so X = 9
                // * 16 - 8 - Width / 2 = 136 - Width / 2.
                snapPos = new Vector2(((x + right) * 16 - 8 - body.Width / 2), y * 16);
            }
            else if (up < down && up < left && up < right || up == right && up < down || up == left && up < down)
            {
                // UP also wins a tie with left or right, as long as it is nearer than down.
                direction = Direction.UP;
                if (snapBody)
                {
                    body.Rotation = MathHelper.ToRadians(180);
                }
                // Snaps under the ceiling cell at row y - up and keeps the column's X.
                snapPos = new Vector2(x * 16, ((y - up) * 16 + 8 + body.Height / 2));
            }
            else if (down < up && down < left && down < right || down == right && down < up || down == left && down < up)
            {
                // DOWN takes the mirrored cases, and no rotation is set for it.
                direction = Direction.DOWN;
                snapPos = new Vector2(x * 16, ((y + down) * 16 - 8 - body.Height / 2));
            }

            // The position is written only when snapBody is set.
            if (snapBody)
                body.Position = snapPos;

            return direction;
        }

        //This method returns the measurements of distance from a body touching every side of it
        public List<int> NearestTiles(CollisionBody body)
        {
            // Returns [up, right, down, left] as cell counts from the body's own cell to the first
            // layer-one wall, code 1 or 3. The count includes the starting cell, so an open cell
            // with a wall directly above gives up = 1, and a body whose own cell is a wall gets 0.
            // Layer-two solids and 9999 clearings are not considered.
            List<int> walls = new List<int>();

            //Tile cords
            int x = (int)body.Position.X / 16;
            int y = (int)body.Position.Y / 16;

            //Tiles distances
            int up = 0;
            int right = 0;
            int down = 0;
            int left = 0;

            // Walks towards row 0; if no wall is met, the count runs to the map edge.
            for (int i = y; i >= 0; i--)
            {
                if (LayerOneUserOne[x, i] == 1 || LayerOneUserOne[x, i] == 3)
                    break;
                else
                up++;
            }
            walls.Add(up);

            for (int i = x; i < LayerOneUserOne.GetLength(0); i++)
            {
                if (LayerOneUserOne[i, y] == 1 || LayerOneUserOne[i, y] == 3)
                    break;
                else
                right++;
            }
            walls.Add(right);

            for (int i = y; i < LayerOneUserOne.GetLength(1); i++)
            {
                if (LayerOneUserOne[x, i] == 1 || LayerOneUserOne[x, i] == 3)
                    break;
                else
                down++;
            }
            walls.Add(down);

            for (int i = x; i >= 0; i--)
            {
                if (LayerOneUserOne[i, y] == 1 || LayerOneUserOne[i, y] == 3)
                    break;
                else 
                left++;
            }
            walls.Add(left);

            return walls;
        }

        //This method creates a rectangle that limits the area that a entity can move within - the offset decreases the walls rectangle ability
        public Rectangle CreateSafetyRectangle(CollisionBody body, int offset)
        {
            // Example: a body at (100, 200) with walls up 2, right 3, down 4 and left 1, and
            // offset 1, gives X = 100 - 16 + 16 = 100, Y = 200 - 32 + 16 = 184, width = 148 - 100
            // - 16 = 32 and height = 264 - 184 - 16 = 64. Each offset step pulls the left and top
            // sides in by one cell.
            List<int> walls = NearestTiles(body);
            int tempX = (int)(body.Position.X - 16 * walls[3] + 16 * offset);
            int tempY = (int)(body.Position.Y - 16 * walls[0] + 16 * offset);
            int tempWid = (int)(body.Position.X + 16 * walls[1]) - tempX - 16 * offset;
            int tempHei = (int)(body.Position.Y + 16 * walls[2]) - tempY - 16 * offset;

            return new Rectangle(tempX, tempY, tempWid, tempHei);
        }

        //Checks for a good resolution with a rectangle
        public Direction GetDirectionFromRectangle(CollisionBody body, Rectangle rectangle)
        {
            // Compares each side of the body with the same side of the rectangle and returns the
            // side that is strictly nearest.
            float LeftDistance = Math.Abs(body.Rectangle.Left - rectangle.Left);
            float RightDistance = Math.Abs(body.Rectangle.Right - rectangle.Right);
            float TopDistance = Math.Abs(body.Rectangle.Top - rectangle.Top);
            float BottomDistance = Math.Abs(body.Rectangle.Bottom - rectangle.Bottom);

            //Left distance is closest
            if (LeftDistance < RightDistance && LeftDistance < TopDistance && LeftDistance < BottomDistance)
                return Direction.LEFT;
            //Right distance is closest
            else if (RightDistance < LeftDistance && RightDistance < TopDistance && RightDistance < BottomDistance)
                return Direction.RIGHT;
            //Top distance is closest
            else if (TopDistance < RightDistance && TopDistance < LeftDistance && TopDistance < BottomDistance)
                return Direction.UP;
            //Bottom distance is closest
            else if (BottomDistance < RightDistance && BottomDistance < TopDistance && BottomDistance < LeftDistance)
                return Direction.DOWN;

            // Any tie between the nearest distances ends here and returns DOWN.
            return Direction.DOWN;
        }

        //This method freezes all enemies
        public void FreezeEnemies()
        {
            // Only enemies whose bodies are in the simulation are frozen; the rest are left as
            // they are.
            foreach (EnemyActorBase enemy in enemyList)
            {
                if (enemy.Body.InSimulation)
                 enemy.isFrozen = true;   
            }

            for (int i = 0; i < objectList.Count; i++)
            {
                // ElectricPC objects are found by their body Tag string and then cast; only those
                // in the simulation are deactivated.
                if (objectList[i].Body.Tag == "ElectricPC" && objectList[i].Body.InSimulation)
                    ((ElectricPC)objectList[i]).DeactivateElectricity();
            }
        }

        /// <summary>
        /// Returns one of eight grid directions with components -1, 0 or 1; the diagonals are not
        /// normalised, so their length is about 1.41.
        /// </summary>
        public static Vector2 RandomDirection()
        {
            // Uses the shared static Random.
            int random_num = random.Next(8);

            if (random_num == 0)
                return new Vector2(0, 1);
            else if (random_num == 1)
                return new Vector2(1, 1);
            else if (random_num == 2)
                return new Vector2(1, 0);
            else if (random_num == 3)
                return new Vector2(1, -1);
            else if (random_num == 4)
                return new Vector2(0, -1);
            else if (random_num == 5)
                return new Vector2(-1, -1);
            else if (random_num == 6)
                return new Vector2(-1, 0);
            else if (random_num == 7)
                return new Vector2(-1, 1);

            return Vector2.Zero;
        }

        //Checks for player two spawning in
        private void CheckForPlayerTwo()
        {
            //Player two may be spawned in
            if (canSpawnPlayerTwo)
            {
                //Searches every controller for player two
                CheckForPlayerTwoHelper(PlayerIndex.One);
                CheckForPlayerTwoHelper(PlayerIndex.Two);
                CheckForPlayerTwoHelper(PlayerIndex.Three);
                CheckForPlayerTwoHelper(PlayerIndex.Four);
            }
            else //Player two may not be spawned in yet
            {
                // During the cooldown, Start held on any controller other than player one's only
                // raises the wait message; nothing is spawned.
                if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start) && Settings.GlobalPlayerOneIndex != PlayerIndex.One ||
                    GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.Start) && Settings.GlobalPlayerOneIndex != PlayerIndex.Two ||
                    GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.Start) && Settings.GlobalPlayerOneIndex != PlayerIndex.Three ||
                    GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.Start) && Settings.GlobalPlayerOneIndex != PlayerIndex.Four)
                {
                    showMessage = true;
                }
            }
        }

        /// <summary>
        /// Spawns player two at player one's position from the given controller.
        /// </summary>
        private void CheckForPlayerTwoHelper(PlayerIndex index)
        {
            if (Settings.GlobalPlayerOneIndex != index)
            {
                // Start counts only on a press edge: down now and up in
                // Settings.OldGamePadStateTwo. That stored state is a single value shared by all
                // controllers.
                if (GamePad.GetState(index).IsButtonDown(Buttons.Start) && !Settings.OldGamePadStateTwo.IsButtonDown(Buttons.Start))
                {
                    // The joining controller becomes the global player two index.
                    players[1] = new PlayerActor(PlayerOne.Body.Position, this, index);
                    Settings.GlobalPlayerTwoIndex = index;
                }

                // Only the controller recorded as player two refreshes the stored previous state.
                if (Settings.GlobalPlayerTwoIndex == index)
                    Settings.OldGamePadStateTwo = GamePad.GetState(index);
            }
        }

        //Code for the level zero and level five demos
        private void DemoCode(GameTime gameTime)
        {
            // Sets LevelComplete when UpdateTimerAndCheck reports true.
            if (demoTimer.UpdateTimerAndCheck(gameTime))
                LevelComplete = true;

            if (LevelNumber == 0)
            {
                // Intro script keyed to the tick count: three narration lines, with the player
                // turned to the right at tick 4.
                if (demoTimer.TicksReached == 2)
                    ShowDialogText("Fuel is nearly gone...", 4, false, 0);
                if (demoTimer.TicksReached == 3)
                    ShowDialogText("I must retrieve fuel...", 4, false, 0);
                if (demoTimer.TicksReached == 4)
                {
                    PlayerOne.DemoDirection = Direction.RIGHT;
                    ShowDialogText("This abandoned ship\nmust have some...", 4, false, 0);
                }
            }
            if (LevelNumber == 5)
            {
                // Victory script: a light shake for ticks 0 to 11 and a stronger one for 12 to 24,
                // then direction changes and dialogs at fixed ticks. These dialogs pass true, so
                // the actors pause while the text shows.
                if (demoTimer.TicksReached >= 0 && demoTimer.TicksReached < 12)
                    Handler.ShakeScreen(0.1f, 1);
                if (demoTimer.TicksReached >= 12 && demoTimer.TicksReached < 25)
                Handler.ShakeScreen(0.1f, 3);

                if (demoTimer.TicksReached == 8)
                    PlayerOne.DemoDirection = Direction.UP;
                if (demoTimer.TicksReached == 28)
                {
                    PlayerOne.DemoDirection = Direction.RIGHT;
                    ShowDialogText("Mission Success...\nCharting course\nfor home...", 8, true, 0);
                }
                if (demoTimer.TicksReached == 32)
                    PlayerOne.DemoDirection = Direction.DOWN;
                if (demoTimer.TicksReached == 38)
                {
                    ShowDialogText("Credits!\nEverything:\nJordan Wells", 3, true, 0);
                }
                if (demoTimer.TicksReached == 43)
                {
                    ShowDialogText("QA: Alex, Blake,\nCasey, Jordan", 5, true, 0);
                }
                if (demoTimer.TicksReached == 50)
                {
                    ShowDialogText("Thanks For Playing!", 5, true, 0);
                }
                if (demoTimer.TicksReached == 60)
                {
                    // Ends the victory demo at tick 60.
                    LevelComplete = true;
                }
            }
        }

        public void PlayMusic()
        {
            // Track numbers are one above level numbers, so level 0 plays track 1.
            AudioHandler.PlayImmediately(LevelNumber + 1);
        }

        /// <summary>
        /// One generator shared by every RandomDirection call.
        /// </summary>
        static Random random = new Random();
    }
}
