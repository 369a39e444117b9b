/*
 * An enemy whose static body does not move. Each update it asks the shared camera to turn the
 * screen.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    class EnemyActor_Rotator : EnemyActorBase
    {
        public EnemyActor_Rotator(Vector2 position, Level level)
            : base(position, level, 20, 20, 3, "Rotator", level.ContentManager.Load<Texture2D>(
            "Images/actors/enemy_rotator"))
        {
            /// Make the rotator static so it doesn't collide with anything.
            body.IsStatic = true;

            this.animation = new Animation(level.ContentManager.Load<Texture2D>(
                "Images/actors/enemy_rotatorsheet"), body, true, true, .1f);
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            // Rotated is true while the camera's target angle is not 0, so the sound plays only
            // when no rotation is already in progress.
            if (!LevelHandler.camera.Rotated)
                AudioHandler.PlaySoundEffect("rotate", true);

            // Each call restarts the camera's rotation timer with a target of 20 degrees. The
            // screen therefore stays rotated while this enemy keeps acting, and the camera eases
            // back to 0 once the timer runs out.
            LevelHandler.camera.RotateScreen(20, 1);
        }
    }
}
