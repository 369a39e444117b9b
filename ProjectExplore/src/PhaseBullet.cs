/*
 * A bullet with a 24x24 body that plays its own sound when created. Its damage is 5, or
 * Int32.MaxValue once the phase-shot-plus upgrade is owned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class PhaseBullet : Bullet
    {
        public PhaseBullet(Level currentLevel, Gun gun, Vector2 position, Vector2 bulletVelocity, int bulletPower, float scale)
            : base(currentLevel, gun, position, bulletVelocity, bulletPower, 1, true, false)
        {
            texture = currentLevel.ContentManager.Load<Texture2D>("Images/etc/penetratorshot");
            body.Width = 24;
            body.Height = 24;

            if (!currentLevel.CurrentUpgrades.gotPHASESHOTPLUS)
                body.Damage = 5;
            else
                body.Damage = Int32.MaxValue;

            AudioHandler.PlaySoundEffect("phaseshot");
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // After the base draw, three half-scale copies of the texture are drawn in red, green
            // and blue. They sit 10 units right-below, left-below and above the body position,
            // each turning with the body around the texture's centre.
            spriteBatch.Draw(texture, new Vector2(body.Position.X + 10, body.Position.Y + 10), null,
                Color.Red, body.Rotation, new Vector2(texture.Width / 2, texture.Height / 2), .5f, SpriteEffects.None, .6f);
            spriteBatch.Draw(texture, new Vector2(body.Position.X - 10, body.Position.Y + 10), null,
                Color.Green, body.Rotation, new Vector2(texture.Width / 2, texture.Height / 2), .5f, SpriteEffects.None, .6f);
            spriteBatch.Draw(texture, new Vector2(body.Position.X, body.Position.Y - 10), null,
                Color.Blue, body.Rotation, new Vector2(texture.Width / 2, texture.Height / 2), .5f, SpriteEffects.None, .6f);
            
        }
    }
}
