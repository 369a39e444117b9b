#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// The shield an enemy or a player can use.
    /// </summary>
    class Shield
    {
        private Texture2D texture;

        private CollisionBody ownerBody;

        private CollisionBody shieldBody;
        public CollisionBody Body
        {
            get { return shieldBody; }
        }
        /// <summary>
        /// Active means the body is registered in the collision engine, so Activate, Deactivate and
        /// Draw all key off InSimulation.
        /// </summary>
        public bool ShieldActive
        {
            get { return shieldBody.InSimulation; }
        }

        public Shield(CollisionBody ownerBody, Level currentLevel, bool player)
        {
            texture = currentLevel.ContentManager.Load<Texture2D>(
                "Images/actors/enemy_shield");

            this.ownerBody = ownerBody;

            /// Create a new body for the shield.
            shieldBody = new CollisionBody(currentLevel.CollisionEngine, 40, 40, ownerBody.Position);

            if (!player)
            { 
                /// Make the body's collisionNumber 5.  This makes it So that the other body cannot shoot out of it.
                shieldBody.CollisionNumber = (int)CollisionNumbers.Shield;
                // The shield ignores its own side's bodies: enemies (2) for an enemy shield and
                // the player (1) for a player shield.
                shieldBody.NoCollisionWith.Add((int)CollisionNumbers.Enemy);
            }
            else
            {
                /// Make the body's collisionNumber 6.  This makes it So that the other body cannot shoot out of it.
                shieldBody.CollisionNumber = (int)CollisionNumbers.PlayerShield;
                shieldBody.NoCollisionWith.Add((int)CollisionNumbers.Player);
            }

            /// Make the body static.
            shieldBody.IsStatic = true;

            /// Put it into simulaiton.
            shieldBody.InSimulation = true;
        }

        /// <summary>
        /// This must run every frame after the owner moves, otherwise the shield's rectangle lags
        /// behind the owner.
        /// </summary>
        public void Update()
        {
            /// Make the shield body position the same as the enemy.
            shieldBody.Position = ownerBody.Position;

            /// Update shield body.
            shieldBody.UpdateRectangle();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            /// Draw the shield.
            if(shieldBody.InSimulation)
                spriteBatch.Draw(texture, shieldBody.Position, null, Color.White, 
                    0f, new Vector2(texture.Width / 2, texture.Height / 2), 1f, SpriteEffects.None, .9f);
        }

        /// <summary>
        /// The shield is getting disposed.
        /// </summary>
        public void Dispose()
        {
            shieldBody.Dispose();
        }

        /// <summary>
        /// Deactivate the shield.
        /// </summary>
        public void Deactivate()
        {
            // The guard keeps the engine from receiving a redundant add or remove.
            if(ShieldActive)
                shieldBody.InSimulation = false;
        }

        /// <summary>
        /// Activate the shield.
        /// </summary>
        public void Activate()
        {
            if (!ShieldActive)
                shieldBody.InSimulation = true;
        }
    }
}
