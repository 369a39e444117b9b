using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentWriter
{
    /// <summary>
    /// Writes the three XACT files that MonoGame's AudioEngine, SoundBank and WaveBank read: the
    /// global settings with their categories, a sound bank with one cue per name, and a wave bank
    /// of silent 16-bit mono PCM waves. Music cues loop; sound effect cues play once.
    /// </summary>
    static class XactWriter
    {
        const int SampleRate = 22050;
        const byte ZeroDecibels = 0xB4;
        const string WaveBankName = "Wave Bank";

        public static void Write(string outputDir, string settingsFile, string soundBankFile, string waveBankFile,
            IList<string> categories, IList<KeyValuePair<string, string>> cues, string loopingCategory)
        {
            Directory.CreateDirectory(outputDir);
            File.WriteAllBytes(Path.Combine(outputDir, settingsFile), Settings(categories));
            File.WriteAllBytes(Path.Combine(outputDir, soundBankFile), SoundBank(categories, cues, loopingCategory));
            // Wave 0 is a half second for the effects, wave 1 a second that the music loops.
            File.WriteAllBytes(Path.Combine(outputDir, waveBankFile), WaveBank(new[] { SampleRate, SampleRate * 2 }));
        }

        static byte[] Settings(IList<string> categories)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream, Encoding.ASCII);
            const int categoriesOffset = 77;
            int namesOffset = categoriesOffset + 10 * categories.Count;

            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)0);   // tool version
            w.Write((ushort)42);  // format version
            w.Write((ushort)0);   // crc
            w.Write(0L);          // last modified
            w.Write((byte)1);     // platform
            w.Write((ushort)categories.Count);
            w.Write((ushort)0);   // variables
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);   // rpc curves
            w.Write((ushort)0);   // dsp presets
            w.Write((ushort)0);   // dsp parameters
            w.Write(categoriesOffset);
            w.Write(namesOffset); // variables (none)
            w.Write(0);
            w.Write(0);           // category name index
            w.Write(0);
            w.Write(0);           // variable name index
            w.Write(namesOffset); // category names
            w.Write(namesOffset); // variable names (none)
            w.Write(0);           // rpc
            w.Write(0);           // dsp presets
            w.Write(0);           // dsp parameters

            foreach (string category in categories)
            {
                w.Write((byte)0xFF);   // no instance limit
                w.Write((ushort)0);    // fade in
                w.Write((ushort)0);    // fade out
                w.Write((byte)0);      // instance flags
                w.Write((ushort)0);
                w.Write(ZeroDecibels); // volume
                w.Write((byte)0x2);    // public
            }
            foreach (string category in categories)
            {
                w.Write(Encoding.ASCII.GetBytes(category));
                w.Write((byte)0);
            }
            return stream.ToArray();
        }

        static byte[] SoundBank(IList<string> categories, IList<KeyValuePair<string, string>> cues, string loopingCategory)
        {
            const int headerLength = 74;
            const int soundLength = 10 + 9;  // one complex sound with its one clip
            const int clipEventsLength = 1 + 6 + 10;
            int waveBankNamesOffset = headerLength;
            int cueNamesOffset = waveBankNamesOffset + 64;
            byte[] cueNames = Encoding.ASCII.GetBytes(string.Join("\0", Names(cues)) + "\0");
            int simpleCuesOffset = cueNamesOffset + cueNames.Length;
            int soundsOffset = simpleCuesOffset + 5 * cues.Count;
            int eventsOffset = soundsOffset + soundLength * cues.Count;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream, Encoding.ASCII);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)0);   // tool version
            w.Write((ushort)43);  // format version
            w.Write((ushort)0);   // crc
            w.Write(0L);          // last modified
            w.Write((byte)1);     // platform
            w.Write((ushort)cues.Count); // simple cues
            w.Write((ushort)0);   // complex cues
            w.Write((ushort)0);
            w.Write((ushort)cues.Count);
            w.Write((byte)1);     // wave banks
            w.Write((ushort)cues.Count); // sounds
            w.Write((ushort)cueNames.Length);
            w.Write((ushort)0);
            w.Write(simpleCuesOffset);
            w.Write(0);           // complex cues
            w.Write(cueNamesOffset);
            w.Write(0);
            w.Write(0);           // variation tables
            w.Write(0);
            w.Write(waveBankNamesOffset);
            w.Write(0);           // cue name hash table
            w.Write(0);           // cue name hash values
            w.Write(soundsOffset);

            byte[] bankName = new byte[64];
            Encoding.ASCII.GetBytes(WaveBankName).CopyTo(bankName, 0);
            w.Write(bankName);
            w.Write(cueNames);

            for (int i = 0; i < cues.Count; i++)
            {
                w.Write((byte)0);     // flags
                w.Write(soundsOffset + soundLength * i);
            }

            for (int i = 0; i < cues.Count; i++)
            {
                w.Write((byte)0x1);   // complex: played through its clip
                w.Write((ushort)categories.IndexOf(cues[i].Value));
                w.Write(ZeroDecibels);
                w.Write((short)0);    // pitch
                w.Write((byte)0);     // priority
                w.Write((ushort)0);   // filter
                w.Write((byte)1);     // clips
                w.Write(ZeroDecibels);
                w.Write(eventsOffset + clipEventsLength * i);
                w.Write((ushort)0);   // filter flags
                w.Write((ushort)0);   // filter frequency
            }

            for (int i = 0; i < cues.Count; i++)
            {
                bool loops = cues[i].Value == loopingCategory;
                w.Write((byte)1);     // events
                w.Write(1u);          // play wave at time 0
                w.Write((ushort)0);   // random offset
                w.Write((byte)0);
                w.Write((byte)0);     // event flags
                w.Write((ushort)(loops ? 1 : 0)); // track
                w.Write((byte)0);     // wave bank
                w.Write((byte)(loops ? 255 : 0)); // 255 loops forever
                w.Write((ushort)0);   // pan angle
                w.Write((ushort)0);   // pan arc
            }
            return stream.ToArray();
        }

        static byte[] WaveBank(int[] sampleCounts)
        {
            const int headerLength = 52;
            const int bankDataLength = 96;
            const int entryLength = 24;
            int metaOffset = headerLength + bankDataLength;
            int dataOffset = metaOffset + entryLength * sampleCounts.Length;
            int dataLength = 0;
            foreach (int samples in sampleCounts)
                dataLength += samples * 2;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream, Encoding.ASCII);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);          // version
            w.Write(44);          // header version
            w.Write(headerLength); w.Write(bankDataLength);
            w.Write(metaOffset); w.Write(entryLength * sampleCounts.Length);
            w.Write(0); w.Write(0); // seek tables
            w.Write(0); w.Write(0); // entry names
            w.Write(dataOffset); w.Write(dataLength);

            w.Write(0);           // flags
            w.Write(sampleCounts.Length);
            byte[] name = new byte[64];
            Encoding.ASCII.GetBytes(WaveBankName).CopyTo(name, 0);
            w.Write(name);
            w.Write(entryLength);
            w.Write(0);           // entry name size
            w.Write(4);           // alignment
            w.Write(0);           // compact format
            w.Write(0L);          // build time

            // PCM, one channel, the sample rate, block align 2, 16 bits.
            uint format = 0u | (1u << 2) | ((uint)SampleRate << 5) | (2u << 23) | (1u << 31);
            int offset = 0;
            foreach (int samples in sampleCounts)
            {
                w.Write(samples << 4); // duration
                w.Write(format);
                w.Write(offset);
                w.Write(samples * 2);
                w.Write(0);       // loop start
                w.Write(0);       // loop length
                offset += samples * 2;
            }
            w.Write(new byte[dataLength]);
            return stream.ToArray();
        }

        static IEnumerable<string> Names(IList<KeyValuePair<string, string>> cues)
        {
            foreach (KeyValuePair<string, string> cue in cues)
                yield return cue.Key;
        }
    }
}
