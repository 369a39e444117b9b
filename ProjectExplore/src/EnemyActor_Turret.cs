/*
 * A fixed enemy that cannot die; it turns to face the player and fires its current gun, which is
 * set to a 0.1 maximum time and to push the player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectExplore
{
    class EnemyActor_Turret : EnemyActorBase
    {
        public EnemyActor_Turret(Vector2 position, Level level)
            : base(position, level, 16, 16, 9999, "Turret", level.ContentManager.Load<Texture2D>("Images/actors/enemy_turret"))
        {
            body.IsStatic = true;

            canNeverDie = true;

            ignoreColorChange = true;

            currentGun.maximumTime = .1f;
            currentGun.pushesPlayer = true;

            body.CollisionNumber = (int)CollisionNumbers.Turret;
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            Vector2 direction = MoveToPlayer(1, false);

            // Atan2(-x, y) gives 0 for a direction of (0, 1), so the unrotated sprite faces +Y.
            // For (1, 0) it gives -π/2, which rotates (0, 1) onto (1, 0).
            body.Rotation = (float)Math.Atan2(-direction.X, direction.Y);

            ShootAtPlayer(currentGun);
        }
    }
}
