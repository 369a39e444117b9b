/*
 * Rebuilds one BLKSTR record from the content stream by reading its seven fields in a fixed order.
 * MapContentReader creates one of these readers for each record it loads in a map layer.
 */
using Microsoft.Xna.Framework.Content;
using System;
using Module_Basic_Entities;


namespace Module_Persistence
{
    class BLKSTRCustomContentTypeReader : ContentTypeReader
    {
        public BLKSTRCustomContentTypeReader(Type targetType) : base(targetType) { }

        /// <summary>
        /// Reads 15 bytes: two 32-bit values, two 16-bit values, then three single bytes; the
        /// writer must emit them in exactly this order.
        /// </summary>
        protected override object Read(ContentReader input, object existingInstance)
        {
            BLKSTR result = new BLKSTR();

            result.User1 = input.ReadUInt32();
            result.User2 = input.ReadUInt32();
            result.User3 = input.ReadUInt16();
            result.User4 = input.ReadUInt16();
            result.User5 = input.ReadByte();
            result.User6 = input.ReadByte();
            result.User7 = input.ReadByte();

            return result;
        }
    }
}
