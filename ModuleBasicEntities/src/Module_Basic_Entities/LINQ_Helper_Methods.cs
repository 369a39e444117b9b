/*
 * Draws a Map2D through a SpriteBatch in one call by first storing the batch, position and color
 * on the map; these settings stay on the map afterwards.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Module_Basic_Entities {
    public static class LINQ_Helper_Methods {
        #region Writing Specialized Version of Draw() using Extension Method
        public static void Draw(this SpriteBatch spriteBatch, float gameTime, Map2D map2D, Vector2 position, Color color) {
            map2D.SpriteBatch = spriteBatch;
            map2D.WorldPosition = position;
            map2D.Color = color;

            map2D.Draw(gameTime);
        }
        #endregion
    }
}
