/*
 * Drives a player character each frame. Update checks for death, the phase animation, health and
 * level fades, then runs in turn the upgrades, boost recharge, invincibility, the gun, knockback
 * or gamepad (or scripted demo) input, the out-of-bounds countdown and the motion trail. Draw
 * renders the shield, aiming reticule, sprite and trail. Hits arrive through the body's
 * OnCollision event and cost health, start knockback and a short invincibility window. Health,
 * lightbombs, invincibility and the decontainment timer are static, so every instance shares them,
 * and player one's constructor resets them. Button presses are found by comparing against the
 * previous pad state kept in Settings, which Input stores as its last step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ProjectExplore
{
    class PlayerActor : BaseActor
    {
        #region Constants
        /// <summary>
        /// Collision size passed to the base actor; the drawn sprite uses the loaded texture's own
        /// size, not these values.
        /// </summary>
        public const int Width = 16;
        public const int Height = 16;
        #endregion

        #region Fields

        /// <summary>
        /// Static, so a hit on either player makes both invincible, and player one's timer is what
        /// clears it.
        /// </summary>
        private static bool invincible;

        private Gun currentGun;

        public bool Invincible {
            get { return invincible; }
            set { invincible = value; }
        }
        /// <summary>
        /// Spent while boosting and refilled by BoostMeterCheck; it starts full at the level's
        /// BoostLimit through RestoreStuff.
        /// </summary>
        private float boostMeter;

        public float BoostMeter {
            get { return boostMeter; }
        }

        //speed of player
        private Vector2 topSpeed;

        /// <summary>
        /// Toggled only by the cheat B button; it skips health loss and boost drain.
        /// </summary>
        private bool godMode;
        private bool cheats = false;

        private bool knockBacked;
        private double knockBackTimer;
        /// <summary>
        /// -1 or +1; set in OnCollision so knockback pushes the player horizontally away from
        /// whatever hit it.
        /// </summary>
        private int knockBackDirection;
        /// <summary>
        /// Vertical draw offset of ±1 pixel, flipped by KnockBack to shake the sprite while knocked
        /// back.
        /// </summary>
        private int knockBackJitter;
        private bool decontained;
        /// <summary>
        /// Static and rebuilt by player one's constructor; it only advances while Decontained is
        /// set.
        /// </summary>
        private static Timer decontainedTimer;
        /// <summary>
        /// Seconds of the current invincibility window; reset to 0 once it reaches 2.
        /// </summary>
        public double invulnerabilityTimer;

        /// <summary>
        /// Original sprite pixels, indexed [x, y]; filled only for player one, as player two never
        /// phases.
        /// </summary>
        private Color[,] textureArray;
        /// <summary>
        /// Pixels currently uploaded to the texture during phasing, also indexed [x, y].
        /// </summary>
        private Color[,] currentTextureArray;

        double phaseInTimer;

        /// <summary>
        /// Milliseconds toward the next 100 ms boost recharge step.
        /// </summary>
        private double boostTimer;
        /// <summary>
        /// Latches true once the meter reaches 20 and stays true during a boost, even as the meter
        /// drops below 20.
        /// </summary>
        private bool canBoost;

        /// <summary>
        /// Parallel to lastRotations; index 0 is the oldest trail snapshot, and both lists always
        /// change together.
        /// </summary>
        private List<Vector2> lastPositions;
        private List<float> lastRotations;
        int lastPositionCounter;

        private Shield shield;
        private Timer shieldTimer;
        private Timer canShieldTimer;
        /// <summary>
        /// True when the shield may be raised; cleared on activation and set again by the cooldown
        /// timer.
        /// </summary>
        private bool canShield;

        /// <summary>
        /// Static count shared by both players, set to 3 or 4 by RestoreStuff.
        /// </summary>
        private static int lightbombs;
        public int LightBombs
        {
            get { return lightbombs; }
        }
        /// <summary>
        /// Stays true for one second after the last boosting frame, which holds off boost recharge.
        /// </summary>
        private bool wasBoosting;
        private double wasBoostingCheckTimer;

        private Timer phaseShotTimer;
        /// <summary>
        /// Set once the phase shot finishes charging; the shot fires when the trigger is seen
        /// released.
        /// </summary>
        private bool releasePhaseShot;

        private PlayerIndex index;
        public PlayerIndex Index
        {
            get { return index; }
        }

        /// <summary>
        /// Static, so both players share one health pool, and any hit on either one lowers it.
        /// </summary>
        private static int health;
        private int playerNumber;
        public int Health { get { return health; } }

        

        public Timer DecontainedTimer
        { get { return decontainedTimer; } }

        private Timer chargeSoundTimer;
        private Timer chargedSoundTimer;
        private Timer dashSoundTimer;
                
        private float aimingRotation;
        /// <summary>
        /// Hides the reticule; it starts true and changes only while the SERGUN upgrade is owned.
        /// </summary>
        private bool notAiming;

        public bool Decontained
        {
            get { return decontained; } set { decontained = value; }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new player actor.
        /// </summary>
        public PlayerActor(Vector2 position, Level level, PlayerIndex index)
            : base(position, level, Width, Height)
        {
            this.index = index;

            // Only player one loads its pixels for phasing, resets shared health and lightbombs,
            // and restarts the decontainment timer.
            if (index == Settings.GlobalPlayerOneIndex)
            {
                playerNumber = 1;
                this.texture = this.currentLevel.ContentManager.Load<Texture2D>("Images/actors/player");
                // Level0 and Level5 skip the phase-in effect, and the sprite is drawn as loaded.
                if (currentLevel.LevelName != "Level0" && currentLevel.LevelName != "Level5")
                {
                    // GetData returns a row-major array, so pixel (x, y) lives at x + y * Width;
                    // the loops below turn it into [x, y] form.
                    Color[] originalTextureColorArray = new Color[this.texture.Width * this.texture.Height];
                    texture.GetData<Color>(originalTextureColorArray);
                    textureArray = new Color[this.texture.Width, this.texture.Height];
                    for (int i = 0; i < this.texture.Width; i++)
                    {
                        for (int j = 0; j < this.texture.Height; j++)
                        {
                            textureArray[i, j] = originalTextureColorArray[i + j * this.texture.Width];
                        }
                    }
                    // Starting fully transparent means PhaseInOut's column sweep reveals the
                    // sprite from the left edge.
                    currentTextureArray = new Color[this.texture.Width, this.texture.Height];
                    for (int i = 0; i < this.texture.Width; i++)
                    {
                        for (int j = 0; j < this.texture.Height; j++)
                        {
                            currentTextureArray[i, j] = Color.Transparent;
                        }
                    }
                    for (int i = 0; i < texture.Width; i++)
                    {
                        for (int j = 0; j < texture.Height; j++)
                        {
                            originalTextureColorArray[i + j * texture.Width] = currentTextureArray[i, j];
                        }
                    }
                    // Uploading the transparent pixels makes the sprite invisible until the
                    // phase-in begins.
                    texture.SetData(originalTextureColorArray);
                    
                }
                else
                {
                    // Both arrays hold the sprite as loaded, so a fade-out has pixels to hide.
                    Color[] loadedTextureColorArray = new Color[texture.Width * texture.Height];
                    texture.GetData<Color>(loadedTextureColorArray);
                    textureArray = new Color[texture.Width, texture.Height];
                    currentTextureArray = new Color[texture.Width, texture.Height];
                    for (int i = 0; i < texture.Width; i++)
                        for (int j = 0; j < texture.Height; j++)
                            textureArray[i, j] = currentTextureArray[i, j] = loadedTextureColorArray[i + j * texture.Width];
                }
                // Resets the shared stats for player one; player two relies on what player one
                // set.
                RestoreStuff();
                this.canShield = true;
                PlayerActor.decontainedTimer = new Timer(60); // 60 seconds to kill level
                PlayerActor.invincible = false;
            }
            else
            {
                playerNumber = 2;
                this.texture = this.currentLevel.ContentManager.Load<Texture2D>("Images/actors/playerTwo");
            }

            // One gun per player; Update and Input adjust its shot count, timing and phase flag
            // later.
            this.currentGun = new Gun(this, null, Gun.BulletType.Player, 20, 1, 1, false, 0.45f, 3, 0.15f, true);

            this.body.CollisionNumber = (int)CollisionNumbers.Player;
            // Players never collide with each other.
            this.body.NoCollisionWith.Add((int)CollisionNumbers.Player);
            this.body.InSimulation = true;
            // OnCollision always returns true and applies damage only when not invincible.
            this.body.OnCollision += OnCollision;
            if (index == Settings.GlobalPlayerOneIndex)
            {
                if (currentLevel.LevelName != "Level0" && currentLevel.LevelName != "Level5")
                    this.body.PlayerState = PlayerState.PhaseIn;
                else
                    this.body.PlayerState = PlayerState.Stopped;
            }
            else
            {
                this.body.PlayerState = PlayerState.Stopped;                
            }

            knockBackJitter = 1;
            this.currentColor = Color.White;
            lastPositions = new List<Vector2>();
            lastRotations = new List<float>();

            shield = new Shield(this.body, currentLevel, true);
            shield.Deactivate();
            // Constructed with 7 for how long the shield stays up and 15 for the cooldown before
            // it can be raised again; phaseShotTimer's 2.5 is the charge time.
            shieldTimer = new Timer(7);
            canShieldTimer = new Timer(15);
            phaseShotTimer = new Timer(2.5);
            chargeSoundTimer = new Timer(.5);
            chargedSoundTimer = new Timer(.25);
            dashSoundTimer = new Timer(.25);

            notAiming = true;
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Updates the player.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public override void Update(GameTime gameTime)
        {
            // The base update runs first, even when dead or phasing.
            base.Update(gameTime);

            // does nothing when dead
            if (this.body.PlayerState == PlayerState.Dead)
            {
                return;
            }

            //phasing in and out animations/states
            if (this.body.PlayerState == PlayerState.PhaseIn || this.body.PlayerState == PlayerState.PhaseOut)
            {
                //only shows up for player number 1
                if (index == Settings.GlobalPlayerOneIndex)
                {
                    // Player two never advances its phase, so if it enters PhaseOut it stays there
                    // and skips the rest of Update.
                    PhaseInOut(gameTime);
                }
            }

            //skip this method if health has run out
            else if (IsHealthZero())
            {
                // IsHealthZero also starts the phase-out, so the next frame takes the PhaseOut
                // branch above.
                return;
            }

            else if (currentLevel.CurrentGameState == Level.GameState.FADEIN ||
                    this.currentLevel.CurrentGameState == Level.GameState.FADEOUT)
            {
                return; // no weapon actions, no dying - but no input. 
            }
            
            //allows the rest methods below to execute if alive and the game is in session
            else if (!this.dying)
            {
                // The SERGUNPLUS values are written again every frame, overriding the
                // constructor's gun settings for as long as the upgrade is held.
                if (currentLevel.CurrentUpgrades.gotSERGUNPLUS)
                {
                    currentGun.bulletsPerShot = 4;
                    currentGun.timeBetweenShots = 0.1125f;
                }
                if (currentLevel.CurrentUpgrades.gotSHIELD)
                    this.Shield(gameTime);

                // At one health or fewer the character flickers red each frame.
                if (health <= 1)
                {
                    // Flickering.
                    this.FlashCharacter(1, Color.Red, .1, 10, 1);
                }

                //boost meter
                BoostMeterCheck(gameTime);

                //invincibility check and updates
                if (invincible) Invulnerability(gameTime);

                //gun update
                this.currentGun.Update(gameTime);

                // Knockback replaces input, so the player cannot steer for its 500 ms.
                if (knockBacked) KnockBack(gameTime);
                else if (!Demo) Input(gameTime);
                else DemoInput();

                //timer to see if the player has gotten out 
                //of bounds, forcing a decontainment
                if (Decontained && index == Settings.GlobalPlayerOneIndex) Decontainment(gameTime);

                //last positions (basically motion trail/blur)
                LastPositionsCalculation();

                // A player outside the camera view is moved onto player one; for player one this
                // assigns its own position.
                if (!this.body.Rectangle.Intersects(currentLevel.CameraRectangle))
                {
                    this.body.Position = currentLevel.PlayerOne.Body.Position;
                }
            }
        }

        /// <summary>
        /// Draws the character.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The shield is drawn first; the sprite's layer depth of .99 is higher than the
            // reticule's .95 and the trail's .74 and below.
            shield.Draw(spriteBatch);
            // The reticule shows only during play while the right stick is held; it is rotated to
            // the last aim angle.
            if ((!notAiming) && currentLevel.CurrentGameState == Level.GameState.GAME_IN_PROGRESS)
            {
                Texture2D reticuleTexture = this.currentLevel.ContentManager.Load<Texture2D>("Images/etc/reticule");
                spriteBatch.Draw(reticuleTexture, this.body.Position ,null, Color.White, aimingRotation, new Vector2(reticuleTexture.Width / 2, reticuleTexture.Height / 2), 1f, SpriteEffects.None, .95f);
            }
            // While knocked back, the sprite is drawn shifted by knockBackJitter on Y, which gives
            // the shake.
            if (this.texture != null && this.body.PlayerState != PlayerState.Dead)
                spriteBatch.Draw(this.texture, knockBacked ? new Vector2(this.body.Position.X, this.body.Position.Y + knockBackJitter) : body.Position, null, this.currentColor, this.body.Rotation, new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, .99f);
            
            // LastPosition Drawing.
            for (int i = 0; i < lastPositions.Count; i++)
            {
                // Each older trail copy gets a layer .01 lower than the next, e.g. index 0 at .74
                // and index 4 at .70.
                if (this.texture != null && this.body.PlayerState != PlayerState.Dead)
                    spriteBatch.Draw(this.texture, lastPositions[i], null, Color.Gray, lastRotations[i], new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, .74f - (.01f * i));
            }
        }

        public void InstantDeath()
        {
            // Only zeroes shared health; the next Update's IsHealthZero call starts the phase-out.
            health = 0;
        }

        private void Shield(GameTime gameTime)
        {
            // The cooldown runs only after the shield has dropped, and both timers advance only
            // while the SHIELD upgrade is held.
            shield.Update();
            if (shield.ShieldActive)
                if (shieldTimer.UpdateTimerAndCheck(gameTime))
                    shield.Deactivate();

            if (!this.canShield && !shield.ShieldActive)
                if (canShieldTimer.UpdateTimerAndCheck(gameTime))
                    this.canShield = true;

            // A ready shield is signalled with a green flash, except in demo mode.
            if(canShield && !Demo)
                this.FlashCharacter(10, Color.Green, .15, 3, 4);
        }

        /// <summary>
        /// calculates the last positions of the player (used for 
        /// the motion trail behind the player) 
        /// </summary>
        private void LastPositionsCalculation()
        {
            // The trail is sampled only every fourth call.
            this.lastPositionCounter++;
            if (this.lastPositionCounter >= 4)
            {
                if (this.body.PlayerState == PlayerState.Boosting)
                {
                    this.lastPositions.Add(this.body.Position);
                    this.lastRotations.Add(this.body.Rotation);
                }

                // While boosting, a sixth snapshot pushes out the oldest, so at most 5 remain.
                // Once boosting stops, one snapshot is removed per sample, so 5 copies fade over
                // 20 calls.
                if (this.lastPositions.Count > 5 ||
                    (this.body.PlayerState != PlayerState.Boosting &&
                    this.lastPositions.Count > 0))
                {
                    this.lastPositions.RemoveAt(0);
                    this.lastRotations.RemoveAt(0);
                }

                this.lastPositionCounter = 0;
            }
        }

        private void Decontainment(GameTime gameTime)
        {
            // When the countdown expires, the player dies the same way as at zero health: it
            // leaves the simulation and phases out.
            if (decontainedTimer.UpdateTimerAndCheck(gameTime))
            {
                health = 0;
                body.InSimulation = false;
                body.PlayerState = PlayerState.PhaseOut;
                this.dying = true;
                Decontained = false;
            }
        }

        private void BoostMeterCheck(GameTime gameTime)
        {
            //if getting boost recharge time
            if (wasBoosting)
            {
                // Seconds since the last boosting frame; Input sets it back to 0 on every boosting
                // frame.
                wasBoostingCheckTimer += gameTime.ElapsedGameTime.TotalSeconds;
                if (wasBoostingCheckTimer >= 1)
                {
                    wasBoostingCheckTimer = 0;
                    wasBoosting = false;
                }
            }

            //if you are neither boosting nor have boosted in the past second
            if (this.body.PlayerState != PlayerState.Boosting && !wasBoosting)
            {
                this.boostTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                // Recharge steps come every 100 ms: +0.5 below 20 and +1 from 20 up. From 10 this
                // takes 2 s to reach 20. The limit is checked before adding, so the meter can end
                // up one step above BoostLimit.
                if (this.boostTimer >= 100)
                {
                    this.boostTimer = 0;
                    if (boostMeter < currentLevel.CurrentUpgrades.BoostLimit)
                    {
                        if(boostMeter < 20)
                            boostMeter += .5f;
                        else
                            boostMeter += 1;
                    }
                }
            }
        }

        private void KnockBack(GameTime gameTime)
        {
            this.knockBackTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
            // The checks add up: between 100 and 200 ms and between 300 and 400 ms, an odd number
            // of them pass, so the jitter flips every frame. In the other windows an even number
            // pass and it holds still.
            if (this.knockBackTimer >= 100)
                this.knockBackJitter = -this.knockBackJitter;
            if (this.knockBackTimer >= 200)
                this.knockBackJitter = -this.knockBackJitter;
            if (this.knockBackTimer >= 300)
                this.knockBackJitter = -this.knockBackJitter;
            if (this.knockBackTimer >= 400)
                this.knockBackJitter = -this.knockBackJitter;
            if (this.knockBackTimer >= 500)
            {
                this.knockBackTimer = 0;
                this.knockBacked = false;
            }
            else
            {
                // The player is pushed 0.5 pixels per frame in knockBackDirection until 500 ms
                // have passed.
                this.body.Position = new Vector2(this.body.Position.X + .5f * knockBackDirection, this.body.Position.Y);
            }
        }

        private void Invulnerability(GameTime gameTime)
        {
            // Only player one's timer advances, yet it clears the shared invincible flag for both
            // players.
            if(playerNumber == 1)
                this.invulnerabilityTimer += gameTime.ElapsedGameTime.TotalSeconds;
            // Invincibility lasts 2 seconds, with a yellow flash until it ends.
            if (this.invulnerabilityTimer >= 2)
            {
                this.invulnerabilityTimer = 0;
                PlayerActor.invincible = false;
                this.StopFlashing();
            }
            else
            {
                this.FlashCharacter(.15, Color.Yellow, .075, 1, 0);
            }
        }

        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            if (!invincible)
            {
                // Bullets, enemies and negative tiles all damage the player; other bodies are
                // ignored, but the collision still returns true.
                if (body2.IsBullet || body2.CollisionNumber == (int)CollisionNumbers.Enemy || body2.CollisionNumber == (int)CollisionNumbers.NegativeTile)
                {
                    if (!godMode)
                    {
                        AudioHandler.PlaySoundEffect("playerhit");
                        health--;
                    }
                    // A hitter at or to the right of the player pushes it left (-1); otherwise it
                    // pushes right.
                    if (body2.Position.X >= this.body.Position.X)
                        knockBackDirection = -1;
                    else
                        knockBackDirection = 1;

                    // IsHealthZero starts the death phase-out itself when health has run out;
                    // otherwise knockback and invincibility begin.
                    if (IsHealthZero())
                    {
                    }
                    else
                    {
                        this.knockBacked = true;
                        invincible = true;
                    }
                }
            }
            return true;
        }

        private bool IsHealthZero()
        {
            // Clamps negative health to 0 and starts the phase-out. Update calls this every frame,
            // so the sound and setup repeat until the state leaves the normal branch.
            if (PlayerActor.health <= 0)
            {
                AudioHandler.PlaySoundEffect("playerdead");
                PlayerActor.health = 0;
                this.body.InSimulation = false;
                this.body.PlayerState = PlayerState.PhaseOut;
                this.dying = true;
                this.StopFlashing();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles input for player, taking certain actions whether or not
        /// the associated game pad key is pressed and whether or not this 
        /// player has the associated upgrade. 
        /// 
        /// Cheat mode allows the player to toggle the (Debug) display
        /// when the Y on the Xbox 360 controller is pressed, disable
        /// or enable godmode on the B button being pressed, have all
        /// upgrades on pressing X, be able to pass levels by finishing
        /// a level on A button pressing, have 100% access to keys by
        /// pressing the left stick, and to toggle the player's collision
        /// simulation on pressing the right stick. 
        /// </summary>
        /// <param name="gameTime">The amount of time between this call and the last.</param>
        private void Input(GameTime gameTime)
        {  
            // The circular dead zone makes a resting stick read exactly zero, which the != 0
            // checks below rely on.
            GamePadState gamePadState = GamePad.GetState(index, GamePadDeadZone.Circular);

            // Each player has its own previous state so presses are detected separately; Input
            // overwrites it as its last step.
            GamePadState lastGamePadState;
            if (index == Settings.GlobalPlayerOneIndex)
                lastGamePadState = Settings.OldGamePadState;
            else
                lastGamePadState = Settings.OldGamePadStateTwo;


            // The cheat buttons are edge-triggered except LeftStick, which sets the keys on every
            // frame it is held.
            if (this.cheats)
            { 
                if ((gamePadState.Buttons.Y == ButtonState.Pressed && lastGamePadState.Buttons.Y == ButtonState.Released))
                {
                    this.currentLevel.Debug = !this.currentLevel.Debug;
                }
                if ((gamePadState.Buttons.B == ButtonState.Pressed && lastGamePadState.Buttons.B == ButtonState.Released))
                {
                    godMode = !godMode;
                }

                if ((gamePadState.Buttons.X == ButtonState.Pressed && lastGamePadState.Buttons.X == ButtonState.Released))
                {
                    currentLevel.CurrentUpgrades.gotBOOST = true;
                    currentLevel.CurrentUpgrades.gotSERGUN = true;
                    currentLevel.CurrentUpgrades.gotPHASESHOT = true;
                    currentLevel.CurrentUpgrades.gotSERBOMB = true;
                    currentLevel.CurrentUpgrades.gotSHIELD = true;
                }

                if ((gamePadState.Buttons.A == ButtonState.Pressed && lastGamePadState.Buttons.A == ButtonState.Released))
                {
                    currentLevel.LevelComplete = true;
                }
                if (gamePadState.Buttons.LeftStick == ButtonState.Pressed)
                {
                    currentLevel.RedKeyFound = true;
                    currentLevel.BlueKeyFound = true;
                    currentLevel.GreenKeyFound = true;
                }
                if ((gamePadState.Buttons.RightStick == ButtonState.Pressed && lastGamePadState.Buttons.RightStick == ButtonState.Released))
                {
                    this.body.InSimulation = !this.body.InSimulation;
                }
            }

            //normal gun on right thumb stick
            if (currentLevel.CurrentUpgrades.gotSERGUN)
            {
                // Firing starts on a fresh right-trigger press and continues while the gun reports
                // shooting; centering the right stick stops it.
                if (gamePadState.ThumbSticks.Right.X != 0 ||
                    gamePadState.ThumbSticks.Right.Y != 0)
                {
                    if ((gamePadState.IsButtonDown(Buttons.RightTrigger) &&
                    !lastGamePadState.IsButtonDown(Buttons.RightTrigger)) || currentGun.shooting)
                    {
                        // Get Thumbstick Coordinates
                        currentGun.Shoot(UpdateThumbStickAngle(new Vector2(gamePadState.ThumbSticks.Right.X, gamePadState.ThumbSticks.Right.Y)));
                    }
                }
                else
                    currentGun.StopShooting();
            }

            // Boosting needs a meter of at least 20 to start but continues below 20 until the
            // meter goes negative.
            if (this.boostMeter >= 20)
                this.canBoost = true;
            else
            {
                if (!(this.body.PlayerState == PlayerState.Boosting))
                    this.canBoost = false;
            }

            // Variable to determine final direction Vector
            Vector2 stick;
            if (gamePadState.ThumbSticks.Left.X != 0 ||
                        gamePadState.ThumbSticks.Left.Y != 0)
            {
                if (body.PlayerState == PlayerState.Stopped)
                    topSpeed = Vector2.Zero;

                // Player two and god mode ignore the meter. Player two may keep boosting even when
                // its meter is negative.
                if (canBoost || godMode || index != Settings.GlobalPlayerOneIndex)
                {
                    if (gamePadState.IsButtonDown(Buttons.LeftTrigger) && currentLevel.CurrentUpgrades.gotBOOST)
                    {
                        LevelHandler.camera.ScaleScreen(3.1f, .2f);
                        
                            body.PlayerState = PlayerState.Boosting;
                            wasBoosting = true;
                            wasBoostingCheckTimer = 0;
                            // Each boosting Input call costs 0.3 of meter, so a full 20 lasts
                            // about 67 calls.
                            if (!godMode)
                                boostMeter -= .3f;
                            if (boostMeter < 0 && index == Settings.GlobalPlayerOneIndex)
                            {
                                // Once the meter drops below zero, player one falls back to normal
                                // movement.
                                body.PlayerState = PlayerState.Moving;
                                canBoost = false;
                            }
                            else
                            {
                                if (this.dashSoundTimer.UpdateTimerAndCheck(gameTime))
                                    AudioHandler.PlaySoundEffect("boost");
                            }
                        
                    }
                    else
                    {
                        body.PlayerState = PlayerState.Moving;
                    }
                }

                // Multiplier to player speed if he has boosted.
                // If not boosting, movement speed is 1.5x
                Vector2 multiplier = (this.body.PlayerState == PlayerState.Boosting) ? new Vector2(3, 3) : new Vector2(1.5f, 1.5f);

                // Invert Y Axis due to Stick design, multiply by multiplier.
                stick = new Vector2(gamePadState.ThumbSticks.Left.X, -gamePadState.ThumbSticks.Left.Y) * multiplier;

                // Update rotation.
                body.Rotation = UpdateThumbStickAngle(gamePadState.ThumbSticks.Left);

                // Update Position
                this.body.Position += stick;

                topSpeed = stick;
            }
            else
            {
                body.PlayerState = PlayerState.Stopped;
            }
           
            if (currentLevel.CurrentUpgrades.gotPHASESHOT)
            {
                // The previous frame's trigger state is used here, so both charging and release
                // are seen one frame late.
                if (lastGamePadState.IsButtonDown(Buttons.RightTrigger))
                {                        
                    //charging - orange - faint
                    if (this.phaseShotTimer.UpdateTimerAndCheck(gameTime))
                        this.releasePhaseShot = true;

                    if (!this.releasePhaseShot)
                    {
                        // Percentage is compared against 33, so the charging flash and sound begin
                        // about a third of the way through the 2.5-second charge.
                        if (this.phaseShotTimer.Percentage > 33)
                        {
                            if(this.chargeSoundTimer.UpdateTimerAndCheck(gameTime))
                                AudioHandler.PlaySoundEffect("charge");
                            this.FlashCharacter(.5, Color.Orange, .1, 1, 0);
                        }
                    }
                    //charged - orange - bright
                    else
                    {
                        if (this.chargedSoundTimer.UpdateTimerAndCheck(gameTime))
                            AudioHandler.PlaySoundEffect("charge");
                        this.FlashCharacter(.1, Color.Orange, .05, 5, 0);
                    }
                }

                // On release after a full charge, exactly one phase bullet is fired toward the
                // right stick's angle, or angle 0 when the stick is centered.
                if (!lastGamePadState.IsButtonDown(Buttons.RightTrigger) && this.releasePhaseShot)
                {
                    this.phaseShotTimer.Reset();
                    this.currentGun.StopShooting();
                    this.currentGun.isPhaseBullet = true;
                    // maximumTime is set to 0 for the single phase shot and then put back to .45f,
                    // the value the constructor gave.
                    this.currentGun.maximumTime = 0;
                    //fire bullet of charged power

                    this.currentGun.Shoot(UpdateThumbStickAngle( new Vector2(gamePadState.ThumbSticks.Right.X, gamePadState.ThumbSticks.Right.Y)));                    
                    this.currentGun.isPhaseBullet = false;
                    this.currentGun.maximumTime = .45f;
                    this.currentGun.StopShooting();
                    this.releasePhaseShot = false;
                }
                else if (!lastGamePadState.IsButtonDown(Buttons.RightTrigger))
                {
                    // Releasing before the charge completes discards it and resets the sound
                    // timers.
                    this.phaseShotTimer.Reset();
                    this.chargeSoundTimer.Reset();                    
                    this.chargedSoundTimer.Reset();
                }
            }

            //lightbombs              
            if (currentLevel.CurrentUpgrades.gotSERBOMB)
                if (lightbombs > 0)
                    if ((gamePadState.Buttons.RightShoulder == ButtonState.Pressed) &&
                        lastGamePadState.Buttons.RightShoulder != ButtonState.Pressed)
                    {
                        AudioHandler.PlaySoundEffect("lightbomb");
                        currentLevel.FreezeEnemies();
                        FinalRenderHandler.PostFlashColor(.5, Color.Yellow, 5, .05);
                        lightbombs--;
                    }

            //shield 
            if (currentLevel.CurrentUpgrades.gotSHIELD)
            {
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed &&
                        lastGamePadState.Buttons.LeftShoulder != ButtonState.Pressed)
                {
                    // The shield can only be raised once the cooldown has restored canShield and
                    // no shield is already up.
                    if (canShield)
                    {
                        if (!shield.ShieldActive)
                        {
                            AudioHandler.PlaySoundEffect("shield");
                            shield.Activate();
                            canShield = false;
                        }
                    }
                }
            }


            //pause with start button
            if (gamePadState.Buttons.Start == ButtonState.Pressed)
            {
                // Player one pauses on every frame Start is held. Player two leaves the game on a
                // fresh press by flagging itself for deletion.
                if (index == Settings.GlobalPlayerOneIndex)
                {
                    this.currentLevel.Handler.Pause();
                }
                else if (lastGamePadState.Buttons.Start != ButtonState.Pressed)
                {
                    this.currentLevel.DeletePlayerTwo = true;
                    this.body.InSimulation = false;
                }
            }

            aimingRotation = UpdateThumbStickAngle(gamePadState.ThumbSticks.Right);
            // The else belongs to the inner if, so without SERGUN notAiming keeps its last value.
            if (currentLevel.CurrentUpgrades.gotSERGUN)
            if (gamePadState.ThumbSticks.Right.X != 0 ||
                        gamePadState.ThumbSticks.Right.Y != 0)
               notAiming = false;
            else
                notAiming = true;


            // Updates Player's State.
            if (index == Settings.GlobalPlayerOneIndex)
                Settings.OldGamePadState = gamePadState;
            else
                Settings.OldGamePadStateTwo = gamePadState;
        }



        /// <summary>
        /// When true, Update drives the player with DemoInput and the Direction and boost flags
        /// below instead of the gamepad.
        /// </summary>
        bool demo = false;
        public bool Demo
        {
            get { return demo; }
            set { demo = value; }
        }

        Direction demoDirection = new Direction();
        public Direction DemoDirection
        {
            get { return demoDirection; }
            set { demoDirection = value; }
        }

        bool demoBoost = false;
        public bool DemoBoost
        {
            get { return demoBoost; }
            set { demoBoost = value; }
        }

         private void DemoInput()
        {
            // Demo moves one axis per frame at 1.5 or, with boost, 3 pixels. Its rotations (0 up,
            // 90 right, 180 down, 270 left) match UpdateThumbStickAngle's angles.
            float speed = 1.5f;
            if (demoBoost)
            {
                // Demo boost sets Boosting but never clears it, so the state stays Boosting after
                // demoBoost is turned off.
                body.PlayerState = PlayerState.Boosting;
                speed = 3f;
            }
            if (demoDirection == Direction.DOWN)
            {
                this.body.Position = new Vector2(this.body.Position.X, this.body.Position.Y + speed);
                body.Rotation = MathHelper.ToRadians(180f); 
            }
            if (demoDirection == Direction.UP)
            {
                this.body.Position = new Vector2(this.body.Position.X, this.body.Position.Y - speed);
                body.Rotation = MathHelper.ToRadians(0f); 
            }
            if (demoDirection == Direction.LEFT)
            {
                this.body.Position = new Vector2(this.body.Position.X - speed, this.body.Position.Y);
                body.Rotation = MathHelper.ToRadians(270f); 
            }
            if (demoDirection == Direction.RIGHT)
            {
                this.body.Position = new Vector2(this.body.Position.X + speed, this.body.Position.Y);
                body.Rotation = MathHelper.ToRadians(90f); 
            }

            GamePadState gamePadState = GamePad.GetState(index, GamePadDeadZone.Circular);
            // Demo input always reads and writes player one's stored state, whatever this actor's
            // index.
            GamePadState lastGamePadState = Settings.OldGamePadState;

            // A fresh Start press during the demo ends the level.
            if (gamePadState.Buttons.Start == ButtonState.Pressed && lastGamePadState.Buttons.Start == ButtonState.Released)
                currentLevel.LevelComplete = true;
            
            Settings.OldGamePadState = gamePadState;
        }

        /// <summary>
        /// Calculates the angle of the direction a thumbstick
        /// is pointing in
        /// </summary>
        /// <returns>float with direction(angle of thumbstick)</returns>
        float UpdateThumbStickAngle(Vector2 stick)
        {
            // Atan2(X, Y) measures clockwise from straight up: (0, 1) gives 0, (1, 0) gives π/2
            // and (0, -1) gives π. This matches sprite rotation, because stick Y points up.
            float angle = 0;

            // Gets normalized value (0 - 1) and resets thumbstick coordinates.
            stick.Normalize();

            // If the coordinates are anything EXCEPT 0, 0. 
            if (stick.X >= 0 || stick.X <= 0 || stick.Y >= 0 || stick.Y <= 0)
            {
                angle = (float)Math.Atan2(stick.X, stick.Y);
            }


            return angle;
        }

        #endregion

        public void RestoreStuff()
        {
            boostMeter = currentLevel.CurrentUpgrades.BoostLimit;
            // Health is 5 plus one for each health upgrade, e.g. two upgrades give 7.
            health = 5 + currentLevel.CurrentUpgrades.healthUpgradeList.Count;
            if (!currentLevel.CurrentUpgrades.gotSERBOMBPLUS)
                lightbombs = 3;
            else
                lightbombs = 4;
            canShield = true;
        }

        /// <summary>
        /// Manages updating the alpha mask to match the avatar's current phase in and phase out state.
        /// </summary>
        private void PhaseInOut(GameTime gameTime)
        {
            phaseInTimer += gameTime.ElapsedGameTime.TotalSeconds;

            // A phase lasts 5 seconds and sweeps the sprite from left to right. With a
            // 16-pixel-wide texture at 50%, columns 0 through 7 are changed.
            int phaseTime = 5; //seconds

            double percentage = phaseInTimer / phaseTime;

            if (percentage > 1)
                percentage = 1;

            if (this.body.PlayerState == PlayerState.PhaseIn)
            {
                // Columns already done are rewritten every frame; that is harmless, since they get
                // the same values.
                for (int i = 0; i < texture.Width * percentage; i++)
                {
                    for (int j = 0; j < texture.Height; j++)
                    {
                        currentTextureArray[i, j] = textureArray[i, j];
                    }
                }
            }
            else if (this.body.PlayerState == PlayerState.PhaseOut)
            {
                for (int i = 0; i < texture.Width * percentage; i++)
                {
                    for (int j = 0; j < texture.Height; j++)
                    {
                        currentTextureArray[i, j] = Color.Transparent;
                    }
                }
            }
            // The whole sprite is uploaded every frame in row-major order, the inverse of the
            // constructor's copy.
            Color[] textureColorArray = new Color[texture.Width * texture.Height];
            for (int i = 0; i < texture.Width; i++)
            {
                for (int j = 0; j < texture.Height; j++)
                {
                    textureColorArray[i + j * texture.Width] = currentTextureArray[i, j];
                }
            }
            texture.SetData(textureColorArray);

            // A phase always ends at 5 seconds, and the timer restarts for the next phase.
            if (phaseInTimer >= phaseTime)
            {
                phaseInTimer = 0;
                if (this.body.PlayerState == PlayerState.PhaseIn)
                    this.body.PlayerState = PlayerState.Stopped;
                else if (this.body.PlayerState == PlayerState.PhaseOut)
                {
                    // Clearing dying and setting Dead stops Update and Draw for this player until
                    // something outside this class revives it.
                    this.dying = false;
                    this.dead = true;
                    this.body.PlayerState = PlayerState.Dead;
                    this.currentLevel.ShowDialogText("Rebooting...", 5, false, 0);
                    // The original pixels are restored so the texture shows the full sprite again
                    // the next time it is drawn.
                    for (int i = 0; i < texture.Width; i++)
                    {
                        for (int j = 0; j < texture.Height; j++)
                        {
                            textureColorArray[i + j * texture.Width] = textureArray[i, j];
                        }
                    }
                    texture.SetData(textureColorArray);
                }
            }
        }
    }
    
}
