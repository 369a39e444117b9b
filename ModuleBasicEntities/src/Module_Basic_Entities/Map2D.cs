/*
 * Draws a map with a SpriteBatch, world offset and color stored on it. Layer2D children are drawn
 * directly with these settings, and Map children receive copies of them before the base pass draws
 * them.
 */
using Design_Pattners.Composite;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Module_Basic_Entities {
    public class Map2D : Map {
        private SpriteBatch spriteBatch;
        private Vector2 worldPosition;
        private Color color;

        internal SpriteBatch SpriteBatch { get => spriteBatch; set => spriteBatch = value; }
        internal Vector2 WorldPosition { get => worldPosition; set => worldPosition = value; }
        internal Color Color { get => color; set => color = value; }

        #region Methods
        public override void Draw(float gameTime) {
            foreach (MapComponent child in _children) {
                if (child is Layer2D) {

                    ((Layer2D)child).Draw(gameTime, SpriteBatch, WorldPosition, Color);

                } else if (child is Map) {
                    ((Map2D)child).SpriteBatch = SpriteBatch;
                    ((Map2D)child).WorldPosition = WorldPosition;
                    ((Map2D)child).Color = Color;
                }
            }

            // Calls each child's Draw(gameTime). For layers this does nothing, so layers are drawn
            // once, and nested maps draw after every Layer2D here.
            base.Draw(gameTime);
        }
        #endregion
    }
}
