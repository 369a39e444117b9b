/*
 * Detects overlaps between registered CollisionBody objects each frame and pushes moveable bodies
 * apart. Update refreshes the rectangles of moving bodies and splits every body into three
 * overlapping horizontal bands. It gathers the intersecting pairs inside each band into a
 * CollisionList, then replays that list: both bodies' OnCollision handlers run, and a body is
 * shoved out along its side of least overlap only when both handlers return true. Bodies join and
 * leave through AddBody and RemoveBody, and the band lists and pair list are rebuilt on each
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectExplore
{
    /// <summary>
    /// A collision engine, used to simulate boundaries around objects for collision detection
    /// </summary>
    class CollisionEngine
    {
        #region Variables

        // List of all the bodies
        private List<CollisionBody> bodyList;
        // Where the texture is loaded from
        private GameComponent handler;
        private CollisionList collisionList;
        private Level currentLevel;

        // Upper and lower bounds, used to split bodies into 3 lists. Upper bound is the top bound, lower bound is the
        // bottom, the rest are distributed evenly in between
        private int upper, lower;
        // The sorted lists
        private List<CollisionBody> upperList;
        private List<CollisionBody> middleList;
        private List<CollisionBody> lowerList;

        #endregion

        public CollisionEngine(GameComponent handler, Level currentLevel)
        {
            // Initialize lists
            bodyList = new List<CollisionBody>();

            upperList = new List<CollisionBody>();
            middleList = new List<CollisionBody>();
            lowerList = new List<CollisionBody>();

            collisionList = new CollisionList();
            this.currentLevel = currentLevel;
            this.handler = handler;
        }

        public void Update(GameTime gameTime)
        {
            // Update rectangles
            collisionList.ClearList();
            
            UpdateRectangles();

            FindUpperAndLowerBounds();

            // Check collision with bodies inside each list
            CheckList(upperList);
            CheckList(middleList);
            CheckList(lowerList);

            // Rectangles are refreshed and the intersection is retested before each pair is
            // handled, because pushing an earlier pair may already have moved one of these bodies
            // clear.
            for (int i = 0; i < collisionList.BodyList1.Count; i++)
            {
                collisionList.BodyList1[i].UpdateRectangle();
                collisionList.BodyList2[i].UpdateRectangle();
                // If collision happens
                if (collisionList.BodyList1[i].Rectangle.Intersects(collisionList.BodyList2[i].Rectangle))
                {
                    // If event happens, move objects
                    bool one = collisionList.BodyList1[i].OnCollision(collisionList.BodyList1[i],
                        collisionList.BodyList2[i]);
                    // Both handlers always run, even when the first returns false, so each side
                    // gets its event; the push needs both to return true.
                    bool two = collisionList.BodyList2[i].OnCollision(collisionList.BodyList2[i],
                        collisionList.BodyList1[i]);
                    if (one && two)
                    {
                        // Each side is judged separately: a body moves only if it is neither
                        // static nor Unmoveable and the other body lacks DoesNotMoveOtherBody, so
                        // one pair can move one, both or neither body.
                        if (!collisionList.BodyList1[i].IsStatic && !collisionList.BodyList1[i].Unmoveable &&
                            !collisionList.BodyList2[i].DoesNotMoveOtherBody)
                            CollisionHappened(collisionList.BodyList1[i], collisionList.BodyList2[i]);
                        if (!collisionList.BodyList2[i].IsStatic && !collisionList.BodyList2[i].Unmoveable &&
                            !collisionList.BodyList1[i].DoesNotMoveOtherBody)
                            CollisionHappened(collisionList.BodyList2[i], collisionList.BodyList1[i]);
                    }
                }
            }
        }

        // Check collision of every item in the list with every other item
        private void CheckList(List<CollisionBody> list)
        {
            // The InSimulation test applies to the body at index i that starts the scan.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].InSimulation)
                    RecursiveCheck(i, i, list);
            }
        }

        // Recursive method that checks for collisions. Checks that the 2 items being compared to each other are not static (
        // ie, 2 rocks don't get compared to each other), and that the CollisionBody is not comparing itself to itself
        private void RecursiveCheck(int i, int j, List<CollisionBody> list)
        {
            // Walks j from i down to 0, one call per index, so each unordered pair in a list is
            // visited once with list[i] as the first body; recursion depth grows with i.
            if (j < 0)
                return;
            // A pair is skipped when both bodies are static, when either lists the other's
            // collision number in NoCollisionWith, or when j has reached i itself.
            if (!list[i].IsStatic || !list[j].IsStatic)
                if (!list[i].NoCollisionWith.Contains(list[j].CollisionNumber) && !list[j].NoCollisionWith.Contains(
                    list[i].CollisionNumber))
                    if (list[i].Rectangle.Intersects(list[j].Rectangle) && list[i] != list[j])
                        collisionList.AddEntry(list[i], list[j]);

            RecursiveCheck(i, j - 1, list);
        }

        // Finds the upper and lower bounds inside the collision engine
        private void FindUpperAndLowerBounds()
        {
            // Find upper and lower boundaries
            upper = 0;
            // upper and lower start at 0, and the == 0 test lets the first body seed them; they
            // end as the smallest Top and largest Bottom.
            for (int i = 0; i < bodyList.Count; i++)
            {
                if (bodyList[i].Rectangle.Top < upper || upper == 0)
                    upper = bodyList[i].Rectangle.Top;
            }
            lower = 0;
            for (int i = 0; i < bodyList.Count; i++)
            {
                if (bodyList[i].Rectangle.Bottom > lower || lower == 0)
                    lower = bodyList[i].Rectangle.Bottom;
            }

            // Integer division into thirds. Example: upper 0 and lower 300 give section 100, so
            // boundOne is 100 and boundTwo is 200.
            int section = (lower - upper) / 3;
            int boundOne = upper + section;
            int boundTwo = upper + (section * 2);

            upperList.Clear();
            middleList.Clear();
            lowerList.Clear();

            // Collect items into corresponding lists
            for (int i = 0; i < bodyList.Count; i++)
            {
                // The bands overlap. With bounds 100 and 200, a body from Top 50 to Bottom 250
                // joins all three lists, while one from 120 to 180 joins only the middle list,
                // which takes any body not lying wholly above boundOne or wholly below boundTwo. A
                // pair sharing two bands is therefore found twice.
                if (bodyList[i].Rectangle.Top <= boundOne)
                    upperList.Add(bodyList[i]);
                if (bodyList[i].Rectangle.Bottom >= boundTwo)
                    lowerList.Add(bodyList[i]);
                if (!((bodyList[i].Rectangle.Bottom < boundOne || bodyList[i].Rectangle.Top > boundTwo) &&
                      (bodyList[i].Rectangle.Top > boundOne || bodyList[i].Rectangle.Bottom < boundTwo)))
                    middleList.Add(bodyList[i]);
            }
        }

        /// <summary>
        /// Returns false when the centre distance minus body2's MaxDistance exceeds body1's
        /// MaxDistance. Example: a distance of 50 with both limits at 20 gives 30, which is over
        /// 20, so the result is false.
        /// </summary>
        private bool CalculateDistance(CollisionBody body1, CollisionBody body2)
        {
            Vector2 body1Vect = new Vector2(body1.Position.X, body1.Position.Y);
            Vector2 body2Vect = new Vector2(body2.Position.X, body2.Position.Y);
            float distance;

            Vector2.Distance(ref body1Vect, ref body2Vect, out distance);

            if (distance - body2.MaxDistance > body1.MaxDistance)
                return false;
            return true;
        }

        /// <summary>
        /// Refreshes rectangles first so the overlay matches current positions, then tints static
        /// bodies green and the rest red.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            UpdateRectangles();
            foreach (CollisionBody i in bodyList)
            {
                spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/collision"), i.Rectangle,
                    i.Rectangle, i.IsStatic ? Color.Green : Color.Red);
            }
        }

        public void RemoveBody(CollisionBody body)
        {
            bodyList.Remove(body);
        }

        public void AddBody(CollisionBody body)
        {
            bodyList.Add(body);
        }

        /// <summary>
        /// Static bodies and bodies outside the simulation keep their last rectangle.
        /// </summary>
        private void UpdateRectangles()
        {
            // Loop through all bodies and update rectangles
            for (int i = 0; i < bodyList.Count; i++)
                if (bodyList[i].InSimulation && !bodyList[i].IsStatic)
                    bodyList[i].UpdateRectangle();
        }

        /// <summary>
        /// Moves body1 out of body2 across the closest pair of facing edges, and the else-if order
        /// breaks ties as left, right, top, bottom. Example: if body1 spans X 10 to 26 and body2
        /// spans X 0 to 12, with larger vertical gaps, then lr is 2 and rl is 26, so left wins and
        /// body1's X becomes 12 plus half of body1's width.
        /// </summary>
        private void CollisionHappened(CollisionBody body1, CollisionBody body2)
        {
            bool left = false;
            bool right = false;
            bool bottom = false;
            bool top = false;

            float lr, rl, bt, tb;
            lr = Math.Abs(body1.Rectangle.Left - body2.Rectangle.Right);
            rl = Math.Abs(body1.Rectangle.Right - body2.Rectangle.Left);
            bt = Math.Abs(body1.Rectangle.Bottom - body2.Rectangle.Top);
            tb = Math.Abs(body1.Rectangle.Top - body2.Rectangle.Bottom);

            if (lr <= rl && lr <= bt && lr <= tb)
                left = true;
            if (rl <= lr && rl <= bt && rl <= tb)
                right = true;
            if (tb <= rl && tb <= bt && tb <= lr)
                bottom = true;
            if (bt <= rl && bt <= lr && bt <= tb)
                top = true;

            if (left)
                body1.Position = new Vector2(body2.Rectangle.Right + (body1.Width / 2), body1.Position.Y);
            else if (right)
                body1.Position = new Vector2(body2.Rectangle.Left - (body1.Width / 2), body1.Position.Y);
            else if (top)
                body1.Position = new Vector2(body1.Position.X, body2.Rectangle.Top - (body1.Height / 2));
            else if (bottom)
                body1.Position = new Vector2(body1.Position.X, body2.Rectangle.Bottom + (body1.Height / 2));
        }

        /// <summary>
        /// Two parallel lists, where index i of BodyList1 and BodyList2 forms one pair; they are
        /// added to and cleared together.
        /// </summary>
        class CollisionList
        {
            private List<CollisionBody> bodyList1;
            public List<CollisionBody> BodyList1
            {
                get { return bodyList1; }
            }

            private List<CollisionBody> bodyList2;
            public List<CollisionBody> BodyList2
            {
                get { return bodyList2; }
            }

            public CollisionList()
            {
                bodyList1 = new List<CollisionBody>();
                bodyList2 = new List<CollisionBody>();
            }

            public void ClearList()
            {
                bodyList1.Clear();
                bodyList2.Clear();
            }

            public void AddEntry(CollisionBody body1, CollisionBody body2)
            {
                // When either body has CollideWithThisOnce, the new pair is dropped if an existing
                // entry has the same Tag on one side and the very same body on the other, so
                // several bodies sharing a Tag give one entry against a given partner.
                if (body1.CollideWithThisOnce || body2.CollideWithThisOnce)
                {
                    for (int i = 0; i < bodyList1.Count; i++)
                        if ((bodyList1[i].Tag == body1.Tag && bodyList2[i] == body2) ||
                            (bodyList2[i].Tag == body2.Tag && bodyList1[i] == body1))
                            return;
                }
                bodyList1.Add(body1);
                bodyList2.Add(body2);
            }
        }
    }
}
