#region File Description
//
// Enemy object.
// This enemy will aim directly at the player
//
#endregion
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
    /// A stationary enemy that fires at the player and carries a shield once started. StartEnemy
    /// builds the shield only when none exists, EnemyAction updates it before shooting, Draw paints
    /// it after the enemy's own sprite, and DyingAnimation deactivates, disposes and nulls it, so
    /// the next StartEnemy after a death builds a fresh shield.
    /// </summary>
    class EnemyActor_Destroyer : EnemyActorBase
    {
        private Shield shield;
        public EnemyActor_Destroyer(Vector2 position, Level level) :
            base(position, level, 13, 13, 1, "Destroyer", level.ContentManager.Load<Texture2D>("Images/actors/enemy_destroyer"))
        {
            // Setup body and animation
            body.IsStatic = true;
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_destroyeranimation"), body, true, true, 0.2f,texture.Width,texture.Height);

            // Setup gun
            currentGun.bulletsPerShot = 1;
            currentGun.maximumTime = 0.75;
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            // The shield is null until StartEnemy runs and again after death, so every use of it
            // is guarded.
            if (shield != null)
                shield.Update();

            ShootAtPlayer(currentGun);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            if (shield != null)
                shield.Draw(spriteBatch);
        }

        protected override void DyingAnimation(GameTime gameTime)
        {
            base.DyingAnimation(gameTime);
            // The base dying animation runs first, then the shield is torn down.
            if (shield != null)
            {
                shield.Deactivate();
                shield.Dispose();
            }

            // Clearing the field is what lets StartEnemy create a new shield the next time the
            // enemy starts.
            shield = null;
        }

        protected override void StartEnemy()
        {
            base.StartEnemy();
            if (shield == null)
                shield = new Shield(body, currentLevel, false);

        }
    }
}
