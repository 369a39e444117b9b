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
            List<Tile> tt = null;
            List<BLKSTR> blkStr = null;
            Tile t;

            int numberLayers;
            int lCount = 0;

            Map2D m = new Map2D();
            m.Init();
            
            Layer2D currentLayer = null;

            do
            {
                tiles = new List<List<Tile>>();
                tt = new List<Tile>();
                blkStr = new List<BLKSTR>();

                // The layer count is read again for every layer, so the value read last decides
                // when the loop stops. Because this is a do-while, at least one layer is always
                // read, even if the count is zero.
                numberLayers = input.ReadObject<int>();

                int numBSTR = input.ReadObject<int>();

                int i = 0;
                while (i < numBSTR)
                {
                    BLKSTR aux = input.ReadObject<BLKSTR>(new BLKSTRCustomContentTypeReader(typeof(BLKSTR)));
                    blkStr.Add(aux);
                    i++;
                }


                int numberTiles = input.ReadObject<int>();
                int w = input.ReadObject<int>();
                int h = input.ReadObject<int>();
                int stripHeight_ = input.ReadObject<int>();
                Texture2D t2d = input.ReadExternalReference<Texture2D>();

                int count = 0;
                int j = 0, k = 0;
                // numberTiles * w tiles are read in total, grouped into numberTiles columns of w
                // tiles each.
                while (count < numberTiles * w)
                {
                    t = input.ReadObject<Tile>(new TileCustomContentTypeReader(typeof(Tile)));
                    // k is the column and j the row within it. For example, with stripHeight_ 32
                    // and h 16, the tile at k=2, j=3 is placed at (64, 48).
                    t.Position = new Vector2(k * stripHeight_, j * h);
                    tt.Add(t);
                    // This reduces to j >= w - 1. After the w-th tile the column is closed, and j
                    // is set to -1 so the increment below brings it back to 0.
                    if (k * w + j >= k * w + w - 1)
                    {
                        k++;
                        j = -1;
                        tiles.Add(tt);
                        tt = new List<Tile>();
                    }
                    count++;
                    j++;
                }

                currentLayer = new Layer2D(tiles, numberTiles, w, h, stripHeight_, blkStr);

                m.Add(currentLayer);

                // read TILE STRIP part and assign it to the current layer
                int totalTiles = input.ReadObject<int>();
                int tileStripWidth = input.ReadObject<int>();
                int tileStripHeight = input.ReadObject<int>();
                currentLayer.TileStripTexture = t2d;
                // The texture must be set before the source areas are built from it.
                currentLayer.BuildSourceRectanglesTileStrip(totalTiles, tileStripWidth);
                lCount++;
            } while (lCount < numberLayers);

            return m;
        }
    }
}
