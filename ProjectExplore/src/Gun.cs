/*
 * Fires bullets in bursts for an actor. The owner calls Update to advance the timers and Shoot
 * with an angle; a burst starts when the time since the last burst start reaches maximumTime, or
 * on the first call if shootImmediately is set. Within a burst the first bullet fires at once and
 * the rest every timeBetweenShots, until bulletsPerShot have fired and StopShooting resets the
 * burst. Fields are public so owners can retune a gun between shots, and the copy constructor
 * copies every field, ignoring the texture and gun scale arguments of the main constructor.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    class Gun
    {
        public enum BulletType { Player, Enemy }

        private BulletType gunBulletType;

        private BaseActor actor;
        /// <summary>
        /// Bullets fired in the current burst; compared for equality with bulletsPerShot.
        /// </summary>
        public int bulletsShot;

        /// <summary>
        /// Time since the last bullet of a burst; it advances only while shooting.
        /// </summary>
        public double shotTimer;
        /// <summary>
        /// Time since the last burst started.
        /// </summary>
        public double bulletTimer;

        public Boolean firstShotInRotation;
        public float rotation;
        public int bulletPower;
        public float bulletScale;
        public Boolean penetrates;
        public double maximumTime;
        public int bulletsPerShot;
        public Boolean shooting;
        public double timeBetweenShots;
        public Boolean shootImmediately;
        public Boolean isPhaseBullet;
        public Boolean pushesPlayer;

        public BulletType GunBulletType
        {
            get { return gunBulletType; }
        }

        public BaseActor Actor
        {
            get { return actor; }
        }

        public Gun(BaseActor actor, Texture2D texture, BulletType bulletType, int bulletPower, int bulletScale, int gunScale,
            Boolean penetrates,  double maximumTime, int bulletsPerShot, double timeBetweenShots, Boolean shootImmediately)
        {
            gunBulletType = bulletType;
            this.actor = actor;
            this.bulletPower = bulletPower;
            this.bulletScale = bulletScale;
            this.penetrates = penetrates;
            this.maximumTime = maximumTime;
            this.bulletsPerShot = bulletsPerShot;
            this.timeBetweenShots = timeBetweenShots;
            this.shootImmediately = shootImmediately;
        }

        public Gun(Gun gun)
        {
            gunBulletType = gun.GunBulletType;
            actor = gun.Actor;
            bulletsShot = gun.bulletsShot;
            shotTimer = gun.shotTimer;
            bulletTimer = gun.bulletTimer;
            firstShotInRotation = gun.firstShotInRotation;
            rotation = gun.rotation;
            bulletPower = gun.bulletPower;
            bulletScale = gun.bulletScale;
            penetrates = gun.penetrates;
            maximumTime = gun.maximumTime;
            bulletsPerShot = gun.bulletsPerShot;
            shooting = gun.shooting;
            timeBetweenShots = gun.timeBetweenShots;
            shootImmediately = gun.shootImmediately;
            isPhaseBullet = gun.isPhaseBullet;
            pushesPlayer = gun.pushesPlayer;
        }

        /// <summary>
        /// This is the only place the timers advance, so without Update no new burst starts after
        /// the first.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            bulletTimer += gameTime.ElapsedGameTime.TotalSeconds;
            if (shooting) shotTimer += gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Delays the next burst by a full maximumTime.
        /// </summary>
        public void HoldBack()
        {
            bulletTimer = 0;
            shotTimer = 0;
        }

        public void Shoot(float angle)
        {
            rotation = angle;
            // Rotating (0,-1) by the angle and scaling by 5 gives the bullet velocity. Angle 0
            // gives (0,-5), and the bullet spawns 10 units away along it.
            Vector2 direction = new Vector2(0, -1);
            Matrix matrix = Matrix.CreateRotationZ(rotation);
            Vector2 tempDirection = Vector2.Transform(direction, matrix);
            Vector2 bulletDirection = new Vector2(tempDirection.X * 5, tempDirection.Y * 5);

            // Starting a burst also makes its first bullet fire on this same call.
            if ((bulletTimer >= maximumTime) || shootImmediately)
            {
                shooting = true;
                bulletTimer = 0;
                shootImmediately = false;
                firstShotInRotation = true;
            }

            if (shooting)
            {
                if (shotTimer >= timeBetweenShots || firstShotInRotation)
                {
                    firstShotInRotation = false;
                    bulletsShot++;
                    if (!isPhaseBullet)
                        actor.currentLevel.bulletList.Add(new Bullet(actor.currentLevel, this, actor.Body.Position + (bulletDirection * 2),
                        bulletDirection, bulletPower, bulletScale, penetrates, pushesPlayer));
                    else actor.currentLevel.bulletList.Add(new PhaseBullet(actor.currentLevel, this, actor.Body.Position + (bulletDirection * 2),
                        bulletDirection, bulletPower, bulletScale));
                    // With the final boss gun (three bullets, 0.15 s apart), bullets leave at
                    // about 0, 0.15 and 0.30 s; the next burst needs bulletTimer, reset when the
                    // burst began, to reach 1.5.
                    if (bulletsShot == bulletsPerShot)
                    {
                        StopShooting();
                    }
                    shotTimer = 0;
                }
            }
        }

        public void StopShooting()
        {
            bulletsShot = 0;
            shooting = false;
            shotTimer = 0;
        }
    }
}
