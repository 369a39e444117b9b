/*
 * Holds one tile: id, walkability, pixel size and top-left Position. DestRect fills a single
 * static Rectangle shared by every Tile and returns it, and callers get a struct copy. Coordinates
 * are truncated, so Position (10.7, 5.2) with size 16 gives (10, 5, 16, 16). Contains truncates
 * the point as well, so (25.9, 5) becomes (25, 5), which is inside because 25 < 26.
 */
using System;
using Microsoft.Xna.Framework;

namespace Module_Basic_Entities {
    public struct Tile {
        int id;
        bool walkable;
        int width;
        int height;
        Vector2 position;

        private static Rectangle rect;

        public int Id { get => id; set => id = value; }
        public bool Walkable { get => walkable; set => walkable = value; }
        public int Width { get => width; set => width = value; }
        public int Height { get => height; set => height = value; }
        public Vector2 Position { get => position; set => position = value; }

        Rectangle DestRect {
            get {
                rect.X = (int)(Position.X);
                rect.Y = (int)(Position.Y);
                rect.Width = Width;
                rect.Height = Height;

                return rect;
            }
        }

        #region Methods
        public static bool Intersects(Rectangle objDestRect, Tile a) {
            if (objDestRect.Intersects(a.DestRect)) {
                return true;
            }

            return false;
        }

        public static bool Contains(Vector2 point, Tile a) {
            return a.DestRect.Contains((int)point.X, (int)point.Y);
        }

        public override string ToString() {
            return String.Format("Tile Informations:\nId: {0}\nWalkable: {1}\nPosition: {2}\n", Id, Walkable, Position);
        }
        #endregion
    }
}
