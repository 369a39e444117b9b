using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// A checkpoint object. When the player goes over this, it becomes the position the level restarts
    /// from, and the players' properties are restored
    /// </summary>
    class Checkpoint : ObjectBase
    {
        #region Constructor

        public Checkpoint(Vector2 position, Level currentLevel)
            : base(position, currentLevel, 16, 16)
        {
            texture = currentLevel.ContentManager.Load<Texture2D>("Images/etc/backupstation");
            body.OnCollision += OnCollision;
        }

        #endregion

        #region Methods

        public bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            // If the player is picking it up
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
            {
                // The sound plays only while no dialog text is showing, so standing on the
                // checkpoint does not replay it on every frame of contact.
                if (!currentLevel.ShowingText)
                    AudioHandler.PlaySoundEffect("recharge");
                currentLevel.ShowDialogText("Restoring Properties...\nImage Backed Up...", 4.0, false, 2);
                // Save level in case of a restart
                currentLevel.StartPosition = initialPosition;
                currentLevel.PlayerOne.RestoreStuff();
                currentLevel.PlayerOne.FlashCharacter(2.0, Color.Blue, 0.1f, 20, 2);
                // Player two is optional, so it is null-checked before being restored.
                if (currentLevel.PlayerTwo != null)
                {
                    currentLevel.PlayerTwo.RestoreStuff();
                    currentLevel.PlayerTwo.FlashCharacter(2.0, Color.Blue, 0.1f, 20, 2);
                }
            }
            // Always returns false, so the checkpoint never pushes or blocks the player.
            return false;
        }

        #endregion
    }
}
