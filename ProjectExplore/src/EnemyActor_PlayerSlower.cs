using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// An enemy that slows the player down. It is a stationary object that, once activated,
    /// restricts the players movement
    /// </summary>
    class EnemyActor_PlayerSlower : EnemyActorBase
    {
        #region Variables

        private Timer soundTimer;

        #endregion

        #region Constructor

        public EnemyActor_PlayerSlower(Vector2 position, Level level)
            : base(position, level, 24, 20, 3, "PlayerSlower", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_playerslower"))
        {
            soundTimer = new Timer(0.5);
            body.IsStatic = true;
            currentGun.maximumTime = 2;
        }

        #endregion

        #region Methods

        protected override void EnemyAction(GameTime gameTime)
        {
            if (soundTimer.UpdateTimerAndCheck(gameTime))
                AudioHandler.PlaySoundEffect("slower", true);
            // Magic numbers used to control the spark on the enemy
            scale += 0.05f;
            // The spark scale grows by 0.05 each frame and wraps from above 2.0 back to 1.0.
            if (scale > 2.0f)
                scale = 1.0f;
            body.Rotation += 0.005f;
            // Half the speed of the player while this enemy is active
            currentLevel.HalvingPlayerSpeed = true;
            // Flash the player to show precense
            currentLevel.PlayerOne.FlashCharacter(1.0, Color.Violet, 0.2f, 5, 2);
            if (currentLevel.PlayerTwo != null)
                currentLevel.PlayerTwo.FlashCharacter(1.0, Color.Violet, 0.2f, 5, 2);
        }

        protected override void Reset(bool immediateRestart)
        {
            soundTimer.Reset();
            base.Reset(immediateRestart);
            // Cleared after base.Reset so the level flag is false once the enemy is reset.
            currentLevel.HalvingPlayerSpeed = false;
        }

        protected override void StartEnemy()
        {
            AudioHandler.PlaySoundEffect("slower");
            base.StartEnemy();
        }

        #endregion
    }
}
