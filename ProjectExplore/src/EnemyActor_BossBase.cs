/*
 * Shared behaviour for boss enemies: a phase field that starts at Start, a list of spawned hazards
 * that the boss updates, draws and disposes itself, and helpers that spawn knives, stones and
 * laser boxes inside a safety rectangle a subclass assigns. Each update runs the spawned objects
 * first. On the Start frame it plays boss music, shows the boss name and keeps the boss invincible
 * until the dialog closes, after which subclasses run their phases. Death and reset both dispose
 * every spawned body and clear the list, so a subclass must finish with its spawned objects before
 * calling the base.
 */
using System;
using System.Collections.Generic;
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

    abstract class EnemyActor_BossBase : EnemyActorBase
    {
        protected Phase currentPhase;
        protected String bossName;

        protected Random random;
        /// <summary>
        /// Bounds used for random spawn points and safe-area searches; it stays the default zero
        /// rectangle unless a subclass sets it.
        /// </summary>
        protected Rectangle safetyRectangle;
        protected List<ObjectBase> spawnedObjects;

        /// <summary>
        /// Set once the intro dialog has closed; subclasses wait for it before running phase one.
        /// </summary>
        protected Boolean startPhaseOne;

        public EnemyActor_BossBase(Vector2 position, Level level, int width, int height, int initialHealth,
            String name, Texture2D texture)
            : base(position, level, width, height, initialHealth, name, texture)
        {
            spawnedObjects = new List<ObjectBase>();
            currentPhase = Phase.Start;
            isBoss = true;
            random = new Random();
            // Ignores bodies with collision number 999, the number the Wall enemy gives itself, so
            // the boss is not blocked by those walls.
            body.NoCollisionWith.Add(999);
            currentLevel.Boss = this;
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            // An index loop re-reads Count on every pass, so it does not throw if the list changes
            // size during the pass, as foreach would.
            for (int i = 0; i < spawnedObjects.Count; ++i)
                spawnedObjects[i].Update(gameTime);

            if (currentPhase == Phase.Start)
            {
                // The music track is offset by the level number, so level 2 plays track 12.
                AudioHandler.PlayImmediately(10 + (currentLevel.LevelNumber));
                if (currentLevel.PlayerTwo != null)
                    currentLevel.PlayerTwo.Body.Position = currentLevel.PlayerOne.Body.Position;
                currentLevel.ShowDialogText(bossName, 5, true, 0);
                currentPhase = Phase.One;
                invincible = true;
                currentLevel.FightingBoss = true;
            }

            // Runs only until the intro text has closed. It then drops invincibility and resets
            // the gun's burst state so the first phase starts from a clean gun.
            if (!startPhaseOne)
                if (!currentLevel.ShowingText)
                {
                    invincible = false;
                    currentGun.StopShooting();
                    startPhaseOne = true;
                }

            // Health 11 to 25 flashes purple at a 0.1 interval; 10 or less flashes twice as fast.
            if (health <= 25 && health > 10)
                FlashCharacter(1, Color.Purple, .1f, 10, 0);
            else if (health <= 10)
                FlashCharacter(1, Color.Purple, .05f, 20, 0);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (var currentSpawn in spawnedObjects)
                currentSpawn.Draw(spriteBatch);

            base.Draw(spriteBatch);
        }

        protected override void DyingAnimation(GameTime gameTime)
        {
            deathEffect.Update(gameTime);
            body.InSimulation = false;

            // Guards the music stop and the victory dialog so they happen once, although this
            // method runs on every dying frame.
            if (!currentLevel.LevelComplete)
            {
                AudioHandler.StopImmediately();
                currentLevel.ShowDialogText("Major Enemy Defeated...\n...\nMission Complete.", 10, true, 0);
            }
            currentLevel.LevelComplete = true;

            foreach (var currentSpawn in spawnedObjects)
                currentSpawn.Body.Dispose();

            spawnedObjects.Clear();
        }

        protected override void Reset(bool immediateRestart)
        {
            base.Reset(immediateRestart);
            currentPhase = Phase.Start;
            startPhaseOne = false;

            // Restores level music only if a boss fight had actually started.
            if (currentLevel.FightingBoss)
                currentLevel.PlayMusic();
            currentLevel.FightingBoss = false;

            foreach (var currentSpawn in spawnedObjects)
                currentSpawn.Body.Dispose();

            spawnedObjects.Clear();
        }

        /// <summary>
        /// Picks a random point in the safety rectangle whose body-sized box misses a square of
        /// side safetyAmount centred on each player and overlaps the camera rectangle. For example,
        /// with safetyAmount 50 and player one at (200,100), the excluded square spans x 175 to 225
        /// and y 75 to 125. Without a player two, both squares are player one's.
        /// </summary>
        protected Vector2 FindSafeArea(CollisionBody body, int safetyAmount)
        {
            Rectangle onePlayer = new Rectangle((int)currentLevel.PlayerOne.Body.Position.X - (safetyAmount / 2),
                (int)currentLevel.PlayerOne.Body.Position.Y - (safetyAmount / 2), safetyAmount, safetyAmount);
            Rectangle twoPlayer = onePlayer;
            if (currentLevel.PlayerTwo != null)
                twoPlayer = new Rectangle((int)currentLevel.PlayerTwo.Body.Position.X - (safetyAmount / 2),
                    (int)currentLevel.PlayerTwo.Body.Position.Y - (safetyAmount / 2), safetyAmount, safetyAmount);

            Vector2 possiblePosition;
            Rectangle positonRectangle;
            int currentCount = 0;
            do
            {
                currentCount++;

                // After 250000 tries, or whenever player one is outside the safety rectangle,
                // player one is moved to the body's position and the exclusion squares are rebuilt
                // there. The counter is never reset, so past 250000 this happens on every try.
                if (currentCount >= 250000 || !currentLevel.PlayerOne.Body.Rectangle.Intersects(safetyRectangle))
                {
                    currentLevel.PlayerOne.Body.Position = body.Position;
                    currentLevel.PlayerOne.Body.UpdateRectangle();
                    currentLevel.CreateCameraRectangle();
                    onePlayer = new Rectangle((int)currentLevel.PlayerOne.Body.Position.X - (safetyAmount / 2),
                        (int)currentLevel.PlayerOne.Body.Position.Y - (safetyAmount / 2), safetyAmount, safetyAmount);
                    twoPlayer = onePlayer;
                }

                // Random.Next excludes its upper bound, so the coordinates fall in [Left, Right)
                // and [Top, Bottom).
                possiblePosition = new Vector2(random.Next(safetyRectangle.Left, safetyRectangle.Right),
                        random.Next(safetyRectangle.Top, safetyRectangle.Bottom));

                positonRectangle = new Rectangle((int)possiblePosition.X - (body.Width / 2),
                    (int)possiblePosition.Y - (body.Height / 2), body.Width, body.Height);
            } while (!(!(onePlayer.Intersects(positonRectangle) || twoPlayer.Intersects(positonRectangle)))
                || !(positonRectangle.Intersects(currentLevel.CameraRectangle)));

            return possiblePosition;
        }

        /// <summary>
        /// The caller owns the timer through ref. Each time it reaches speed seconds, four knives
        /// spawn 20 units from the boss, each flying away from it in one of four directions.
        /// </summary>
        protected void SpawnKnife(GameTime gameTime, float speed, ref double knifeTimer)
        {
            knifeTimer += gameTime.ElapsedGameTime.TotalSeconds;

            if (knifeTimer >= speed)
            {
                knifeTimer = 0;
                spawnedObjects.Add(new Knife(new Vector2(body.Position.X + 20, body.Position.Y),
                    currentLevel, Direction.RIGHT));
                spawnedObjects.Add(new Knife(new Vector2(body.Position.X - 20, body.Position.Y),
                    currentLevel, Direction.LEFT));
                spawnedObjects.Add(new Knife(new Vector2(body.Position.X, body.Position.Y + 20),
                    currentLevel, Direction.DOWN));
                spawnedObjects.Add(new Knife(new Vector2(body.Position.X, body.Position.Y - 20),
                    currentLevel, Direction.UP));
            }
        }

        /// <summary>
        /// Each stone starts at a random X on the bottom edge of the safety rectangle.
        /// </summary>
        protected void SpawnStone(int amount)
        {
            for (int i = 0; i < amount; ++i)
            {
                spawnedObjects.Add(new Stone(new Vector2(random.Next(safetyRectangle.Left, safetyRectangle.Right),
                    safetyRectangle.Bottom), currentLevel));
            }
        }

        /// <summary>
        /// Lasers are created at the boss and then moved to a safe area with a 50-unit margin
        /// around the players. Amount lasers spawn each time the passed timer fires.
        /// </summary>
        protected void SpawnLaserBox(GameTime gameTime, int amount, Timer spawnLaserTimer)
        {
            if (spawnLaserTimer.UpdateTimerAndCheck(gameTime))
            {
                for (int i = 0; i < amount; ++i)
                {
                    Laser newLaser = new Laser(body.Position, currentLevel);
                    newLaser.Body.Position = FindSafeArea(newLaser.Body, 50);
                    spawnedObjects.Add(newLaser);
                }
            }
        }
    }
}
