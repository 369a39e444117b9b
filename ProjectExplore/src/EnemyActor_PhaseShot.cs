/*
 * Defines a six-health enemy that, on each action call, fires phase bullets at every player and
 * steps one unit away from the closest player while player one is inside a square around it.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    class EnemyActor_PhaseShot : EnemyActorBase
    {
        Timer timer;

        public EnemyActor_PhaseShot(Vector2 position, Level level)
            : base(position, level, 25, 25, 6, "PhaseShot", level.ContentManager.Load<Texture2D>("Images/actors/enemy_phaseshot"))
        {
            //animation
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_phaseshotanimation"), body, true, true, .2f);

            currentGun.maximumTime = 3;
            currentGun.isPhaseBullet = true;

            timer = new Timer(1);

            CreateChecktangle();
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            if(checktangle.Intersects(currentLevel.PlayerOne.Body.Rectangle))
            {
                // The returned vector points from the player to this enemy and is added without
                // negation, so the body retreats.
                Vector2 direction = MoveToPlayer(1, false);
                body.Position += direction;
            }

            ShootAtPlayer(currentGun);
            CreateChecktangle();
        }

        Rectangle checktangle;

        private void CreateChecktangle()
        {
            int size = 200;
            // With size 200, a body at (300, 100) gives a square spanning (200, 0) to (400, 200).
            checktangle = new Rectangle((int)body.Position.X - (size / 2), (int)body.Position.Y - (size / 2), size, size);
        }

        protected override void Reset(bool immediateRestart)
        {
            timer = new Timer(1);

            base.Reset(immediateRestart);
        }
    }
}
