/*
 * Moves a spinning enemy in a repeating cycle: it winds up slowly while storing the vector
 * MoveToPlayer returns with zero speed, then dashes for one second opposite that vector at 3 units
 * per update. The first wind-up lasts 2 seconds and later ones 1, so the first cycle runs 0–2 s
 * wind-up and 2–3 s dash, and later cycles run 0–1 and 1–2.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    class EnemyActor_SpinSaw : EnemyActorBase
    {
        private double spinTimer;
        private Vector2 directionFromPlayer;
        private Boolean notFirstSpin, playedSound;

        public EnemyActor_SpinSaw(Vector2 position, Level level)
            : base(position, level, 
            18, 18, 7, "SpinSaw", level.ContentManager.Load<Texture2D>("Images/actors/enemy_spinner"))
        {
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            spinTimer += gameTime.ElapsedGameTime.TotalSeconds;
            int spinAmount = 2;
            if (notFirstSpin) spinAmount = 1;
            if (spinTimer >= 0 && spinTimer < spinAmount)
            {
                directionFromPlayer = MoveToPlayer(0f, false);
                body.Rotation += 0.05f;
            }

            // The sound plays once per dash, and mirrorDash stays on only during the dash.
            if (spinTimer >= spinAmount)
            {
                if (!playedSound)
                {
                    AudioHandler.PlaySoundEffect("spinnerrun");   
                    playedSound = true;
                }
                mirrorDash = true;
                body.Rotation += 0.5f;
                body.Position += -directionFromPlayer * 3;
            }

            // At the end of the dash, the timer and flags reset and every later wind-up is
            // shortened.
            if (spinTimer >= spinAmount + 1)
            { playedSound = false; mirrorDash = false; notFirstSpin = true; spinTimer = 0; }
        }

        protected override void Reset(bool immediateRestart)
        {
            spinTimer = 0; notFirstSpin = false; mirrorDash = false; body.Rotation = 0; playedSound = false;
            base.Reset(immediateRestart);
        }
    }
}
