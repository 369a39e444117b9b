#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Base for enemies: health, hit flash, freezing, resets off camera, shooting at players and
    /// death effects; subclasses add EnemyAction.
    /// </summary>
    abstract class EnemyActorBase : BaseActor
    {
        #region Data Members

        protected int initialHealth;
        protected int health;
        protected bool invincible;

        protected Gun currentGun;
        protected Color enemyColor;

        double deathAnimationTimer;
        bool enemyStarted;
        bool hitFlash;
        double hitFlashTimer;

        bool resetting; //when the enemy is resetting it will reset every frame. Sets to false eventually
        Rectangle enemyResetRectangle; //enemies are reset out of this rectangle

        protected Animation animation;
        protected bool ignoreColorChange;

        #endregion

        #region Initialization Methods

        public EnemyActorBase(Vector2 position, Level level, int width, int height, int initialHealth, string name,
            Texture2D texture) : base(position, level, width, height)
        {
            this.initialHealth = initialHealth;
            enemyName = name;
            this.texture = texture;
            health = initialHealth;
            enemyColor = currentColor = Color.White;
            //color varbile intitialization

            //creates default gun, can me modifed in initialize method
            currentGun = new Gun(this, null, Gun.BulletType.Enemy, 10, 1, 1, false, .1f, 1, 0, false);

            initialPosition = position;
            body.CollisionNumber = (int)CollisionNumbers.Enemy; //enemy colision number

            body.OnCollision += new CollisionBody.CollisionHandler(OnCollision); //collision method

            // A 1300 by 1300 square centred on the start position; an enemy reset by Reset(false)
            // waits until player one is outside it.
            enemyResetRectangle = new Rectangle((int)initialPosition.X - 650, (int)body.Position.Y - 650, 1300, 1300); //restart rectangle

            deathEffect = new DeathEffects(texture, body, currentLevel, enemyName); //death effects

            scale = 1;

            // A frozen enemy thaws after this timer runs out; bosses and enemies that can never
            // die are not thawed here.
            frozenTimer = new Timer(4);

            lastPositions = new List<Vector2>();
            lastRotations = new List<float>();

            canHitByPhaseShot = true;
            // After a phase shot hits, more phase shot damage is ignored for 1.5 seconds.
            hitByPhaseShotTimer = new Timer(1.5);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            #region Style/Animation

            if (enemyStarted && !dying)
            {
                if (animation != null) //if an animation, then draw animation
                {
                    // Enemies that can never die keep the draw priority of their own animation;
                    // all others draw at 0.6.
                    if (animation.DrawPriority != .6f)
                    {
                        if(!canNeverDie)
                            animation.DrawPriority = .6f;
                    }

                    animation.Draw(spriteBatch, currentColor);
                }

                else if (texture != null) //if texture, draw texture
                    spriteBatch.Draw(texture, body.Position, null, currentColor, body.Rotation,
                        new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, .6f);

                #region Mirror Dash

                if (mirrorDash)
                {
                    for (int i = 0; i < lastPositions.Count; i++)
                    {
                        if (texture != null) //if texture, draw texture
                            spriteBatch.Draw(texture, lastPositions[i], null, Color.Gray, lastRotations[i],
                                new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, .49f - .01f * (i));
                    }
                }

                #endregion
            }

            #endregion

            #region Dying Method
            
            else if (dying)
            {
                //dying method. New effect class is created for every enemy.
                if(deathEffect != null)
                    deathEffect.Draw(spriteBatch, enemyName);
            }

            #endregion
        }

        #endregion

        #region Update Methods

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // During the fade in every enemy is reset at once, so each starts at its start
            // position with full health.
            if (currentLevel.CurrentGameState == Level.GameState.FADEIN) //if it just started
                Reset(true);

            #region Resetting

            // A reset that had to wait runs again every frame until player one leaves the reset
            // area.
            if (resetting) Reset(false); //resets enemy if level hasn't loaded

            #endregion

            #region Update Body

            else
            {
                if (!enemyStarted) //start method for enemy.
                {
                    if (body.Rectangle.Intersects(currentLevel.CameraRectangle))
                        StartEnemy(); //sets all enemy related varibales to true
                }
                else
                {
                    if (!dying)
                    {
                        #region Phase Shot Cooldown

                        if (!canHitByPhaseShot)
                        {
                            if (hitByPhaseShotTimer.UpdateTimerAndCheck(gameTime))
                                canHitByPhaseShot = true;
                        }

                        #endregion

                        LastPositionsCalculation();

                        #region Updating Additional Stuff

                        if (animation != null) animation.Update(gameTime);

                        if (invincible)
                            currentColor = Color.Yellow; //if invincible, tints enemy color yellow

                        if (hitFlash) //if enemy is hit, flash red
                        {
                            currentColor = Color.Red;
                            hitFlashTimer += gameTime.ElapsedGameTime.TotalSeconds;
                            //timer for hit flash
                            if (hitFlashTimer > .1)
                            {
                                hitFlashTimer = 0;
                                hitFlash = false;
                            }
                        }

                        //sets color back to normal in some cases
                        if ((!invincible && !hitFlash && !isFlashing) || dying || ignoreColorChange)
                            currentColor = enemyColor;

                        AdditionToUpdateLoop(gameTime);

                        if (isFrozen && !isBoss && !canNeverDie) //frozen timer. unfreezes enemy
                        {
                            if (frozenTimer.UpdateTimerAndCheck(gameTime))
                            {
                                if (animation != null)
                                {
                                    animation.Hold = false;
                                    animation.TurnAnimationOn();
                                }

                                isFrozen = false;
                            }
                        }

                        #endregion

                        ///if the enemy is in the camera and not frozen
                        if(body.Rectangle.Intersects(currentLevel.CameraRectangle) || isBoss)
                        {
                            // A frozen enemy holds its animation and skips EnemyAction.
                            if (isFrozen && !isBoss && !canNeverDie)
                            {
                                if (animation != null)
                                {
                                    animation.Hold = true;
                                    animation.EndAnimation();
                                }
                            }
                            else //updates some stuff
                               EnemyAction(gameTime); //calls enemy specific actions
                        }

                        else //reset code
                            Reset(true);
                    }

                    //dying logic
                    else
                        DyingAnimation(gameTime);
                }

                //updates gun
                if (currentGun != null && enemyStarted) currentGun.Update(gameTime);
            }

            #endregion
        }

        #region Last Rotation and Position Calculation

        /// <summary>
        /// Keeps track of last turns final position and rotation. Used for mirror shot effect
        /// </summary>
        private void LastPositionsCalculation()
        {
            /*If there are more that four positions to compare to (ie the enemy has gone through a full
            think loop. Then it starts the calculation*/
            lastPositionCounter++;
            if (lastPositionCounter >= 4)
            {
                if (mirrorDash)
                {
                    //adds enemy's position to list
                    lastPositions.Add(body.Position);
                    lastRotations.Add(body.Rotation);
                }

                //only gets four overload. only adds enemy's position to list if mirror dash is true.
                if (lastPositions.Count > 5 || (!mirrorDash && lastPositions.Count > 0))
                {
                    //removes enemy's position from list
                    lastPositions.RemoveAt(0);
                    lastRotations.RemoveAt(0);
                }

                //resets counter
                lastPositionCounter = 0;
            }
        }

        #endregion

        #endregion

        #region Resetting Methods

        /// <summary>
        /// Always takes the enemy out of simulation; the rest of the state is reset only when asked
        /// for now or when player one is out of the reset area.
        /// </summary>
        protected virtual void Reset(bool immediateRestart)
        {
            enemyStarted = false;
            body.InSimulation = false;

            // Only player one is checked; player two's position does not affect this.
            if (!currentLevel.PlayerOne.Body.Rectangle.Intersects(enemyResetRectangle) || immediateRestart)
            {
                if (isFrozen && !isBoss && !canNeverDie)
                {
                    frozenTimer.Reset();
                    isFrozen = false;
                    if (animation != null)
                    {
                        animation.Hold = false;
                        animation.TurnAnimationOn();
                    }
                }

                frozenTimer.Reset();

                lastPositions = new List<Vector2>();
                lastRotations = new List<float>();

                hitFlash = false;
                hitFlashTimer = 0;
                health = initialHealth;
                
                body.Position = initialPosition;
                resetting = false;

                body.UpdateRectangle();
            }
            
            else
               resetting = true;
        }

        protected virtual void StartEnemy()
        {
            body.InSimulation = true;
            enemyStarted = true;
        }

        #endregion

        #region Death Methods

        protected virtual void EnemyHitAction()
        {
        }

        protected virtual void DyingAnimation(GameTime gameTime)
        {
            #region Death Effects

            //death animation. New method is used for every enemy
            if (deathEffect != null)
                deathEffect.Update(gameTime);

            #endregion

            body.InSimulation = false;
            deathAnimationTimer += gameTime.ElapsedGameTime.TotalSeconds;

            //timer for death anim. IF it times our, sets all death varibales to false
            if (deathAnimationTimer >= 2)
            {
                deathAnimationTimer = 0;
                dying = false;
                Reset(false);
            }
        }

        #endregion

        #region Overrides/Additional Methods

        protected virtual void AdditionToUpdateLoop(GameTime gameTime)
        {
        }

        #endregion

        #region Shoot At Players Method

        bool canHitByPhaseShot;
        Timer hitByPhaseShotTimer;

        /// <summary>
        /// Creates a direction vector between enemy and player, then rotates it out
        /// </summary>
        protected void ShootAtPlayer(Gun currentGun)
        {
            Gun secondGun = new Gun(currentGun);

            Vector2 playerPosition = currentLevel.PlayerOne.Body.Position; //player one position

            Vector2 myPos = body.Position;

            #region Shoot at player one

            Vector2 directionVector = new Vector2(myPos.X - playerPosition.X, myPos.Y - playerPosition.Y);
            if (directionVector != Vector2.Zero) directionVector.Normalize(); //normalizes direction vector to get direction

            //creates a vector pointing towards the player
            float shootingAngle = (float)Math.Atan2(directionVector.X, directionVector.Y);

            currentGun.Shoot(-shootingAngle); //shoots current gun

            #endregion

            if (currentLevel.PlayerTwo != null)
            {
                playerPosition = currentLevel.PlayerTwo.Body.Position; //player two position

                myPos = body.Position;

                #region Shoot at player two

                directionVector = new Vector2(myPos.X - playerPosition.X, myPos.Y - playerPosition.Y);
                if (directionVector != Vector2.Zero) directionVector.Normalize(); //normalizes direction vector to get direction

                //creates a vector pointing towards the player
                shootingAngle = (float)Math.Atan2(directionVector.X, directionVector.Y);

                secondGun.Shoot(-shootingAngle); //shoots current gun

                #endregion
            }
        }

        #endregion

        #region On Collision Method

        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            #region Bullet Collision Method

            // A bullet with damage int.MaxValue hits even an invincible enemy.
            if (body2.IsBullet && (!invincible || body2.Damage == int.MaxValue))
            {
                #region Regular Bullet Damage

                AudioHandler.PlaySoundEffect("enemyhurt");
                
                // Ordinary bullets have damage 0 and take one point of health; bullets with damage
                // are phase shots and use the cooldown.
                if (body2.Damage == 0)
                    health--;

                #endregion

                #region Phase Shot Damage

                if (canHitByPhaseShot && body2.Damage != 0)
                {
                    health -= body2.Damage;
                    // While the cooldown runs a phase shot does no damage, but the hurt sound and
                    // hit flash still happen.
                    canHitByPhaseShot = false;
                }

                #endregion

                #region Death Stuff

                if (health <= 0)
                {
                    deathEffect = new DeathEffects(texture, body, currentLevel, enemyName);

                    if (!isBoss) AudioHandler.PlaySoundEffect("enemyexplosion");
                    else AudioHandler.PlaySoundEffect("bossdead");

                    dying = true; //sets enemy to dying if health is lesser than 0
                }

                #endregion

                hitFlash = true; //sets hit flash to true

                EnemyHitAction(); //hit action method

                return true;
            }

            #endregion

            // Returns true for every collision, bullet or not.
            return true;
        }

        #endregion

        #region MoveTo And Distance Measuring Methods

        protected Vector2 MoveToPlayer(float speed, bool moveBody)
        {
            PlayerActor player = FindClosestPlayer();

            Vector2 playerPos = player.Body.Position;

            Vector2 myPos = body.Position;

            // The vector points from the player to the enemy, so it is negated to move towards the
            // player; it stays zero when both are at one spot.
            Vector2 dif = new Vector2(myPos.X - playerPos.X, myPos.Y - playerPos.Y);
            if (dif != Vector2.Zero) dif.Normalize(); //normalizes direction vector to get direction
            if (moveBody) body.Position += -dif * speed; //moves body the direction * speed
            return dif;
        }

        protected Vector2 MoveToArea(Vector2 area, float speed, bool moveBody)
        {
            Vector2 myPos = body.Position;

            Vector2 directionVector = new Vector2(myPos.X - area.X, myPos.Y - area.Y);
            if (directionVector != Vector2.Zero) directionVector.Normalize(); //normalizes direction vector to get direction

            if (moveBody) body.Position += -directionVector * speed; //moves body the direction * speed
            return directionVector;
        }

        /// <summary>
        /// Finds the player that is the closes to the enemy
        /// </summary>
        /// <returns></returns>
        private PlayerActor FindClosestPlayer()
        {
            if (currentLevel.PlayerTwo == null) return currentLevel.PlayerOne;

            float playerOneDistance = 0; //locations of length for player one and two to this enemy
            float playerTwoDistance = 0;

            Vector2 position = body.Position;
            Vector2 playerOnePosition = currentLevel.PlayerOne.Body.Position;
            Vector2 playerTwoPosition = currentLevel.PlayerTwo.Body.Position;

            //measures distance from players to chest
            Vector2.Distance(ref position, ref playerOnePosition, out playerOneDistance);
            Vector2.Distance(ref position, ref playerTwoPosition, out playerTwoDistance);

            //determines which one is closes to the chest
            if (playerOneDistance <= playerTwoDistance)
                return currentLevel.PlayerOne;
            else
                return currentLevel.PlayerTwo;
        }

        /// <summary>
        /// Moves to location of the center of the camera. useful for boss encounters.
        /// </summary>
        protected void MoveToCenter()
        {
            // Camera position plus half of the screen size is the centre of the view, e.g.
            // (213, 120) from the camera's corner.
            Vector2 viewCentre = new Vector2(currentLevel.CameraPosition.X + Level.Width / 2, currentLevel.CameraPosition.Y + Level.Height / 2);

            Vector2 myPos = body.Position;

            Vector2 dif = new Vector2(myPos.X - viewCentre.X, myPos.Y - viewCentre.Y);
            if (dif != Vector2.Zero) dif.Normalize(); //normalizes direction vector to get direction
            // Moves one pixel per call towards the centre.
            body.Position += -dif; //moves body the direction * speed
        }
        #endregion

        protected DeathEffects deathEffect;
        private string enemyName;

        protected bool isBoss;
        protected bool canNeverDie;

        protected float scale;
        private bool frozen;

        Timer frozenTimer;

        public int InitialHealth
        {
            get { return initialHealth; }
        }

        /// <summary>
        /// Set from outside, for example by a freezing effect; it is cleared by the timer in Update
        /// or by a full Reset.
        /// </summary>
        public bool isFrozen
        {
            get { return frozen; }
            set { frozen = value; }
        }

        public int Health
        {
            get { return health; }
        }

        protected bool mirrorDash;

        List<Vector2> lastPositions;
        int lastPositionCounter;

        List<float> lastRotations;

        protected abstract void EnemyAction(GameTime gameTime);
    }
}
