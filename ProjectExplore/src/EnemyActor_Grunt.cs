/*
 * A grunt enemy with an 18 by 18 body whose action on each update is to chase the player. Its
 * animation sheet is built from the base texture's width and height, so the frames match the still
 * image.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectExplore
{
    class EnemyActor_Grunt : EnemyActorBase
    {
        public EnemyActor_Grunt(Vector2 position, Level level)
            : base(position, level, 18, 18, 3, "Grunt", level.ContentManager.Load<Texture2D>("Images/actors/enemy_grunt"))
        {
            this.animation = new Animation(level.ContentManager.Load<Texture2D>("Images/actors/enemy_gruntanimation"), 
                body, true, true, .30f, texture.Width, texture.Height);
        }

        /// <summary>
        /// The 0.6 is passed as the power for MoveToPlayer, which is given true as its second
        /// argument.
        /// </summary>
        protected override void EnemyAction(GameTime gameTime)
        {
            /// move toward player at 60% power.
            MoveToPlayer(.6f, true);
        }
    }
}
