#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// This class gets instantiated when a gun shoots.
    /// </summary>
    class Bullet
    {
        private bool hitObject;
        public bool HitObject
        {
            get { return hitObject; }
        }

        protected CollisionBody body;
        public CollisionBody Body
        {
            get { return body; }
        }

        /// <summary>
        /// The reference to the gun that created it.
        /// </summary>
        private Gun gun;

        protected Texture2D texture;

        private Vector2 bulletVelocity;

        /// <summary>
        /// The power of the bullet.
        /// </summary>
        private int bulletPower;

        private float scale;
        private bool penetrates;

        bool alternateColor;
        double colorTimer;
        Level currentLevel;

        bool pushesPlayer;

        public Bullet(Level currentLevel, Gun gun, Vector2 position, Vector2 bulletVelocity, int bulletPower, float scale, bool penetrates,
            bool pushesPlayer)
        {
            this.bulletPower = bulletPower;
            this.gun = gun;
            this.bulletVelocity = bulletVelocity;
            this.scale = scale;
            this.penetrates = penetrates;

            this.currentLevel = currentLevel;

            // A 6x6 hit box no matter what draw scale is used.
            body = new CollisionBody(currentLevel.CollisionEngine, 6, 6, position);
            body.InSimulation = true;
            body.IsBullet = true;
            body.CollisionNumber = (int)CollisionNumbers.Bullet;
            // Bullets (number 3) ignore each other.
            body.NoCollisionWith.Add((int)CollisionNumbers.Bullet);
            body.OnCollision += OnCollision;

            /// If the gun is a player gun, it shouldn't collide with the player at all.
            /// The player gun/bullet should only collide with enemies.
            if (gun.GunBulletType == Gun.BulletType.Player)
            {
                // Player bullets skip the player (1) and the player shield (6), so they can leave
                // the shield.
                body.NoCollisionWith.Add((int)CollisionNumbers.Player);
                body.Tag = "PlayerBullet";
                body.NoCollisionWith.Add((int)CollisionNumbers.PlayerShield);
            }

            /// If the gun is an enemy gun, it only collides with moving and static objects.
            else if (gun.GunBulletType == Gun.BulletType.Enemy)
            {
                // Enemy bullets skip enemies (2) and enemy shields (5), so enemies can shoot out
                // of their own shield.
                body.NoCollisionWith.Add((int)CollisionNumbers.Enemy);
                body.NoCollisionWith.Add((int)CollisionNumbers.Shield);
            }

            /// Play the player or enemy sound effects for being shot.
            if(gun.GunBulletType == Gun.BulletType.Player)
                AudioHandler.PlaySoundEffect("playershoot");
            else
                AudioHandler.PlaySoundEffect("enemyshoot");

            texture = currentLevel.ContentManager.Load<Texture2D>("Images/etc/bullet");

            this.pushesPlayer = pushesPlayer;
        }

        /// <summary>
        /// Update bullet.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            /// Create a rectangle surrounding the current screen.
            Rectangle cameraRect = currentLevel.CameraRectangle;
            // The 25-pixel grow is added only on the left and top, because X and Y move back by
            // the same amount that Width and Height grow.
            cameraRect.Width += 25;
            cameraRect.Height += 25;
            cameraRect.X -= 25;
            cameraRect.Y -= 25;

            /// If the bullet flies out of the screen, he no longer is needed. 
            if (!body.Rectangle.Intersects(cameraRect))
                hitObject = true;

            // Adds 20 degrees of spin every update, independent of elapsed time.
            body.Rotation += MathHelper.ToRadians(20f);

            /// Move the bullet.
            body.Position += bulletVelocity * bulletPower / 20f;

            /// Update color timer.
            colorTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            /// Draw the bullet.
            if(gun.GunBulletType == Gun.BulletType.Player)
                spriteBatch.Draw(texture, Body.Position, null, alternateColor ? Color.CornflowerBlue : Color.Yellow, body.Rotation,
                    new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, .75f);
            else
                spriteBatch.Draw(texture, Body.Position, null, alternateColor ? Color.Red : Color.Purple, body.Rotation,
                    new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, .75f);

            /// Indicate to the bullet it needs to change colors.
            if (colorTimer >= 50)
            {
                colorTimer = 0;
                alternateColor = !alternateColor;
            }
        }

        /// <summary>
        /// When the bullet collides with anything.
        /// </summary>
        private bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            /// If the bullet penetrates anything, don't destroy it, otherwise, destroy it.
            if (penetrates)
                return false;
            else
            {
                // A non-penetrating bullet is flagged for removal. It pushes the other body only
                // when pushesPlayer asks for a collision response.
                hitObject = true;
                if (pushesPlayer)
                    return true;
                return false;
            }
        }
    }
}
