#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// An axis-aligned box centred on Position. Rectangle is not kept in step with Position;
    /// callers must call UpdateRectangle after moving the body.
    /// </summary>
    class CollisionBody
    {
        public CollisionHandler OnCollision;
        public delegate bool CollisionHandler(CollisionBody body1, CollisionBody body2);

        private string tag;
        public string Tag 
        {
            get { return tag; }
            set { tag = value; }
        }

        private Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            // lastPosition takes the old position only when the new value differs from it. For
            // example, starting at A, setting B gives last = A; setting B again skips the copy, so
            // last stays A.
            set
            { 
                if(position != value)
                    lastPosition = position;

                // Assigning here does not touch Rectangle, so collision tests use the old box
                // until UpdateRectangle runs.
                position = value;
            }
        }

        private int height, width;
        public int Height 
        {
            get { return height; }
            set { height = value; }
        }
        public int Width 
        {
            get { return width; }
            set { width = value; }
        }

        private Vector2 lastPosition;
        public Vector2 LastPosition 
        {
            get { return lastPosition; }
        }

        private Rectangle rectangle;
        public Rectangle Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }

        private bool isStatic;
        public bool IsStatic 
        { 
            get { return isStatic; }
            set { isStatic = value; }
        }

        /// <summary>
        /// Holds collision numbers this body ignores. It starts empty, and duplicates are harmless
        /// to List.Add.
        /// </summary>
        private List<int> noCollisionWith;
        public List<int> NoCollisionWith 
        {
            get { return noCollisionWith; }
            set { noCollisionWith = value; }
        }

        private int collisionNumber;
        public int CollisionNumber 
        {
            get { return collisionNumber; }
            set { collisionNumber = value; }
        }

        private CollisionEngine engine;

        private bool inSimulation;
        public bool InSimulation
        {
            get { return inSimulation; }
            set 
            {
                /// When InSimulation is true, the collision engine detects its collisions.
                /// When false, the collision engine ignores it and this body doesn't interact with anything.
                /// Add the body when InSimulation is true, that way the collision engine tests for collisions with it.
                /// Remove it when false (the collision engine completely ignores it.
                /// Adding and removing it from the collision engine is simply for faster updates.
                if (value)
                {
                    // Adding and removing are skipped when there is no engine.
                    if (engine != null)
                        engine.AddBody(this);
                }
                else if (engine != null)
                    engine.RemoveBody(this);

                // The flag is stored after the engine call, so it reflects the requested state
                // even when no engine was given.
                inSimulation = value;
            }
        }

        private float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        bool isBullet;
        public bool IsBullet 
        {
            get { return isBullet; }
            set { isBullet = value; }
        }


        PlayerState playerState;
        public PlayerState PlayerState
        {
            get { return playerState; }
            set { playerState = value; }
        }

        private bool isFlipped;
        public bool IsFlipped 
        {
            get { return isFlipped; }
        }

        /// <summary>
        /// These keep the size passed to the constructor. FlipBody swaps only Width and Height.
        /// </summary>
        private int noneRotatedWidth, noneRotatedHeight;
        public int NoneRotatedWidth 
        {
            get { return noneRotatedWidth; }
        }
        public int NoneRotatedHeight 
        {
            get { return noneRotatedHeight; }
        }

        private bool collideWithThisOnce;
        public bool CollideWithThisOnce 
        {
            get { return collideWithThisOnce; }
            set { collideWithThisOnce = value; }
        }

        public int Damage { get; set; }
        public bool Unmoveable { get; set; }
        public bool DoesNotMoveOtherBody { get; set; }
        /// <summary>
        /// This is the distance from the centre to the rectangle's top-left corner. For an 80x16
        /// body that is sqrt(40² + 8²), about 40.8.
        /// </summary>
        public float MaxDistance 
        {
            get 
            {
                float distance;
                Vector2 vector = new Vector2(Rectangle.Left, Rectangle.Top);

                Vector2.Distance(ref position, ref vector, out distance);

                return distance;
            }
        }

        /// <summary>
        /// Generates the collision body.
        /// </summary>
        /// <param name="engine">The collision engine</param>
        public CollisionBody(CollisionEngine engine, int width, int height, Vector2 position)
        {
            noneRotatedWidth = width;
            noneRotatedHeight = height;

            this.width = width;
            this.height = height;

            // The fields are set directly so that lastPosition equals the start position, with no
            // previous value.
            this.position = position;
            lastPosition = position;

            this.engine = engine;

            noCollisionWith = new List<int>();

            /// By default these bodies collide with moving entities.  
            /// This number represents that kind of body.
            collisionNumber = 999;

            // The default handler accepts every collision. Subclasses add their own handlers with
            // +=, so this one stays in the invocation list.
            OnCollision = DefaultOnCollision;

            UpdateRectangle();
        }

        /// <summary>
        /// Updates the rectangle to the current position.
        /// </summary>
        public void UpdateRectangle()
        {
            // Integer halving shifts odd sizes. A width of 5 at X 10 gives a left edge of 8 and a
            // right edge of 13.
            Rectangle = new Rectangle((int)Position.X - Width / 2, (int)Position.Y - Height / 2, Width, Height);
        }

        public void Dispose()
        {
            /// Remove the body from the engine when the level is disposed 
            /// of (level is no longer used).
            engine.RemoveBody(this);
        }

        private bool DefaultOnCollision(CollisionBody body1, CollisionBody body2)
        {
            return true;
        }

        /// <summary>
        /// Swaps width and height for a 90-degree turn. Calling it twice restores the original size
        /// and clears isFlipped.
        /// </summary>
        public void FlipBody()
        {
            int temp = Width;
            Width = Height;
            Height = temp;

            isFlipped = !IsFlipped;

            UpdateRectangle();
        }
    }
}
