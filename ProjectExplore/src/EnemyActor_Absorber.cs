/*
 * A static enemy that, while running, shifts each player's position by the vector MoveToPlayer
 * returns every frame, and repeats its sound on a half-second timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An enemy that sucks players into their centre. It is a stationary object that has a large pull
    /// </summary>
    class EnemyActor_Absorber : EnemyActorBase
    {
        #region Variables

        private Timer soundTimer;

        #endregion

        #region Constructor

        public EnemyActor_Absorber(Vector2 position, Level level)
            : base(position, level, 30, 30, 5, "Absorber", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_absorber"))
        {
            // Half-second gap between repeats of the absorb sound; Reset rewinds it.
            soundTimer = new Timer(0.5);
            body.IsStatic = true;
            animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_absorbersheet"), body,
                                      true, true, 0.10f);
        }

        #endregion

        #region Methods

        protected override void EnemyAction(GameTime gameTime)
        {
            if (soundTimer.UpdateTimerAndCheck(gameTime))
                AudioHandler.PlaySoundEffect("absorb", true);
            // Find enemies unit vector towards player
            // Add it onto player as for a force
            Vector2 v = MoveToPlayer(1.0f, false);
            // The vector is added straight onto each player's position, so the pull acts as a
            // direct position shift each frame rather than through the collision engine's push.
            currentLevel.PlayerOne.Body.Position = new Vector2(
                currentLevel.PlayerOne.Body.Position.X + v.X,
                currentLevel.PlayerOne.Body.Position.Y + v.Y);
            if (currentLevel.PlayerTwo != null)
                currentLevel.PlayerTwo.Body.Position = new Vector2(
                    currentLevel.PlayerTwo.Body.Position.X + v.X,
                    currentLevel.PlayerTwo.Body.Position.Y + v.Y);
        }

        protected override void Reset(bool immediateRestart)
        {
            soundTimer.Reset();
            base.Reset(immediateRestart);
        }

        protected override void StartEnemy()
        {
            // Plays the sound once at start, before the timer's first repeat.
            AudioHandler.PlaySoundEffect("absorb");
            base.StartEnemy();
        }

        #endregion
    }
}
