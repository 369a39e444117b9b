using System.Collections.Generic;
using System.IO;
using System.Text;
using Module_Basic_Entities;

namespace Module_Persistence
{
    /// <summary>
    /// One layer as the writer takes it: the block records, the tiles column by column, the tile
    /// size and the tile-strip texture, named relative to the map asset.
    /// </summary>
    public class MapLayerContent
    {
        public List<BLKSTR> Blocks = new List<BLKSTR>();
        public List<List<Tile>> Tiles = new List<List<Tile>>();
        public int TileWidth = 16;
        public int TileHeight = 16;
        public string TileStrip;
    }

    /// <summary>
    /// Writes a map asset (XNB) that MapContentReader reads back: the counterpart of the reader and
    /// its inline BLKSTR and Tile readers, value for value and width for width.
    /// </summary>
    public class MapContentWriter
    {
        const string MapReader = "Module_Persistence.MapContentReader, ModulePersistence";
        const string Int32Reader = "Microsoft.Xna.Framework.Content.Int32Reader";

        public static void Write(Stream output, IList<MapLayerContent> layers)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body, Encoding.UTF8);

            // Type readers: 1 is the map, 2 is Int32 for the counts read through ReadObject<int>.
            writer.Write7BitEncodedInt(2);
            writer.Write(MapReader);
            writer.Write(0);
            writer.Write(Int32Reader);
            writer.Write(0);
            writer.Write7BitEncodedInt(0); // shared resources
            writer.Write7BitEncodedInt(1); // the primary object is read by the map reader

            foreach (MapLayerContent layer in layers)
            {
                int columns = layer.Tiles.Count;
                int rows = columns == 0 ? 0 : layer.Tiles[0].Count;

                WriteInt(writer, layers.Count);
                WriteInt(writer, layer.Blocks.Count);
                foreach (BLKSTR block in layer.Blocks)
                    WriteBlock(writer, block);

                WriteInt(writer, columns);
                WriteInt(writer, rows);
                WriteInt(writer, layer.TileHeight);
                WriteInt(writer, layer.TileWidth);
                writer.Write(layer.TileStrip ?? "");

                foreach (List<Tile> column in layer.Tiles)
                    foreach (Tile tile in column)
                        WriteTile(writer, tile);

                // Tile-strip totals; the reader takes the grid from the texture itself.
                WriteInt(writer, 0);
                WriteInt(writer, 0);
                WriteInt(writer, 0);
            }
            writer.Flush();

            BinaryWriter header = new BinaryWriter(output, Encoding.UTF8, true);
            header.Write(Encoding.ASCII.GetBytes("XNBd"));
            header.Write((byte)5); // XNA 4.0 format
            header.Write((byte)0); // not compressed
            header.Write((int)(10 + body.Length));
            header.Write(body.ToArray());
            header.Flush();
        }

        static void WriteInt(BinaryWriter writer, int value)
        {
            writer.Write7BitEncodedInt(2);
            writer.Write(value);
        }

        static void WriteBlock(BinaryWriter writer, BLKSTR block)
        {
            writer.Write(block.User1);
            writer.Write(block.User2);
            writer.Write(block.User3);
            writer.Write(block.User4);
            writer.Write(block.User5);
            writer.Write(block.User6);
            writer.Write(block.User7);
        }

        static void WriteTile(BinaryWriter writer, Tile tile)
        {
            writer.Write(tile.Walkable);
            writer.Write(tile.Id);
            writer.Write(tile.Width);
            writer.Write(tile.Height);
        }
    }
}
