/*
 * A four-phase boss that moves to a spot from FindSafeArea on a timer, fires one shot at the
 * player 15 frames after each warp, and spawns knives through SpawnKnife. Phases advance as health
 * falls to 75, 50 and 25, each shortening the warp and knife intervals, and entering the last two
 * raises bullet power. The nested Knife is a bullet-type object that travels 2 units per frame in
 * a fixed direction and is marked complete on leaving the camera rectangle or touching a player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// A boss that warps around the level, shoots at the player and spawns knives
    /// </summary>
    class EnemyActor_BossKnife : EnemyActor_BossBase
    {
        #region Variables

        private double warpTimer;
        private double knifeTimer;

        // Used for making sure that the shot doesn't happen on the same frame
        // that the boss warps
        private bool shoot;
        /// <summary>
        /// Frames counted since the last warp while a shot is pending; the shot fires at 15.
        /// </summary>
        private int waitingFrames;

        #endregion

        #region Constructor

        public EnemyActor_BossKnife(Vector2 position, Level level)
            : base(position, level, 40, 31, 100, "BossKnife", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_bossknife"))
        {
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_bossknifeanimation"),
                                      body, true, true, 0.10f);
            body.Unmoveable = true;
            // Starting at 99 makes the first WarpAround call warp at once, since 99 is over every
            // interval used.
            warpTimer = 99;
            currentGun.maximumTime = 0;
            currentGun.bulletPower = 10;
            bossName = "SER-B KNIFE";

            safetyRectangle = currentLevel.CreateSafetyRectangle(body, 1);
        }

        #endregion

        #region Methods

        protected override void EnemyAction(GameTime gameTime)
        {
            base.EnemyAction(gameTime);

            // Delaying the shot keeps it off the same frame as the warp.
            if (shoot)
            {
                waitingFrames++;
                if (waitingFrames >= 15)
                {
                    ShootAtPlayer(currentGun);
                    waitingFrames = 0;
                    shoot = false;
                }
            }

            // Activity updating method
            // Each phase, the boss increases in difficulty

            if (currentPhase == Phase.One && startPhaseOne)
            {
                // Phase One waits for startPhaseOne; the later phases are not gated by it.
                WarpAround(3.0f, gameTime);
                // knifeTimer is passed by ref so SpawnKnife can carry its count across frames; the
                // interval drops from 1.5 to 1.0, 0.75 and 0.3 seconds by phase.
                SpawnKnife(gameTime, 1.5f, ref knifeTimer);
                if (health <= 75)
                    currentPhase = Phase.Two;
            }

            // The phase checks are separate ifs, so a phase change also runs the next block in the
            // same frame. Example: if health falls from 80 to 20 at once, phases One, Two, Three
            // and Four all run this frame and bullet power ends at 13.
            if (currentPhase == Phase.Two)
            {
                WarpAround(2.0f, gameTime);
                SpawnKnife(gameTime, 1.0f, ref knifeTimer);
                if (health <= 50)
                {
                    currentGun.bulletPower = 11;
                    currentPhase = Phase.Three;
                }
            }

            if (currentPhase == Phase.Three)
            {
                WarpAround(1.4f, gameTime);
                SpawnKnife(gameTime, 0.75f, ref knifeTimer);
                if (health <= 25)
                {
                    currentGun.bulletPower = 13;
                    currentPhase = Phase.Four;
                }
            }

            if (currentPhase == Phase.Four)
            {
                WarpAround(1.2f, gameTime);
                SpawnKnife(gameTime, 0.3f, ref knifeTimer);
            }
        }

        private void WarpAround(float speed, GameTime gameTime)
        {
            // Elapsed seconds build up; at the phase interval the boss moves, the counter resets
            // and a delayed shot is armed.
            warpTimer += gameTime.ElapsedGameTime.TotalSeconds;
            if (warpTimer >= speed)
            {
                AudioHandler.PlaySoundEffect("knifebosswarp");
                body.Position = FindSafeArea(body, 115);
                warpTimer = 0;
                shoot = true;
            }
        }

        protected override void Reset(bool immediateRestart)
        {
            // After the base reset, restores the phase-one bullet power and the warp-at-once
            // start.
            base.Reset(immediateRestart);
            currentGun.bulletPower = 10;
            warpTimer = 99;
            knifeTimer = 0;
            waitingFrames = 0;
            shoot = false;
        }

        #endregion

        public class Knife : ObjectBase
        {
            private Direction direction;
            /// <summary>
            /// Listing the enemy number in NoCollisionWith makes the engine skip knife–enemy pairs;
            /// rotation and flipping orient the sprite by direction, with LEFT keeping the default.
            /// </summary>
            public Knife(Vector2 position, Level currentLevel, Direction direction) : base(position, currentLevel, 30, 15)
            {
                ignoreCamera = true;
                body.InSimulation = true;
                body.IsStatic = false;
                body.NoCollisionWith.Add((int)CollisionNumbers.Enemy);
                body.CollisionNumber = (int)CollisionNumbers.Bullet;
                body.IsBullet = true;
                this.direction = direction;
                texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/knife");
                if (direction == Direction.DOWN)
                {
                    body.FlipBody();
                    body.Rotation = MathHelper.ToRadians(270);
                }
                if (direction == Direction.RIGHT)
                {
                    body.Rotation = MathHelper.ToRadians(180);
                }
                if (direction == Direction.UP)
                {
                    body.FlipBody();
                    body.Rotation = MathHelper.ToRadians(90);
                }
                body.OnCollision += OnCollision;
            }

            public override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                
                // Once its rectangle no longer meets the camera rectangle, the knife is marked
                // complete.
                if (!body.Rectangle.Intersects(currentLevel.CameraRectangle))
                    complete = true;

                if (direction == Direction.LEFT)
                    body.Position = new Vector2(body.Position.X - 2, body.Position.Y);
                if (direction == Direction.RIGHT)
                    body.Position = new Vector2(body.Position.X + 2, body.Position.Y);
                if (direction == Direction.UP)
                    body.Position = new Vector2(body.Position.X, body.Position.Y - 2);
                if (direction == Direction.DOWN)
                    body.Position = new Vector2(body.Position.X, body.Position.Y + 2);
            }

            public bool OnCollision(CollisionBody body1, CollisionBody body2)
            {
                // Returning false means the engine never pushes either body for this pair, so the
                // player is not shoved by the knife.
                if (body2.CollisionNumber == (int)CollisionNumbers.Player)
                    complete = true;
                return false;
            }
        }
    }
}
