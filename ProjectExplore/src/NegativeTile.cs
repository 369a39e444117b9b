/*
 * A solid tile whose only difference is its NegativeTile collision number, so collision code can
 * tell it apart.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class NegativeTile : SolidTile
    {
        public NegativeTile(Vector2 positon, Level currentLevel)
            : base(positon, currentLevel)
        {
            body.CollisionNumber = (int)CollisionNumbers.NegativeTile;
        }
    }
}
