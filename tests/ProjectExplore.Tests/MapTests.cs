/*
 * Tests map loading, drawing and layer lookups against the real graphics device of the shared game
 * fixture. Tiles builds a column-major grid, WhiteLayer wraps it in a layer whose strip is all
 * white, and Render draws into a 64x64 target and reports which 16x16 cells have colour. One test
 * writes a map with MapContentWriter into the build's Content/Maps folder and loads it back
 * through a ContentManager. The rest check windowed drawing, block and strip lookups, tile hit
 * tests, and maps that hold other maps.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Module_Basic_Entities;
using Module_Persistence;
using Xunit;

namespace ProjectExplore.Tests
{
    /// <summary>
    /// Shares the GameHarness fixture of the "Game" collection; xUnit runs the tests of one
    /// collection one at a time, so they never draw on the same device at once.
    /// </summary>
    [Collection("Game")]
    public class MapTests
    {
        readonly GameHarness game;
        readonly GraphicsDevice device;
        public MapTests(GameHarness game) { this.game = game; device = game.Game.GraphicsDevice; }

        /// <summary>A grid of tiles [column][row] at 16-pixel steps, all with the given id.</summary>
        static List<List<Tile>> Tiles(int columns, int rows, int id)
        {
            // The outer list is columns and the inner list rows, so tiles[x][y]; for example
            // tiles[2][1] sits at (32, 16).
            List<List<Tile>> tiles = new List<List<Tile>>();
            for (int x = 0; x < columns; x++)
            {
                tiles.Add(new List<Tile>());
                for (int y = 0; y < rows; y++)
                    tiles[x].Add(new Tile { Id = id, Width = 16, Height = 16, Position = new Vector2(x * 16, y * 16) });
            }
            return tiles;
        }

        /// <summary>A layer whose strip holds one white cell, so id 1 draws a white 16x16 square.</summary>
        Layer2D WhiteLayer(int columns, int rows)
        {
            // A 23x23 all-white texture covers the cell (3, 3, 16, 16) that id 1 is expected to
            // map to, so any pixel an id-1 tile draws is opaque white.
            Texture2D strip = new Texture2D(device, 23, 23);
            Color[] white = new Color[23 * 23];
            for (int i = 0; i < white.Length; i++) white[i] = Color.White;
            strip.SetData(white);
            // Block 0 is left empty and block 1 carries User1 = 7, which
            // LayerLooksUpBlocksAndStripCells reads back; every tile uses id 1.
            Layer2D layer = new Layer2D(Tiles(columns, rows, 1), columns, rows, 16, 16, new List<BLKSTR> { new BLKSTR(), new BLKSTR { User1 = 7 } });
            layer.TileStripTexture = strip;
            // The strip is assigned before the source rectangles are built, so id 1 resolves to a
            // cell of this texture.
            layer.BuildSourceRectanglesTileStrip(0, 0);
            return layer;
        }

        /// <summary>Draws into a 64x64 target and tells which 16x16 cells got colour.</summary>
        bool[,] Render(System.Action<SpriteBatch> draw)
        {
            // 64x64 pixels is a 4x4 grid of 16-pixel cells, matching the bool[4, 4] read back
            // below.
            RenderTarget2D target = new RenderTarget2D(device, 64, 64);
            device.SetRenderTarget(target);
            // Clearing to transparent leaves alpha 0 wherever nothing was drawn, which is what the
            // cell test checks.
            device.Clear(Color.Transparent);
            SpriteBatch batch = new SpriteBatch(device);
            batch.Begin();
            draw(batch);
            batch.End();
            // The back buffer is restored before the target's pixels are read back.
            device.SetRenderTarget(null);
            Color[] pixels = new Color[64 * 64];
            target.GetData(pixels);
            bool[,] cells = new bool[4, 4];
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 4; y++)
                    cells[x, y] = pixels[(y * 16 + 8) * 64 + x * 16 + 8].A != 0;
            return cells;
        }

        [Fact]
        public void WrittenMapLoadsThroughTheContentReader()
        {
            // A 3-column, 2-row layer of id 0 tiles, with the strip path relative to the map file.
            MapLayerContent ground = new MapLayerContent { TileStrip = "../Images/tiles/tilestrip", Tiles = Tiles(3, 2, 0) };
            ground.Blocks.Add(new BLKSTR());
            // User2 = 70000 does not fit in 16 bits, so the round trip shows it is kept as a uint;
            // the assertion below expects User3 and User4 as ushort and User5 to User7 as byte.
            ground.Blocks.Add(new BLKSTR { User1 = 1, User2 = 70000, User3 = 3, User4 = 4, User5 = 5, User6 = 6, User7 = 7 });
            // This tile has no Position set, yet after loading it is expected at (32, 16), column
            // 2 and row 1 at 16 pixels each.
            ground.Tiles[2][1] = new Tile { Id = 1, Walkable = true, Width = 16, Height = 16 };
            MapLayerContent objects = new MapLayerContent { TileStrip = "../Images/tiles/tilestrip", Tiles = Tiles(3, 2, 0) };
            objects.Blocks.Add(new BLKSTR());
            // Written beside the shipped maps, so its tile strip is the one the build made.
            using (FileStream stream = File.Create(Path.Combine(System.AppContext.BaseDirectory, "Content", "Maps", "WriterTest.xnb")))
                MapContentWriter.Write(stream, new List<MapLayerContent> { ground, objects });

            // The asset name has no extension and is relative to the "Content" root given to the
            // ContentManager.
            Map2D map = new ContentManager(game.Game.Services, "Content").Load<Map2D>(@"Maps\WriterTest");

            Assert.Equal(2, map.NumChildLayers);
            Layer2D layer = (Layer2D)map.GetLayerAt(0);
            Assert.Equal(3, layer.MapWidth);
            Assert.Equal(2, layer.MapHeight);
            Assert.Equal(16, layer.TileWidth);
            BLKSTR block = layer.GetBlockInformation(1).Value;
            Assert.Equal(new object[] { 1u, 70000u, (ushort)3, (ushort)4, (byte)5, (byte)6, (byte)7 },
                new object[] { block.User1, block.User2, block.User3, block.User4, block.User5, block.User6, block.User7 });
            Tile tile = layer.Tiles[2][1];
            Assert.Equal(1, tile.Id);
            Assert.True(tile.Walkable);
            Assert.Equal(new Vector2(32, 16), tile.Position);
            // Checks the width of the loaded strip texture, showing the strip path was resolved
            // and loaded.
            Assert.Equal(403, layer.TileStripTexture.Width);
            Assert.NotNull(map.GetLayerAt(1));
        }

        [Fact]
        public void WindowedDrawDrawsTheColumnsAndRowsUnderTheCamera()
        {
            Layer2D layer = WhiteLayer(3, 2);
            // The window arguments 1, 0, 3, 1 are expected to draw columns 1 and 2 of row 0 only,
            // leaving column 0 and row 1 empty.
            bool[,] drawn = Render(batch => layer.Draw(0, batch, new Vector2(8, 8), Color.White, 1, 0, 3, 1));
            Assert.False(drawn[0, 0]);
            Assert.True(drawn[1, 0]);
            Assert.True(drawn[2, 0]);
            Assert.False(drawn[1, 1]);
        }

        [Fact]
        public void LayerLooksUpBlocksAndStripCells()
        {
            Layer2D layer = WhiteLayer(2, 2);
            Assert.Equal(7u, layer.GetBlockInformation(1).Value.User1);
            // Indexes outside the two blocks, above or below, give null rather than throwing.
            Assert.Null(layer.GetBlockInformation(2));
            Assert.Null(layer.GetBlockInformation(-1));
            // Id 0 maps to Rectangle.Empty, so a tile with id 0 draws nothing.
            Assert.Equal(Rectangle.Empty, layer.GetTileSourceRectangle(0));
            Assert.Equal(new Rectangle(3, 3, 16, 16), layer.GetTileSourceRectangle(1));
        }

        [Fact]
        public void LayerFindsTilesByRectangleAndPoint()
        {
            Layer2D layer = WhiteLayer(2, 2);
            // On a 2x2 layer covering 0 to 32, the rectangle x 12 to 20, y 4 to 8 crosses the
            // column boundary at 16 in row 0, so it hits tiles (0, 0) and (1, 0).
            Assert.Equal(2, layer.IntersectTiles(new Rectangle(12, 4, 8, 4)).Count);
            // A miss gives null, not an empty list.
            Assert.Null(layer.IntersectTiles(new Rectangle(100, 100, 4, 4)));
            // The point (20, 20) falls in the tile at (16, 16); (40, 40) lies past the layer's
            // 32-pixel edge.
            Assert.Equal(new Vector2(16, 16), layer.ContainsTile(new Vector2(20, 20)).Value.Position);
            Assert.Null(layer.ContainsTile(new Vector2(40, 40)));
        }

        [Fact]
        public void SpriteBatchDrawsAMapAndTheMapsItHolds()
        {
            // Adding a map initialises it, so the nested map can take its layer after it is added.
            Map2D inner = new Map2D();
            Map2D map = new Map2D();
            map.Init();
            // A one-row, two-tile layer that is added to the outer map first.
            Layer2D wide = WhiteLayer(2, 1);
            map.Add(wide);
            map.Add(inner);
            inner.Add(WhiteLayer(1, 1));
            // Blanking the outer layer's first tile to id 0 means any colour in that spot must
            // come from the nested map.
            wide.Tiles[0][0] = new Tile { Id = 0, Width = 16, Height = 16, Position = Vector2.Zero };

            // Draws the whole map through a SpriteBatch call at (8, 24); only the row 1 sample
            // points are expected to get colour.
            bool[,] drawn = Render(batch => batch.Draw(0f, map, new Vector2(8, 24), Color.White));
            Assert.True(drawn[1, 1]);   // the outer layer's second tile
            Assert.True(drawn[0, 1]);   // the nested map's one tile
            Assert.False(drawn[0, 0]);
        }

        [Fact]
        public void MapsCountFindAndRemoveLayersThroughNestedMaps()
        {
            // Three separate one-tile layers so each can be identified with Assert.Same.
            Layer2D first = WhiteLayer(1, 1), second = WhiteLayer(1, 1), third = WhiteLayer(1, 1);
            Map2D inner = new Map2D();
            Map2D map = new Map2D();
            map.Init();
            inner.Init();
            inner.Add(second);
            inner.Add(third);
            map.Add(first);
            map.Add(inner);

            // The count includes the nested map's two layers, and indexes run through them in the
            // order they were added: first, then second and third.
            Assert.Equal(3, map.NumChildLayers);
            Assert.Same(first, map.GetLayerAt(0));
            Assert.Same(second, map.GetLayerAt(1));
            Assert.Same(third, map.GetLayerAt(2));
            // An index past the three layers gives null.
            Assert.Null(map.GetLayerAt(4));

            // Removing from the nested map changes the outer map's count and moves third down to
            // index 1.
            inner.Remove(second);
            Assert.Equal(2, map.NumChildLayers);
            Assert.Same(third, map.GetLayerAt(1));
            map.Remove(first);
            Assert.Same(third, map.GetLayerAt(0));
        }
    }
}
