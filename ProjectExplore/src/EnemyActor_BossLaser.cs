#region File Description
//
// Enemy object.
// This enemy will aim directly at the player
//
#endregion
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ProjectExplore
{
    /// <summary>
    /// Four-phase boss: phases change at health 85, 50 and 25 out of 100, adding more laser boxes
    /// each phase and moving faster.
    /// </summary>
    class EnemyActor_BossLaser : EnemyActor_BossBase
    {
        // Laser box spawn timer
        private Timer spawnLaserTimer;

        // Moving invincibility timers
        private Timer moveTimer;
        /// <summary>
        /// moveTimer counts the rest time between dashes; movingTimer counts the dash length while
        /// invincible.
        /// </summary>
        private Timer movingTimer;

        // If the enemy is invincible while moving
        private bool moving;

        // Direction to move
        private Vector2 movement;

        // Constructor for Boss Laser
        public EnemyActor_BossLaser(Vector2 position, Level level) :
            base(position, level, 20, 40, 100, "BossLaser", level.ContentManager.Load<Texture2D>("Images/actors/enemy_bosslaser"))
        {
            // Basic settings
            body.DoesNotMoveOtherBody = true;
            mirrorDash = true;
            body.NoCollisionWith.Add((int)CollisionNumbers.Tile);
            // Unmoveable plus DoesNotMoveOtherBody keeps collisions from pushing the boss or the
            // player around.
            body.Unmoveable = true;

            // Setup gun
            currentGun.maximumTime = 2;
            // Each shot is a burst of 3 bullets, 0.2 apart, at power 10.
            currentGun.bulletsPerShot = 3;
            currentGun.timeBetweenShots = 0.2f;
            currentGun.bulletPower = 10;

            // Boss name
            bossName = "SER-A PROTO";

            // Create a rectangle for the boss to not go into unless in final phase
            safetyRectangle = currentLevel.CreateSafetyRectangle(body, 1);

            // Setup timers
            spawnLaserTimer = new Timer(5);
            moveTimer = new Timer(3);
            movingTimer = new Timer(5);

        }

        protected override void EnemyAction(GameTime gameTime)
        {
            // The base update runs first so startPhaseOne and the phase state are current before
            // the checks below.
            base.EnemyAction(gameTime);

            // Phase 1, shoot and move around
            if (currentPhase == Phase.One && startPhaseOne)
            {
                ShootAtPlayer(currentGun);
                Move(gameTime, 2);
                
                // Change to Phase 2
                if (!(health > 85))
                {
                    // The phase blocks are separate ifs, not else-ifs, so a phase change takes
                    // effect in the same frame.
                    currentPhase = Phase.Two;
                }
            }

            // Phase 2, shoot, move, and boxes
            if (currentPhase == Phase.Two)
            {
                ShootAtPlayer(currentGun);
                Move(gameTime, 2f);

                // The last argument is the shared timer; each later phase passes a higher count
                // with the same timer.
                SpawnLaserBox(gameTime, 1, spawnLaserTimer);

                // Change to Phase 3
                if (!(health > 50))
                {
                    currentPhase = Phase.Three;
                }
            }

            // Phase 3, shoot, move, boxes
            if (currentPhase == Phase.Three)
            {
                ShootAtPlayer(currentGun);
                Move(gameTime, 2.5f);

                SpawnLaserBox(gameTime, 2, spawnLaserTimer);

                // Change to Phase 4
                if (!(health > 25))
                {
                    currentPhase = Phase.Four;
                }
            }

            // Phase 4, shoot, move, boxes
            if (currentPhase == Phase.Four)
            {
                ShootAtPlayer(currentGun);
                Move(gameTime, 3);

                SpawnLaserBox(gameTime, 3, spawnLaserTimer);
            }
        }

        // Enemy movement, including invincibility
        private void Move(GameTime gameTime, float intensity)
        {
            // Movement enforcing - if it goes in a wall, just bounce away
            if (!body.Rectangle.Intersects(safetyRectangle))
            {
                // Leaving the safety rectangle forces the movement back toward it on that axis,
                // with a random sideways part.
                Direction bounceDirection = currentLevel.GetDirectionFromRectangle(body, safetyRectangle);
                if (bounceDirection == Direction.UP)
                    movement = new Vector2(Level.RandomDirection().X, 1);
                if (bounceDirection == Direction.DOWN)
                    movement = new Vector2(Level.RandomDirection().X, -1);
                if (bounceDirection == Direction.RIGHT)
                    movement = new Vector2(-1, Level.RandomDirection().Y);
                if (bounceDirection == Direction.LEFT)
                    movement = new Vector2(1, Level.RandomDirection().Y);
            }

            // If the boss is not already invincible, start invincibility
            if (!moving)
            {
                // The boss dashes only while invincible; between dashes it stands still for the
                // moveTimer period.
                if (moveTimer.UpdateTimerAndCheck(gameTime))
                {
                    invincible = true;
                    moving = true;
                    movement = Level.RandomDirection();
                }
            }
            // Continue movement and invincibility
            else
            {
                // Intensity scales the step each frame, so a dash in phase 4 covers 1.5 times the
                // distance of one in phase 1.
                body.Position += movement * intensity;
                if (movingTimer.UpdateTimerAndCheck(gameTime))
                {
                    // Turn off movements
                    invincible = false;
                    moving = false;
                }
            }
        }

        protected override void Reset(bool immediateRestart)
        {
            // Reset movements
            spawnLaserTimer = new Timer(5);
            moveTimer = new Timer(3);
            movingTimer = new Timer(5);
            // Fresh timers and moving cleared so a restart begins in the rest state; invincible is
            // not cleared here.
            moving = false;

            for (int i = 0; i < spawnedObjects.Count; i++)
            {
                // spawnedObjects holds only LaserBox instances here; any other type in it would
                // throw on the cast.
                LaserBox laser = (LaserBox)spawnedObjects[i];
                laser.DespawnLasers();
            }

            base.Reset(immediateRestart);
        }

        protected override void DyingAnimation(GameTime gameTime)
        {
            // Lasers are despawned before the base dying logic so no cross lingers after the boss
            // dies.
            for (int i = 0; i < spawnedObjects.Count; i++)
            {
                LaserBox laser = (LaserBox)spawnedObjects[i];
                laser.DespawnLasers();
            }
            base.DyingAnimation(gameTime);
        }


        // Boss laser box class
        public class LaserBox : ObjectBase
        {
            // Timer to decide when to end the laser box
            private Timer endTimer;

            // Horiztonal and vertical lasers (cross shape)
            private Laser horizontalLaser;
            /// <summary>
            /// Two bodies of 1000 by 25 cross at the box, one rotated 90 degrees, to form a cross.
            /// </summary>
            private Laser verticalLaser;

            // Timer until the laser shoots
            private Timer spawnLaserTimer;

            // Bool for spawning the lasers
            private bool laserSpawned;

            // Bool for if it's moving around
            private bool notMoving;

            // Random direction the box moves at
            private Vector2 direction;

            // Basic constructor
            public LaserBox(Vector2 position, Level currentLevel)
                : base(position, currentLevel, 25, 25)
            {
                animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/objects/laserboxanimation"), body, true, true, 0.1f);
                // No collision (except for player bullets)
                body.InSimulation = true;
                // It is dynamic but unmoveable, so it drifts by its own steps yet cannot be
                // pushed.
                body.IsStatic = false;
                body.Unmoveable = true;
                // Collision number 2 matches the number the lasers ignore, so the box and its
                // lasers do not collide.
                body.CollisionNumber = (int)CollisionNumbers.Enemy;
                body.Unmoveable = true;
                ignoreCamera = true;

                // Setup timers
                endTimer = new Timer(5);
                // The box drifts for 2 time units, then freezes and fires; with endTimer at 5, the
                // cross lasts about 3.
                spawnLaserTimer = new Timer(2);

                // Direction to travel in
                direction = Level.RandomDirection();

                // Make sure lasers are in front of all other drawn items besides text
                DrawPriority += 0.1f;

                // Settings for normal behavior
                body.DoesNotMoveOtherBody = true;
            }

            /// <summary>
            /// The box drifts a quarter of a random direction each frame until its lasers spawn.
            /// </summary>
            public override void Update(GameTime gameTime)
            {
                // Timer for laser spawning
                if (!laserSpawned)
                    if (spawnLaserTimer.UpdateTimerAndCheck(gameTime))
                        SpawnLasers();

                // Movement for box
                if(!notMoving)
                    body.Position += direction / 4;

                // Update lasers
                if (laserSpawned)
                {
                    verticalLaser.Update(gameTime);
                    horizontalLaser.Update(gameTime);

                }

                // End timer - end box after this
                if (endTimer.UpdateTimerAndCheck(gameTime))
                {
                    // endTimer can fire only after the 2 unit spawn timer, so both lasers exist by
                    // the time they are marked complete.
                    complete = true;
                    horizontalLaser.Complete = true;
                    verticalLaser.Complete = true;
                }

                // Runs last so the base update sees the complete flag set in this frame.
                base.Update(gameTime);
            }

            /// <summary>
            /// Lasers are drawn before the box so the box shows on top of its own cross.
            /// </summary>
            public override void Draw(SpriteBatch spriteBatch)
            {
                // Draw lasers first so they stay in back
                if (laserSpawned)
                {
                    horizontalLaser.Draw(spriteBatch);
                    verticalLaser.Draw(spriteBatch);
                }

                // Draw box
                base.Draw(spriteBatch);
            }

            private void SpawnLasers()
            {
                AudioHandler.PlaySoundEffect("laserexplode",true);

                // Create lasers as half a cross each
                horizontalLaser = new Laser(body.Position, currentLevel, this);
                verticalLaser = new Laser(body.Position, currentLevel, this);

                // Rotate so they intersect
                verticalLaser.Body.FlipBody();
                // The vertical half is flipped and then turned 90 degrees so its long side runs up
                // and down.
                verticalLaser.Body.Rotation = MathHelper.ToRadians(90);

                // Prepare for boom
                laserSpawned = true;
                animation.Hold = true;
                // Holds on the last frame of the box animation while the lasers are active.
                animation.EndAnimation();

                // Movements
                notMoving = true;
            }

            // Get rid of lasers
            public void DespawnLasers()
            {
                // Null checks let this run on a box whose lasers never spawned or were already
                // removed.
                if (horizontalLaser != null)
                {
                    horizontalLaser.Body.Dispose();
                    horizontalLaser = null;
                }

                if (verticalLaser != null)
                {
                    verticalLaser.Body.Dispose();
                    verticalLaser = null;
                }

                laserSpawned = false;
            }

            // Small half laser class - straight line that's long and thin
            private class Laser : ObjectBase
            {
                // Colors
                private bool colorSwitch;
                /// <summary>
                /// Swaps the tint every 0.1 time units to make the beam flash.
                /// </summary>
                private Timer colorTimer;

                // Reference to spawn box
                private LaserBox myBox;

                // Basic constructor
                public Laser(Vector2 position, Level currentLevel, LaserBox box)
                    : base(position, currentLevel, 1000, 25)
                {
                    // Setup stuff
                    texture = currentLevel.ContentManager.Load<Texture2D>("Images/etc/laser");
                    body.DoesNotMoveOtherBody = true;
                    body.InSimulation = true;
                    body.IsStatic = true;
                    // Ignores enemies, its own box and the boss among them, and the tile-numbered
                    // bodies, which include electric PCs.
                    body.NoCollisionWith.Add((int)CollisionNumbers.Enemy);
                    body.NoCollisionWith.Add((int)CollisionNumbers.Tile);
                    body.CollisionNumber = (int)CollisionNumbers.Enemy;
                    body.Unmoveable = true;
                    ignoreCamera = true;

                    // Colors
                    colorTimer = new Timer(0.1);

                    myBox = box;
                }

                public override void Update(GameTime gameTime)
                {
                    // Color switching
                    if (colorTimer.UpdateTimerAndCheck(gameTime))
                        colorSwitch = !colorSwitch;
                    if (colorSwitch)
                        tintColor = Color.Yellow;
                    else
                        tintColor = Color.Pink;

                    base.Update(gameTime);
                }
            }
        }
    }
}
