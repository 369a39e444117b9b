/*
 * Places an 80-by-16 wall object, snapped to the nearest tile, that bullets pass through. On the
 * first player contact it marks player one as decontained, plays a sound and shows a timed
 * warning.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    class Decontainment : ObjectBase
    {
        public Decontainment(Vector2 position, Level level)
            : base(position, level, 80, 16)
        {
            texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/deconwall");
            body.OnCollision += new CollisionBody.CollisionHandler(OnCollision);
            body.NoCollisionWith.Add((int)CollisionNumbers.Bullet);
            currentLevel.FindNearestTile(body, true, false);
        }

        /// <summary>
        /// Only a body with the player collision number counts. The flag checked and set is always
        /// player one's, so the warning fires once whichever player touches first.
        /// </summary>
        private Boolean OnCollision(CollisionBody body1, CollisionBody body2)
        {
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
            {
                if (!currentLevel.PlayerOne.Decontained)
                {
                    AudioHandler.PlaySoundEffect("decontained");
                    currentLevel.PlayerOne.Decontained = true;
                    currentLevel.ShowDialogText("Decontained Area\nCrushing Atmosphere in\n60 Seconds..", 3, false, 2);
                }
            }
            return false;
        }
    }
}
