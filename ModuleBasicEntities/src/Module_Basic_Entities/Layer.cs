/*
 * Holds one tile-map layer: a list-of-lists tile grid, map size, block records and a tile strip
 * texture. Set TileStripTexture, then call BuildSourceRectanglesTileStrip, before
 * GetTileSourceRectangle turns tile ids into texture cells. A layer counts as one layer toward a
 * map's total and has no children, so Add, Remove and Draw do nothing.
 */
using System;
using System.Collections.Generic;
using Design_Pattners.Composite;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Module_Basic_Entities {
    public class Layer : MapComponent, ILeaf {
        protected List<Rectangle> tileSourceRectangles;

        public List<List<Tile>> tiles;

        public Vector2 helperPosition = new Vector2();

        protected List<BLKSTR> blocks;

        private int mapWidth;
        private int mapHeight;
        private Texture2D tileStripTexture;

        public Layer(List<List<Tile>> list, int mapWidth, int mapHeight, List<BLKSTR> blocks) {
            this.Tiles = new List<List<Tile>>();

            this.tiles = list;
            this.MapWidth = mapWidth;
            this.MapHeight = mapHeight;
            this.blocks = blocks;

            this.NumChildLayers = 1; //We are a layer so we alone are a layer.
        }

        #region Methods
        public override void Init() {
        }

        public override void Add<T>(T c) {
        }
        public override void Remove<T>(T c) {
        }

        /// <summary>
        /// Returns null instead of throwing when id is negative or past the last block.
        /// </summary>
        public BLKSTR? GetBlockInformation(int id) {
            if (id >= 0 && id < blocks.Count) {
                return blocks[id];
            }
            return null;
        }

        public int MapWidth { get => mapWidth; set => mapWidth = value; }
        public int MapHeight { get => mapHeight; set => mapHeight = value; }
        public List<List<Tile>> Tiles { get {
                return tiles;
            }
            set {
                tiles = value;
            }
        }
        public Texture2D TileStripTexture { get => tileStripTexture; set => tileStripTexture = value; }

        /// <summary>
        /// Cuts the strip into 16 by 16 cells starting at pixel 3 on each axis and stepping 20,
        /// which leaves a 4-pixel gap. Rows are added top to bottom, so a 100-pixel-wide strip
        /// gives x = 3, 23, 43, 63, 83, or 5 rectangles per row.
        /// </summary>
        public void BuildSourceRectanglesTileStrip(int linhas, int colunas) {
            tileSourceRectangles = new List<Rectangle>();

            int tileWidth = 16;
            int tileHeight = 16;

            for (int y = 3; y < TileStripTexture.Height - tileHeight; y += tileHeight + 4) {
                for (int x = 3; x < TileStripTexture.Width - tileWidth; x += tileWidth + 4) {
                    tileSourceRectangles.Add(new Rectangle(x, y, tileWidth, tileHeight));
                }
            }
        }

        /// <summary>
        /// Id 0 means no tile and yields Rectangle.Empty; a positive id n reads entry n - 1, so id
        /// 1 is the first cell.
        /// </summary>
        public Rectangle GetTileSourceRectangle(int id) {
            if (id == 0) {
                return Rectangle.Empty;
            }

            if ((id - 1) >= 0 && (id - 1) <= tileSourceRectangles.Count) {
                id = id - 1;
            }

            return tileSourceRectangles[id];
        }

        public override void Draw(float gameTime) {
            
        }
        #endregion
    }
}
