using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Module_Basic_Entities;
using Module_Persistence;

namespace ContentWriter
{
    /// <summary>
    /// Usage: ContentWriter SOURCE_CONTENT_DIR OUTPUT_CONTENT_DIR. Writes Maps/LevelN.xnb from the
    /// level sources Maps/LevelN.txt and their legend, and the XACT files from Audio/cues.txt.
    /// </summary>
    static class Program
    {
        const string TileStrip = "../Images/tiles/tilestrip";

        static void Main(string[] args)
        {
            string source = args[0], output = args[1];
            Dictionary<char, int[]> legend = ReadLegend(Path.Combine(source, "Maps", "legend.txt"));
            Directory.CreateDirectory(Path.Combine(output, "Maps"));
            foreach (string level in Directory.GetFiles(Path.Combine(source, "Maps"), "Level*.txt"))
            {
                string target = Path.Combine(output, "Maps", Path.GetFileNameWithoutExtension(level) + ".xnb");
                using (FileStream stream = File.Create(target))
                    MapContentWriter.Write(stream, Layers(File.ReadAllLines(level), legend));
            }

            List<KeyValuePair<string, string>> cues = new List<KeyValuePair<string, string>>();
            foreach (string line in Lines(Path.Combine(source, "Audio", "cues.txt")))
            {
                string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                cues.Add(new KeyValuePair<string, string>(parts[0], parts[1].Trim()));
            }
            XactWriter.Write(Path.Combine(output, "Audio"), "exploreAudio.xgs", "Sound bank.xsb", "Wave Bank.xwb",
                new List<string> { "Music", "Sound Effect" }, cues, "Music");
        }

        /// <summary>Legend lines: a cell character, its layer 0 code and its layer 1 code.</summary>
        static Dictionary<char, int[]> ReadLegend(string path)
        {
            Dictionary<char, int[]> legend = new Dictionary<char, int[]>();
            foreach (string line in Lines(path))
            {
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                legend.Add(parts[0][0], new[] { int.Parse(parts[1]), int.Parse(parts[2]) });
            }
            return legend;
        }

        /// <summary>Lines that are neither blank nor comments starting with "//".</summary>
        static IEnumerable<string> Lines(string path)
        {
            return File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.StartsWith("//"));
        }

        /// <summary>
        /// Each grid character gives a code per layer. A tile's id is its code, which is also its
        /// block index (the block's User1 is the code) and its one-based cell in the tile strip.
        /// </summary>
        static List<MapLayerContent> Layers(string[] rows, Dictionary<char, int[]> legend)
        {
            int width = rows.Max(r => r.Length);
            List<MapLayerContent> layers = new List<MapLayerContent>();
            for (int l = 0; l < 2; l++)
            {
                MapLayerContent layer = new MapLayerContent { TileStrip = TileStrip };
                for (int x = 0; x < width; x++)
                {
                    List<Tile> column = new List<Tile>();
                    for (int y = 0; y < rows.Length; y++)
                    {
                        char cell = x < rows[y].Length ? rows[y][x] : '.';
                        int id = legend[cell][l];
                        column.Add(new Tile { Id = id, Walkable = id == 0, Width = 16, Height = 16 });
                    }
                    layer.Tiles.Add(column);
                }
                int blocks = layer.Tiles.SelectMany(c => c).Max(t => t.Id) + 1;
                for (int i = 0; i < blocks; i++)
                    layer.Blocks.Add(new BLKSTR { User1 = (uint)i });
                layers.Add(layer);
            }
            return layers;
        }
    }
}
