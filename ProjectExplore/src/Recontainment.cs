#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// A wall tile that recontains a decontained player on contact and lets every other body
    /// through.
    /// </summary>
    class Recontainment : ObjectBase
    {
        public Recontainment(Vector2 position, Level level)
            : base(position, level, 80, 16)
        {
            this.texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/reconwall");

            body.OnCollision += OnCollision;

            /// Make sure the recontainment tile doesn't collide with bullets.
            body.NoCollisionWith.Add((int)CollisionNumbers.Bullet);

            currentLevel.FindNearestTile(body, true, false);
        }

        /// <summary>
        /// This returns false for every body. Only a player (collision number 1) who is currently
        /// decontained triggers the sound, the flag reset and the timer reset.
        /// </summary>
        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            /// If the recontainment tile collides with the player...
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
                if (currentLevel.PlayerOne.Decontained)
                    /// If the player is decontained, recontain him.
                    /// Also play the recontained sound effect.
                {
                    AudioHandler.PlaySoundEffect("recontained");
                    currentLevel.PlayerOne.Decontained = false;
                    // The timer is reset along with the flag, so the next decontainment starts
                    // counting from zero.
                    currentLevel.PlayerOne.DecontainedTimer.Reset();
                }

            return false;
        }
    }
}
