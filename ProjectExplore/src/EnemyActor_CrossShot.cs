/*
 * An enemy that creeps toward the player through MoveToPlayer at 0.2 and, every half second, fires
 * four shots at 0, 90, 180 and 270 degrees.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An enemy that shoots normal bullets in the horizontal and vertical orientation
    /// and slowly moves towrds the player
    /// </summary>
    class EnemyActor_CrossShot : EnemyActorBase
    {
        #region Variables

        private Timer shotTimer;

        #endregion

        #region Constructor

        public EnemyActor_CrossShot(Vector2 position, Level level)
            : base(position, level, 32, 32, 12, "CrossShot", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_crossshot"))
        {
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_crossshotanimation"),
                                      body, true, true, 0.10f);
            currentGun.maximumTime = 0;
            shotTimer = new Timer(0.5);
        }

        #endregion

        #region Methods

        protected override void EnemyAction(GameTime gameTime)
        {
            MoveToPlayer(0.2f, true);

            if (shotTimer.UpdateTimerAndCheck(gameTime))
            {
                // Four Shoot calls in one frame make the cross pattern.
                currentGun.Shoot(MathHelper.ToRadians(0));
                currentGun.Shoot(MathHelper.ToRadians(90));
                currentGun.Shoot(MathHelper.ToRadians(180));
                currentGun.Shoot(MathHelper.ToRadians(270));
            }
        }

        protected override void Reset(bool immediateRestart)
        {
            // Replaces the timer with a fresh half-second one, so shots restart on a full delay.
            shotTimer = new Timer(0.5);
            base.Reset (immediateRestart);
        }

        #endregion
    }
}
