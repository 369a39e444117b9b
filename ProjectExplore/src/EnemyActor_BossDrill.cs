/*
 * Drives a drill boss that charges left and right across its safety rectangle. On passing an edge
 * it jumps to a random height, turns around, shakes the screen, spawns falling stones and waits
 * out holdMoveTimer. As health drops past 75, 50 and 25, the phase rises, giving faster charges,
 * more stones and shorter waits. From 75 health on, powerMoveTimer can start a power move: an
 * invincible fast charge until endPowerMoveTimer reports done, then a stall with a still frame
 * until stallTimer reports done. Reset puts all of this state back to its starting values.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectExplore
{
    class EnemyActor_BossDrill : EnemyActor_BossBase
    {
        /// <summary>
        /// Direction of the charge: when true, each step lowers X by the intensity; when false, it
        /// raises X.
        /// </summary>
        bool facingLeft;

        /// <summary>
        /// While set, the phase moves are skipped and the charge-and-stall sequence runs instead.
        /// </summary>
        bool powerMove;
        Timer powerMoveTimer;
        Timer holdMoveTimer;

        /// <summary>
        /// Cleared on each wall hit; while false, Move only runs holdMoveTimer and sets this back
        /// once that timer reports done.
        /// </summary>
        bool canMove;

        Timer endPowerMoveTimer;

        bool stall;
        Timer stallTimer;

        public EnemyActor_BossDrill(Vector2 position, Level level)
            : base(position, level, 50, 25, 100, "BossDrill", level.ContentManager.Load<Texture2D>("Images/actors/enemy_bossdrill"))
        {
            // The drill animation starts at once and loops, with 0.05 seconds per frame.
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_bossdrillanimation"), body, true, true, 0.05f);

            bossName = "SER-D DRILL";

            safetyRectangle = currentLevel.CreateSafetyRectangle(body, 1);

            body.OnCollision += new CollisionBody.CollisionHandler(OnCollision);

            powerMoveTimer = new Timer(9);
            holdMoveTimer = new Timer(1);
            stallTimer = new Timer(3);
            endPowerMoveTimer = new Timer(6);

            canMove = true;
        }

        /// <summary>
        /// Phases are tested one after another without else, so a phase change made in one block
        /// also runs the next phase's Move in the same call. Each health threshold (75, 50, 25)
        /// raises the step size (3, 5, 7, then 9) and the rocks per wall hit (1 to 4), and swaps in
        /// a shorter holdMoveTimer (.75, .5, .25).
        /// </summary>
        protected override void EnemyAction(GameTime gameTime)
        {
            base.EnemyAction(gameTime);

            if (!powerMove)
            {

                if (currentPhase == Phase.One && startPhaseOne)
                {
                    Move(gameTime, 3, 1);
                    if (health <= 75)
                    {
                        holdMoveTimer = new Timer(.75);
                        currentPhase = Phase.Two;
                    }
                }

                if (currentPhase == Phase.Two)
                {
                    Move(gameTime, 5, 2);
                    if (health <= 50)
                    {
                        holdMoveTimer = new Timer(.5);
                        currentPhase = Phase.Three;
                    }
                }

                // From 75 health on, powerMoveTimer runs only outside a power move; once it
                // reports done, the power move begins on the next call.
                if (health <= 75)
                {
                    if (powerMoveTimer.UpdateTimerAndCheck(gameTime))
                        powerMove = true;
                }

                if (currentPhase == Phase.Three)
                {
                    Move(gameTime, 7, 3);
                    if (health <= 25)
                    {
                        holdMoveTimer = new Timer(.25);
                        currentPhase = Phase.Four;
                    }
                }

                if (currentPhase == Phase.Four)
                {
                    Move(gameTime, 9, 4);
                }
            }
            else
            {
                // The charge is invincible, at step 10 with 2 rocks per hit, until
                // endPowerMoveTimer reports done; the stall that follows leaves the boss
                // vulnerable.
                if (!stall)
                {

                    invincible = true;
                    Move(gameTime, 10, 2);

                    if (endPowerMoveTimer.UpdateTimerAndCheck(gameTime))
                    {
                        invincible = false;
                        stall = true;
                        // EndAnimation resets the counter to the first frame and Hold keeps that
                        // frame drawn, so the drill shows a still image during the stall.
                        animation.EndAnimation();
                        animation.Hold = true;
                    }
                }
                else
                {
                    if (stallTimer.UpdateTimerAndCheck(gameTime))
                    {
                        stall = false;
                        powerMove = false;
                        // Restarts the animation; Hold stays set, but it only matters while the
                        // animation is over.
                        animation.TurnAnimationOn();
                    }
                }
            }
        }

        /// <summary>
        /// Each call moves the body by intensity units along X. Once X is past the right or left
        /// edge, the body gets a random Y from Top up to, but not including, Bottom. It turns back,
        /// shakes the screen, spawns rocks, plays the hit sound and stops moving. The step below
        /// still runs in that same call. Example: right edge 600, X 602, intensity 5: the wall hit
        /// fires and X becomes 597.
        /// </summary>
        void Move(GameTime gameTime, int intensity, int rocks)
        {
            if (canMove)
            {
                if (body.Position.X > safetyRectangle.Right)
                {
                    body.Position = new Vector2(body.Position.X, random.Next(safetyRectangle.Top, safetyRectangle.Bottom));

                    body.Rotation = MathHelper.ToRadians(180);
                    facingLeft = true;
                    currentLevel.Handler.ShakeScreen(.5, 3);
                    SpawnStone(rocks);
                    canMove = false;
                    AudioHandler.PlaySoundEffect("drillbosshitwall");
                }

                if (body.Position.X < safetyRectangle.Left)
                {
                    body.Position = new Vector2(body.Position.X, random.Next(safetyRectangle.Top, safetyRectangle.Bottom));

                    body.Rotation = 0;
                    facingLeft = false;
                    currentLevel.Handler.ShakeScreen(.5, 3);
                    SpawnStone(rocks);
                    canMove = false;
                    AudioHandler.PlaySoundEffect("drillbosshitwall");
                }

                if (facingLeft)
                    body.Position = new Vector2(body.Position.X - intensity, body.Position.Y);
                else
                    body.Position = new Vector2(body.Position.X + intensity, body.Position.Y);
            }
            else if(holdMoveTimer.UpdateTimerAndCheck(gameTime))
                canMove = true;
        }

        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            return false;
        }

        /// <summary>
        /// Returns every field and timer to its constructor value, which also undoes the shorter
        /// holdMoveTimer of later phases, before the base reset runs.
        /// </summary>
        protected override void Reset(bool immediateRestart)
        {
            facingLeft = false;
            body.Rotation = 0;
            powerMove = false;
            powerMoveTimer = new Timer(9);
            holdMoveTimer = new Timer(1);
            stallTimer = new Timer(3);
            endPowerMoveTimer = new Timer(6);

            canMove = true;
            stall = false;
            base.Reset(immediateRestart);
        }

        /// <summary>
        /// A rock with the Enemy collision number that passes through enemies and tiles, cannot be
        /// pushed, and does not push the bodies it touches.
        /// </summary>
        public class FallingStone : ObjectBase
        {
            public FallingStone(Vector2 position, Level currentLevel)
                : base(position, currentLevel, 16, 16)
            {
                texture = currentLevel.ContentManager.Load<Texture2D>("Images/tiles/level1_basictile");

                body.InSimulation = true;
                body.IsStatic = false;
                body.NoCollisionWith.Add((int)CollisionNumbers.Enemy);
                body.NoCollisionWith.Add((int)CollisionNumbers.Tile);
                body.CollisionNumber = (int)CollisionNumbers.Enemy;
                body.Unmoveable = true;
                body.DoesNotMoveOtherBody = true;

                body.Rotation = MathHelper.ToRadians(10);

                ignoreCamera = true;
            }

            /// <summary>
            /// Moves 1 unit toward smaller Y on each update, and marks itself complete once it is
            /// more than 500 units from its starting position.
            /// </summary>
            public override void Update(GameTime gameTime)
            {
                base.Update(gameTime);

                body.Position = new Vector2(body.Position.X, body.Position.Y - 1);

                if (Math.Abs(body.Position.Y - initialPosition.Y) > 500)
                    complete = true;
            }

            private bool OnCollision(CollisionBody body1, CollisionBody body2)
            {
                return false;
            }
        }
    }
}
