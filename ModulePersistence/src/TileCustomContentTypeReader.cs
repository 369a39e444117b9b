/*
 * Decodes one Tile record for MapContentReader as a boolean walkable flag followed by three 32-bit
 * integers: id, width and height.
 */
using Microsoft.Xna.Framework.Content;
using System;
using Module_Basic_Entities;

namespace Module_Persistence
{
    class TileCustomContentTypeReader : ContentTypeReader
    {
        public TileCustomContentTypeReader(Type targetType) : base(targetType) { }

        /// <summary>
        /// The stream holds no position for the tile; MapContentReader sets it from the tile's grid
        /// slot.
        /// </summary>
        protected override object Read(ContentReader input, object existingInstance)
        {
            Tile result = new Tile();

            result.Walkable = input.ReadBoolean();
            result.Id = input.ReadInt32();
            result.Width = input.ReadInt32();
            result.Height = input.ReadInt32();

            return result;
        }
    }
}
