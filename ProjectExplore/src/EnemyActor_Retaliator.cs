#region File Description
//
// Enemy object.
// This enemy will attempt to move to the player after damage is inflicted on it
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
    /// Stays static and harmless until it is damaged or touched, then chases and shoots until reset
    /// or killed.
    /// </summary>
    class EnemyActor_Retaliator : EnemyActorBase
    {
        private bool retaliating;

        private Texture2D angryTexture;
        private Texture2D normalTexture;

        public EnemyActor_Retaliator(Vector2 position, Level level) :
            base(position, level, 16, 16, 9, "Retaliator", level.ContentManager.Load<Texture2D>("Images/actors/enemy_retaliatorangry"))
        {
            normalTexture = currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_retaliatornormal");
            angryTexture = currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_retaliatorangry");
            // The base texture argument is replaced at once; the enemy starts in its calm look.
            texture = normalTexture;

            currentGun.maximumTime = 1;
            body.OnCollision += new CollisionBody.CollisionHandler(OnCollision);

            // Static until Retaliate clears it, so the calm enemy cannot be pushed or drift.
            body.IsStatic = true;
        }

        // Check for damage and retaliates, then move and shoot (if retaliating)
        protected override void EnemyAction(GameTime gameTime)
        {
            // Any health lost since the start, not just this frame's hit, keeps it retaliating
            // each update.
            if (health < initialHealth)
                Retaliate();
            if (retaliating)
            {
                MoveToPlayer(1.5f, true);
                ShootAtPlayer(currentGun);
            }
        }

        // Turns off movement and resets texture when killed
        protected override void DyingAnimation(GameTime gameTime)
        {
            // Restores the calm state so a respawn starts static and with the normal texture.
            if (retaliating)
            {
                body.IsStatic = true;
                texture = normalTexture;
                retaliating = false;
            }
            base.DyingAnimation(gameTime);
        }

        // Resets when away or reset
        protected override void Reset(bool immediateRestart)
        {
            if (retaliating)
            {
                body.IsStatic = true;
                texture = normalTexture;
                retaliating = false;
            }
            base.Reset(immediateRestart);
        }

        // Checks for collision with player - touching the Retaliator also makes it retaliate
        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            // Only bodies with collision number 1 trigger it; other collisions pass through and
            // still return true.
            if(body2.CollisionNumber==(int)CollisionNumbers.Player)
                Retaliate();
            return true;
        }

        // Retaliation movement and texture functions
        private void Retaliate()
        {
            // The sound and texture swap run once per retaliation; later calls only re-assert the
            // flags.
            if (!retaliating)
            {
                AudioHandler.PlaySoundEffect("retaliate");
                texture = angryTexture;
            }
            retaliating = true;
            body.IsStatic = false;
        }
    }
}
