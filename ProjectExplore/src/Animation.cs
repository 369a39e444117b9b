/*
 * Plays a sprite-sheet animation for a collision body: frames sit side by side in one horizontal
 * strip, and frame index animationCounter picks the strip slice to draw. Update advances the index
 * once enough elapsed seconds have built up, forward or backward depending on Backwards. Going
 * forward, a looping animation wraps to the first frame and a non-looping one stops on the last.
 * Draw places the chosen frame on the body's position and rotation, and skips it once the
 * animation is over unless Hold is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectExplore
{
    class Animation
    {
        #region Fields

        /// <summary>
        /// Horizontal strip of equally wide frames; frame i starts at x = i * width, so the frame
        /// count is spriteSheet.Width / width, and leftover pixels at the right are never shown.
        /// </summary>
        Texture2D spriteSheet;
        /// <summary>
        /// Index of the frame drawn now: 0 is the leftmost slice, spriteSheet.Width / width - 1 the
        /// rightmost.
        /// </summary>
        int animationCounter;
        bool startAnimation;
        bool loopAnimation;
        bool animationOver;
        /// <summary>
        /// Seconds that must build up in animationTimer before the counter moves by one frame.
        /// </summary>
        double frameToFrameLimit;
        double animationTimer;
        bool backwards;
        /// <summary>
        /// Supplies the draw position, which is the frame's center, and the rotation on every Draw.
        /// </summary>
        CollisionBody body;

        int width;
        int height;
        public Texture2D SpriteSheet
        {
            set
            {
                spriteSheet = value;
            }
        }

        public bool StartAnimation
        {
            get { return startAnimation; }
            set { startAnimation = value; }
        }

        public bool AnimationOver
        {
            get { return animationOver; }
        }

        public bool Backwards
        {
            get { return backwards; }
            set { backwards = value; }
        }

        /// <summary>
        /// When set, Draw keeps showing the current frame even after the animation is over.
        /// </summary>
        public bool Hold { get; set; }

        /// <summary>
        /// Passed to SpriteBatch.Draw as the layer depth; the constructor sets it to 0.5.
        /// </summary>
        public float DrawPriority { get; set; }
        #endregion

        #region Initialization
        /// <summary>
        /// Uses the body's unrotated width and height as the frame size.
        /// </summary>
        public Animation(Texture2D spriteSheet, CollisionBody body, bool startImmediately, bool loopAnimation, double frameToFrameLimit)
            :this(spriteSheet, body, startImmediately, loopAnimation, frameToFrameLimit, body.NoneRotatedWidth, body.NoneRotatedHeight)
        {

        }

        public Animation(Texture2D spriteSheet, CollisionBody body, bool startImmediately, bool loopAnimation, double frameToFrameLimit, int width, int height)
        {

            this.spriteSheet = spriteSheet;

            this.body = body;

            startAnimation = startImmediately;

            this.loopAnimation = loopAnimation;

            this.frameToFrameLimit = frameToFrameLimit;

            DrawPriority = .5f;

            this.width = width;
            this.height = height;
        }
        #endregion

        #region Update and Draw
        /// <summary>
        /// Advances at most one frame per call, because the timer goes back to 0 instead of being
        /// reduced by the limit, so extra time past the limit is dropped. Example: a 256-pixel
        /// sheet with 32-pixel frames has 8 frames. Going forward, the step past index 7 either
        /// wraps to 0 when looping, or steps back to 7 and ends the animation.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (startAnimation)
            {
                animationTimer += gameTime.ElapsedGameTime.TotalSeconds;

                if (animationTimer >= frameToFrameLimit)
                {
                    animationTimer = 0;
                    if (backwards)
                        animationCounter--;
                    else
                        animationCounter++;

                    if (animationCounter > spriteSheet.Width / width - 1 && !backwards)
                    {
                        if (loopAnimation)
                            animationCounter = 0;
                        else
                        {
                            // Stays on the last frame, which Hold keeps drawing.
                            animationCounter--;
                            animationOver = true;
                            startAnimation = false;
                        }
                    }
                    else if (backwards)
                    {
                        // A backward run never wraps: it stops on frame 0 even when loopAnimation
                        // is set, and from then on that frame shows only while Hold is true.
                        if (animationCounter == 0)
                        {
                            startAnimation = false;
                            animationOver = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination rectangle starts at body.Position but the origin is half the frame size,
        /// so body.Position marks the frame's center and rotation turns about it. Integer division
        /// drops half a pixel for odd sizes.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            if (!animationOver || Hold)
                spriteBatch.Draw(spriteSheet,
                                 new Rectangle((int)body.Position.X, (int)body.Position.Y, width, height),
                                 new Rectangle(animationCounter * width, 0, width, height),
                                 color,
                                 body.Rotation,
                                 new Vector2(width / 2, height / 2),
                                 SpriteEffects.None,
                                 DrawPriority);
        }

        /// <summary>
        /// Restarts from the first frame of the current direction: 0 going forward, the last index
        /// going backwards. Backwards itself is left as it is.
        /// </summary>
        public void TurnAnimationOn()
        {
            startAnimation = true;
            animationOver = false;

            if (!backwards)
                animationCounter = 0;
            else
                animationCounter = spriteSheet.Width / width - 1;
        }

        /// <summary>
        /// Stops updates and marks the animation over, and also moves the counter back to the
        /// direction's starting frame. A later Draw with Hold set therefore shows that frame, not
        /// the last one reached.
        /// </summary>
        public void EndAnimation()
        {
            animationOver = true;
            startAnimation = false;

            if (!backwards)
                animationCounter = 0;
            else
                animationCounter = spriteSheet.Width / width - 1;
        }

        /// <summary>
        /// Starts at frame 0 without changing Backwards, so the direction used is whatever
        /// Backwards already holds.
        /// </summary>
        public void StartForwardAnimation()
        {
            startAnimation = true;
            animationOver = false;
            animationCounter = 0;
        }

        /// <summary>
        /// Unlike TurnAnimationOn, this also sets Backwards, then starts from the last frame index
        /// and counts down.
        /// </summary>
        public void StartBackwardAnimation()
        {
            startAnimation = true;
            animationOver = false;
            animationCounter = spriteSheet.Width / width - 1;
            backwards = true;
        }
        #endregion
    }
}
