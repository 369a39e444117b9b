/*
 * Adds pixel tile size, tile queries and drawing to Layer. Queries scan every tile of the grid in
 * order and compare screen rectangles, and the Draw overloads take the batch, offset and color as
 * arguments because the inherited Draw(gameTime) does nothing. Map2D calls the full-grid overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Module_Basic_Entities {
    public class Layer2D : Layer {
        private int tileWidth;
        private int tileHeight;

        public Layer2D(List<List<Tile>> list, int mapWidth, int mapHeight, int tileWidth, int tileHeight, List<BLKSTR> blocks) :
            base(list, mapWidth, mapHeight, blocks) {
            this.TileWidth = tileWidth;
            this.TileHeight = tileHeight;
        }

        #region Methods

        public int TileWidth {
            get { return tileWidth; } 
            set {
                tileWidth = value;
            }
        }
        public int TileHeight {
            get { return tileHeight; }
            set {
                tileHeight = value;
            }
        }

        /// <summary>
        /// Flattens the grid and keeps each tile whose rectangle overlaps objDestRect; returns
        /// null, not an empty list, when none overlap. Tile is a struct, so the list holds copies.
        /// </summary>
        public List<Tile> IntersectTiles(Rectangle objDestRect) {
            IEnumerable<Tile> tiles = Tiles
                .SelectMany(ts => ts, (ts, t) => new { ts, t }) //transform coord 2D para 1D
                .Where(a => Tile.Intersects(objDestRect, a.t)) //Checa se os tiles intersecta
                .Select(a => a.t); //Pegar os tiles resultantes da operação

            if (tiles.Count() == 0) return null;

            return tiles.ToList();
        }

        /// <summary>
        /// Returns the first tile in grid order whose rectangle holds pos, or null. The result is a
        /// copy, so changing it leaves the layer unchanged.
        /// </summary>
        public Tile? ContainsTile(Vector2 pos) {
            IEnumerable<Tile> tiles = Tiles
                .SelectMany(ts => ts, (ts, t) => new { ts, t }) //transform coord 2D para 1D
                .Where(a => Tile.Contains(pos, a.t)) //Checa qual tile contém a posição
                .Select(a => a.t); //Pegar os tiles resultantes da operação

            if (tiles.Count() == 0) return null;

            return tiles.First();
        }

        /// <summary>
        /// The outer list selects the row. The origin is half the tile size, so each tile is
        /// centered on worldPosition plus its Position.
        /// </summary>
        public void Draw(float gameTime, SpriteBatch spriteBatch, Vector2 worldPosition, Color color) {
            for (int y = 0; y < Tiles.Count; y++) {
                for (int x = 0; x < Tiles[y].Count; x++) {
                    spriteBatch.Draw(TileStripTexture, worldPosition + Tiles[y][x].Position, GetTileSourceRectangle(Tiles[y][x].Id), color, 0, new Vector2(Tiles[y][x].Width / 2, Tiles[y][x].Height / 2), 1, SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Draws only a block: x runs from x1 to x2 exclusive and picks the outer list, and y runs
        /// from y1 to y2 exclusive inside it. For example, 0, 0, 2, 3 draws 6 tiles.
        /// </summary>
        public void Draw(float gameTime, SpriteBatch spriteBatch, Vector2 worldPosition, Color color, int x1, int y1, int x2, int y2) {

            for (int y = y1; y < y2; y++) {
                for (int x = x1; x < x2; x++) {
                    spriteBatch.Draw(TileStripTexture, worldPosition + Tiles[x][y].Position, GetTileSourceRectangle(Tiles[x][y].Id), color, 0, new Vector2(Tiles[x][y].Width / 2, Tiles[x][y].Height / 2), 1, SpriteEffects.None, 0);
                }
            }
        }

        #endregion
    }
}
