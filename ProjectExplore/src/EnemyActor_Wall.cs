/*
 * Drives a door-like wall that cannot die. Once it has taken at least 3 damage from 9999, it plays
 * an open animation with its body out of the simulation, then closes and restores its health. If a
 * player stands in the gap on closing, it reopens. During a boss fight it stays closed and
 * invincible.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    class EnemyActor_Wall : EnemyActorBase
    {
        private const int FORWARD = 0;
        private const int BACKWARD = 1;
        private const int STOPPED = 2;
        private const int FIRST = 3;
        private const int STOP = 4;

        private int state;

        public EnemyActor_Wall(Vector2 position, Level level)
            : base(position, level, 80, 16, 9999, "Wall", level.ContentManager.Load<Texture2D>("Images/actors/enemy_wall"))
        {
            // Health 9999 acts only as a damage counter; 9996 or less triggers opening.
            canNeverDie = true;
            state = FIRST;
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/actors/enemy_wallsheet"), body, false, false, 0.5);
            animation.Hold = true;
            body.IsStatic = true;
            // Collision number 999 is the one boss enemies ignore.
            body.CollisionNumber = 999;
            level.FindNearestTile(body, true, false);
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            // Every update of a boss fight forces the wall closed, full health and solid, so
            // damage cannot open it.
            if (currentLevel.FightingBoss) 
            {
                animation.Backwards = false;
                animation.EndAnimation();
                state = STOPPED;
                health = initialHealth;
                if (!body.InSimulation) body.InSimulation = true;
                invincible = true;
            }
            else invincible = false;

            if (health <= 9996)
            {
                animation.Update(gameTime);

                if (state == STOPPED)
                {
                    animation.StartForwardAnimation();
                    body.InSimulation = false;
                    state = FORWARD;
                }

                else if ((state == FIRST))
                {
                    animation.StartForwardAnimation();
                    body.InSimulation = false;
                    state = FORWARD;
                }

                else if (state == FORWARD)
                {
                    if (animation.AnimationOver)
                    {
                        animation.StartBackwardAnimation();
                        state = STOP;
                    }
                }

                else if (state == STOP)
                {
                    // When the closing animation ends, the wall becomes solid again unless a
                    // player overlaps it. In that case health is set to 9990, so on the next
                    // update the STOPPED branch reopens it.
                    if (animation.AnimationOver)
                    {
                        health = initialHealth;
                        body.InSimulation = true;
                        Boolean playerInWay = false;
                        if (currentLevel.PlayerTwo != null)
                            if (body.Rectangle.Intersects(currentLevel.PlayerTwo.Body.Rectangle)) playerInWay = true;
                        if (body.Rectangle.Intersects(currentLevel.PlayerOne.Body.Rectangle)) playerInWay = true;
                        if (playerInWay)
                        {
                            body.InSimulation = false;
                            health = 9990;
                        }
                        animation.Backwards = false;
                        animation.EndAnimation();
                        state = STOPPED;
                    }
                }
            }
        }

        protected override void Reset(bool immediateRestart)
        {
            animation.Backwards = false;
            animation.EndAnimation();
            state = STOPPED;
            base.Reset(immediateRestart);
        }
    }
}
