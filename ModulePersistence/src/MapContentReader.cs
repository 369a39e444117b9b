/*
 * Loads a Map2D from the content stream one layer at a time. Each layer record holds a layer
 * count, BLKSTR records, grid sizes, an external tile-strip texture, the tiles in column order and
 * the strip layout. The two custom readers beside this one decode the BLKSTR and Tile records.
 * Each layer is added to the map before its strip texture and source rectangles are set.
 */
using Microsoft.Xna.Framework.Content;
using Module_Basic_Entities;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Module_Persistence
{
    class MapContentReader : ContentTypeReader<Map2D>
    {
        protected override Map2D Read(ContentReader input, Map2D existingInstance)
        {
            List<List<Tile>> tiles = null;
            List<Tile> column = null;
            List<BLKSTR> blkStr = null;
            Tile tile;

            int numberLayers;
            int layersRead = 0;

            Map2D m = new Map2D();
            m.Init();
            
            Layer2D currentLayer = null;

            // A do-while, so at least one layer is read even when the stored count is zero. The
            // count is re-read for each layer, and the last value read decides when the loop
            // stops.
            do
            {
                tiles = new List<List<Tile>>();
                column = new List<Tile>();
                blkStr = new List<BLKSTR>();

                numberLayers = input.ReadObject<int>();

                int numBSTR = input.ReadObject<int>();

                int i = 0;
                while (i < numBSTR)
                {
                    BLKSTR block = input.ReadObject<BLKSTR>(new BLKSTRCustomContentTypeReader(typeof(BLKSTR)));
                    blkStr.Add(block);
                    i++;
                }


                int columns = input.ReadObject<int>();
                int rows = input.ReadObject<int>();
                int h = input.ReadObject<int>();
                int stripHeight_ = input.ReadObject<int>();
                // The strip texture is loaded as a separate content asset that this file
                // references, not as inline data.
                Texture2D tileStrip = input.ReadExternalReference<Texture2D>();

                int count = 0;
                int j = 0, k = 0;
                // columns * rows tiles are read in total, grouped into columns of rows tiles each.
                while (count < columns * rows)
                {
                    tile = input.ReadObject<Tile>(new TileCustomContentTypeReader(typeof(Tile)));
                    // The column index k and row index j set the position. With stripHeight_ 32
                    // and h 16, the tile at k=2, j=3 sits at (64, 48).
                    tile.Position = new Vector2(k * stripHeight_, j * h);
                    column.Add(tile);
                    // This reduces to j >= rows - 1. After the last tile of a column the column is
                    // closed, and j is set to -1 so the increment below brings it back to 0.
                    if (k * rows + j >= k * rows + rows - 1)
                    {
                        k++;
                        j = -1;
                        tiles.Add(column);
                        column = new List<Tile>();
                    }
                    count++;
                    j++;
                }

                currentLayer = new Layer2D(tiles, columns, rows, h, stripHeight_, blkStr);

                m.Add(currentLayer);

                // read TILE STRIP part and assign it to the current layer
                int totalTiles = input.ReadObject<int>();
                // These values follow the tiles in the stream, so they are read only after the
                // layer is built and added.
                int tileStripWidth = input.ReadObject<int>();
                int tileStripHeight = input.ReadObject<int>();
                currentLayer.TileStripTexture = tileStrip;
                currentLayer.BuildSourceRectanglesTileStrip(totalTiles, tileStripWidth);
                layersRead++;
            } while (layersRead < numberLayers);

            return m;
        }
    }
}
