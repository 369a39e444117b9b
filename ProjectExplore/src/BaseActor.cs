#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// Base class for actors, with a collision body and a timed colour flicker effect.
    /// </summary>
    class BaseActor
    {
        #region Data Members

        public Level currentLevel;
        protected CollisionBody body;
        protected Texture2D texture;
        protected Vector2 initialPosition;
        protected bool dying;
        protected bool dead;

        #region Flashing Data

        int currentNumberOfFlashes;
        int totalNumberOFFlashes;

        Timer flashTimer;
        Timer flashFlickerLengthTimer;

        int currentFlashPriority;
        protected bool isFlashing;

        Color tempColor;
        protected Color currentColor;

        #endregion

        #endregion

        #region Accessors

        public CollisionBody Body
        {
            get { return body; }
            set { body = value; }
        }

        public bool Dying
        {
            get { return dying; }
        }

        public bool Dead
        {
            get { return dead; }
        } 

        #endregion
        
        #region Initialization Methods

        public BaseActor(Vector2 positon, Level currentLevel, int width, int height)
        {
            //creates new collion body
            body = new CollisionBody(currentLevel.CollisionEngine, width, height, positon);
            this.currentLevel = currentLevel;
            initialPosition = positon;
        }

        #endregion

        #region Update And Flash Methods

        public virtual void Update(GameTime gameTime)
        {
            if (isFlashing) CharacterFlashing(gameTime); //flashing is updated
        }

        //adds instance of flash to the player. The provided parameters allows you to customize
        //the flash with color, time, and priority level
        public void FlashCharacter(double timeLimit, Color flashColor, double lengthOfFlicker, int amountOfFlickers, int priority)
        {
            //if not already flashing or the current flash priority is lower than the new flash's one, new flash overrides prvious one
            if (!isFlashing || currentFlashPriority > priority)
            {
                //flash varable initializations
                tempColor = flashColor;
                currentColor = flashColor;
                flashTimer = new Timer(timeLimit);
                flashFlickerLengthTimer = new Timer(lengthOfFlicker);
                isFlashing = true; //is now flashing
                totalNumberOFFlashes = amountOfFlickers;
                currentNumberOfFlashes = 0;
                currentFlashPriority = priority;
            }
        }

        //flashing update logic. handles the actual flashing
        private void CharacterFlashing(GameTime gameTime)
        {
            //determines when to flip flash colors and when to stop flashing
            if (flashFlickerLengthTimer.UpdateTimerAndCheck(gameTime) && currentNumberOfFlashes != totalNumberOFFlashes)
            {
                currentNumberOfFlashes++;

                //flips between flash color or the enemies actual color for flicker effect
                if (currentColor == tempColor)
                    currentColor = Color.White;
                else
                    currentColor = tempColor;
            }

            //if flash timer is up sets flag variable to false and restores other values.
            if (flashTimer.UpdateTimerAndCheck(gameTime))
            {
                // The whole flash timer ends the effect even if flickers remain, and currentColor
                // goes back to white.
                StopFlashing(); //stops flashing
            }
        }

        //stops flashing
        protected void StopFlashing()
        {
            isFlashing = false;
            currentColor = Color.White;
        }

        #endregion
    }
}
