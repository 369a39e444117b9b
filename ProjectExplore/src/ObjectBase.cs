#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Base class for level objects: it turns simulation on only while on camera and puts the
    /// object back at its start when it leaves.
    /// </summary>
    class ObjectBase
    {
        protected CollisionBody body; //entity that has collision capabilities
        protected Level currentLevel; //the current level. 
        protected Vector2 initialPosition; //initial position
        protected Texture2D texture; //texture
        protected Animation animation; //animation
        protected bool complete; //completed or not
        protected bool ignoreCamera; //doesn't disappear when not in camera
        protected Color tintColor; //tint color for objects
        private float drawPriority; //the self explanitory varibale

        #region Accessors

        public CollisionBody Body
        {
            get { return body; }
        }

        public bool Complete
        {
            get { return complete; }
            set { complete = value; }
        }

        /// <summary>
        /// Also passes the value to the animation, so objects that draw only through the animation
        /// keep the same layer.
        /// </summary>
        protected float DrawPriority
        {
            get { return drawPriority; }
            set 
            {
                if(animation != null)
                    animation.DrawPriority = value;

                drawPriority = value;
            }
        }

        #endregion

        #region Initialization Methods

        public ObjectBase(Vector2 positon, Level currentLevel, int width, int height)
        { 
            //creates new collion body
            body = new CollisionBody(currentLevel.CollisionEngine, width, height, positon);
            // Default collision number for objects; subclasses set their own after this
            // constructor runs.
            body.CollisionNumber = (int)CollisionNumbers.Object;
            body.IsStatic = true;
            this.currentLevel = currentLevel;
            initialPosition = positon;
            tintColor = Color.White;
            drawPriority = 0.5f;
        }

        #endregion

        #region Update And Draw Methods

        public virtual void Update(GameTime gameTime)
        {
            // A completed object leaves the simulation for good and is never brought back by
            // coming into view.
            if (complete)
            {
                if (body.InSimulation)
                    body.InSimulation = false;
            }

            else
            {
                if (!body.InSimulation)
                {
                    if (body.Rectangle.Intersects(currentLevel.CameraRectangle) && !complete && !ignoreCamera) //if the object is in the camera and not completed
                        body.InSimulation = true; //starts simulating it
                }
                else //restart the object if it is off camera
                {
                    // Leaving the camera moves the body back to its start and calls Reset, so the
                    // object starts over next time it is seen.
                    if (!body.Rectangle.Intersects(currentLevel.CameraRectangle) && body.InSimulation && !ignoreCamera)
                    {
                        body.InSimulation = false;
                        body.Position = initialPosition;
                        Reset(); //resets object specific data
                        // Run after the position changes so the collision rectangle matches the
                        // start position.
                        body.UpdateRectangle();
                    }

                    else if (animation != null && body.InSimulation) //updates the animartion
                        animation.Update(gameTime);
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // A texture takes precedence; the animation is drawn only when there is no texture.
            if (body.InSimulation && texture != null) //if object is in simulation and texture is not null
                spriteBatch.Draw(texture, body.Position, null, tintColor, body.Rotation,
                    new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, drawPriority); //draws the object
            else if (body.InSimulation && animation != null) //draws the animation
                animation.Draw(spriteBatch, tintColor);
        }

        protected virtual void Reset()
        {
        }

        #endregion
    }
}
