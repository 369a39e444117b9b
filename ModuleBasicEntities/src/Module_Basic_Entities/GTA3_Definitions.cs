using System;

namespace Module_Basic_Entities {
    /// <summary>
    /// Map header record; field offsets are in the trailing comments.
    /// </summary>
    public struct MPHD {
        /// <summary>
        /// These are C# chars, two bytes each, so the layout does not match the one-byte offsets
        /// listed.
        /// </summary>
        public char MapVerHigh;            // +0      map version num, usually 0x03
        public char MapVerLow;             // +1      map version num, usually 0x04
        public char Lsb;                    // +2 (bit 5 - 4-bit color (0x0a), bit 7 - map type (0-overhead, 1-underground)
        public char MapType;                // +3  used for day/night pairs of maps?
        public short MapWidth;              // +4  in blocks
        public short MapHeight;             // +6  in blocks
        public short Reserved1;             // +8  0x00 ?
        public short Reserved2;             // +A  0x10 ?
        public short BlockWidth;            // +C  block width in pixels, usually 64
        public short BlockHeight;           // +E  block height in pixels, usually 64
        public short BlockDepth;            // +10      block replace float, set to 20 by sfSET files, modifies the following fields:
                                            //		width:  final_width = (block_width - 2  * block_depth) + gap_x
                                            //		height: final_height = (block_height - 2  * block_depth) + gap_y
        public short BlockStrSize;          // +12 in bytes
        /// <summary>
        /// Count of block records.
        /// </summary>
        public short NumBlockStr;           // +14
        public short NumBlockGfx;           // +16
        /// <summary>
        /// The key color lets one palette entry or one 16-bit color be treated as transparent.
        /// </summary>
        public byte Ckey8bit;              // +18      index of colour key 
        public byte CkeyRed;               // +19      red component of 16bit colour key (the same colour used in the corresponding GXT pack)
        public byte CkeyGreen;             // +1A      green component
        public byte CkeyBlue;              // +1B      blue component
        public short BlockGapX;             // +1C
        public short BlockGapY;             // +1E
        public short BlockStaggerX;         // +20
        public short BlockStaggerY;         // +22
        public short ClickMask;             // +24
        public short Pillars;               // +26
    }

    /// <summary>
    /// One block record in the map file; a layer looks these up by id.
    /// </summary>
    public struct BLKSTR {
        public int bgoff;                   // 0       background texture index? (apply transparency, flashing)
        public int fgoff;                   // 4       foreground texture index? (don't apply transparency, flashing)
        public int fgoff2;                  // 8       alternative foreground texture?
        public int fgoff3;                  // C       third foreground texture?
        /// <summary>
        /// The user fields are opaque values; only User1 and User2 are printed by ToString.
        /// </summary>
        public uint User1;                  // 0x10
        public uint User2;                  // 0x14
        public ushort User3;                // 0x18
        public ushort User4;                // 0x1A
        public byte User5;                  // 0x1C
        public byte User6;                  // 0x1D
        public byte User7;                  // 0x1E

        #region ToString
        public override string ToString() {
            return String.Format("Block Informations:\nUser1: {0}\nUser2: {1}\n", User1, User2);
        }
        #endregion
    }
}
