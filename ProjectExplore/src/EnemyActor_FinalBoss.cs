/*
 * Runs the final boss as a chain of phases keyed to health thresholds of 75, 50, 25 and 10, each
 * one faster and adding hazards: knives, then falling stones, then laser boxes, then slow single
 * phase bullets. At 10 health it enters a second part that resets health to 50, grows a black
 * overlay and combines every hazard. A cycling shield, timed moves toward safe points near player
 * one, and the base class's spawn helpers run inside each phase. Reset rebuilds the gun and every
 * timer and despawns lasers before the base clears the spawned list.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace ProjectExplore
{
    using Knife = EnemyActor_BossKnife.Knife;
    using Stone = EnemyActor_BossDrill.FallingStone;
    using Laser = EnemyActor_BossLaser.LaserBox;

    class EnemyActor_FinalBoss : EnemyActor_BossBase
    {
        private Shield shield;
        private Timer shieldTimer;
        private Timer regenShieldTimer;

        private Timer spawnStoneTimer;
        private Timer spawnLaserTimer;

        private Timer finalShotTimer;
        private double knifeTimer;

        private Vector2 location;

        private float size;
        private Boolean partTwo;
        private Boolean notFirstShielding;

        public EnemyActor_FinalBoss(Vector2 position, Level level)
            : base(position, level, 16, 16, 100, "FinalBoss", level.ContentManager.Load<Texture2D>("Images/actors/player"))
        {
            // Safety rectangle with a margin of 0, built around the boss's own body.
            safetyRectangle = currentLevel.CreateSafetyRectangle(body, 0);
            // Burst gun: power 12, three bullets 0.15 seconds apart, a 1.5-second wait between
            // bursts, and the first burst fires immediately.
            currentGun = new Gun(this, null, Gun.BulletType.Enemy, 12, 1, 1, false, 1.5, 3, 0.15f, true);
            body.Unmoveable = true;
            body.DoesNotMoveOtherBody = true;
            bossName = "??? - WARNING - ???";
            mirrorDash = true;

            // The shield stays up for 7 seconds and comes back 15 seconds after dropping; each
            // timer advances only while its own state is current.
            shieldTimer = new Timer(7.0);
            regenShieldTimer = new Timer(15.0);
            
            spawnStoneTimer = new Timer(4.0);
            spawnLaserTimer = new Timer(5.0);
            // The shield starts off and is first raised by ShieldStuff.
            shield = new Shield(body, currentLevel, false); shield.Deactivate();
            finalShotTimer = new Timer(2.0);
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            base.EnemyAction(gameTime);

            // The phase checks are separate ifs in order, so a threshold crossed here also runs
            // the next phase's block in the same update. For example, dropping to 75 in phase One
            // runs phase Two at once.
            if (currentPhase == Phase.One && startPhaseOne)
            {
                ShieldStuff(gameTime);
                ShootAtPlayer(currentGun);
                Move(1.0f);
                SpawnKnife(gameTime, 2, ref knifeTimer);
                if (health <= 75) { currentPhase = Phase.Two; }
            }

            if (currentPhase == Phase.Two)
            {
                if (spawnStoneTimer.UpdateTimerAndCheck(gameTime))
                {
                    currentLevel.Handler.ShakeScreen(0.5, 3);
                    SpawnStone(12);
                }
                ShieldStuff(gameTime);
                Move(1.25f);
                ShootAtPlayer(currentGun);
                if (health <= 50) { currentPhase = Phase.Three; }
            }

            if (currentPhase == Phase.Three)
            {
                SpawnLaserBox(gameTime, 1, spawnLaserTimer);
                ShieldStuff(gameTime);
                Move(1.5f);
                ShootAtPlayer(currentGun);
                // HoldBack zeroes the gun timers before the switch to phase bullets.
                if (health <= 25) { currentGun.HoldBack(); currentPhase = Phase.Four; }
            }

            if (currentPhase == Phase.Four && !partTwo)
            {
                // Reconfigures the gun to single phase bullets with no wait between bursts. The
                // actual rate is set by finalShotTimer, which allows one Shoot call every 2
                // seconds.
                currentGun.isPhaseBullet = true;
                currentGun.bulletsPerShot = 1;
                currentGun.maximumTime = 0;
                SpawnLaserBox(gameTime, 1, spawnLaserTimer);
                ShieldStuff(gameTime);
                Move(1.75f);
                if (finalShotTimer.UpdateTimerAndCheck(gameTime))
                    ShootAtPlayer(currentGun);

                // At 10 health the boss becomes invincible and moves to part two with 50 health.
                // The phase stays Four, but this block no longer runs once partTwo is set.
                if (health <= 10) 
                { 
                    currentLevel.ShowDialogText("WARNING\nWARNING\nWARNING", 5, true, 0);
                    partTwo = true;
                    health = 50;
                    invincible = true;
                    if (shield.ShieldActive) shield.Deactivate();
                }
            }

            if (partTwo)
            {
                // The overlay scale grows by 0.05 each update with no limit, so after 60 updates
                // it is drawn at 3 times the texture size.
                size += 0.05f;
                currentGun.isPhaseBullet = true;
                currentGun.bulletsPerShot = 1;
                currentGun.maximumTime = 0;

                // Hazards and vulnerability wait until the warning dialog has closed.
                if (!currentLevel.ShowingText)
                {
                    invincible = false;

                    SpawnLaserBox(gameTime, 1, spawnLaserTimer);
                     if (spawnStoneTimer.UpdateTimerAndCheck(gameTime))
                     {
                        currentLevel.Handler.ShakeScreen(0.5, 3);
                        SpawnStone(12);
                    }
                    Move(1.75f);
                    if (finalShotTimer.UpdateTimerAndCheck(gameTime))
                        ShootAtPlayer(currentGun);
                    SpawnKnife(gameTime, 2, ref knifeTimer);
                }
            }
        }

        private void ShieldStuff(GameTime gameTime)
        {
            // On the first call the shield turns on at once. After that, the 7-second active timer
            // and the 15-second regen timer take turns.
            if (!notFirstShielding)
            {
                AudioHandler.PlaySoundEffect("shield");
                shield.Activate();
                notFirstShielding = true;
            }
            shield.Update();

            if (shield.ShieldActive)
                if (shieldTimer.UpdateTimerAndCheck(gameTime))
                {
                    shield.Deactivate();
                }

            if (!shield.ShieldActive)
                if (regenShieldTimer.UpdateTimerAndCheck(gameTime))
                {
                    AudioHandler.PlaySoundEffect("shield");
                    shield.Activate();
                }
        }

        private void Move(float speed)
        {
            float distanceToCurrent = 0;

            // A new target is chosen when the boss is within 10 units of the current one on both
            // axes, or when no target has been set yet (zero vector). Candidates are drawn until
            // one lies within 100 units of player one.
            if (Math.Abs(body.Position.X - location.X) < 10 && Math.Abs(body.Position.Y - location.Y) < 10 ||
                location == Vector2.Zero)
            {
                do
                {
                    location = FindSafeArea(body, 75);
                    Vector2 tempLocation = currentLevel.PlayerOne.Body.Position;
                    Vector2.Distance(ref tempLocation, ref location, out distanceToCurrent);
                } while (distanceToCurrent > 100);
            }

            else
            {
                // A call with speed 1 and false supplies only the heading used to set the
                // rotation; the second call moves the boss.
                Vector2 forwardVector = MoveToArea(location, 1.0f, false);
                body.Rotation = (float)Math.Atan2(-forwardVector.X, forwardVector.Y);

                MoveToArea(location, speed, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            shield.Draw(spriteBatch);
            // In part two, a black copy of the sprite is drawn at the growing scale, centred on
            // the body.
            if (partTwo)
                spriteBatch.Draw(texture, body.Position, null, Color.Black, body.Rotation, new Vector2(texture.Width / 2, texture.Height / 2), size, SpriteEffects.None, .4f);

            base.Draw(spriteBatch);
        }

        protected override void DyingAnimation(GameTime gameTime)
        {
            // Lasers are despawned while the spawned list still holds them, before the base
            // disposes the bodies and clears it.
            for (int i = 0; i < spawnedObjects.Count; ++i)
            {
                Laser laser = spawnedObjects[i] as Laser;
                if (laser != null)
                    laser.DespawnLasers();
            }
            currentLevel.Handler.ShakeScreen(0.1f, 1);
            base.DyingAnimation(gameTime);
        }

        protected override void Reset(bool immediateRestart)
        {
            // Done before base.Reset, which clears the spawned list.
            for (int i = 0; i < spawnedObjects.Count; ++i)
            {
                Laser laser = spawnedObjects[i] as Laser;
                if (laser != null)
                    laser.DespawnLasers();
            }

            body.Rotation = 0;
            shield.Body.Position = initialPosition;
            shield.Update();
            // Gun, shield timers and hazard timers are rebuilt with the same values as in the
            // constructor, so a retry starts from phase one's settings.
            currentGun = new Gun(this, null, Gun.BulletType.Enemy, 12, 1, 1, false, 1.5, 3, 0.15f, true);
            shield.Deactivate();
            shieldTimer = new Timer(7.0);
            regenShieldTimer = new Timer(15.0);

            spawnStoneTimer = new Timer(4.0);
            spawnLaserTimer = new Timer(5.0);

            size = 0;
            partTwo = false;
            notFirstShielding = false;

            finalShotTimer = new Timer(2.0);
            base.Reset(immediateRestart);
        }
    
    }
}
