/*
 * Warp points that send the player to the next warp in the level. Each warp adds its start
 * position to a static list shared by all warps and remembers its index there, so construction
 * order sets the warp order. When a player body touches a warp, the body moves next to the
 * following warp, wrapping from the last to the first. The screen flashes purple and each present
 * player is made invincible and flashes yellow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class Warp : ObjectBase
    {
        static List<Vector2> warpList = new List<Vector2>();
        int warpNumber = 0;
        static int level = 0;

        public Warp(Vector2 position, Level currentLevel)
            : base(position, currentLevel, 16, 16)
        {
            texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/warpobject");

            body.OnCollision += OnCollision;

            // The list is rebuilt when a new level number appears or a position repeats, as when
            // the same level is built again.
            if (level != currentLevel.LevelNumber || warpList.Contains(initialPosition))
            {
                level = currentLevel.LevelNumber;
                warpList.Clear();
            }
            warpNumber = warpList.Count;
            warpList.Add(initialPosition);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            body.Rotation += MathHelper.ToRadians(3);
        }

        public bool OnCollision(CollisionBody body1, CollisionBody body2)
        {
            if (body2.CollisionNumber == (int)CollisionNumbers.Player)
            {
                currentLevel.TileCleanUp(false);
                int nextWarp = 0;
                if (warpNumber + 1 >= warpList.Count)
                    nextWarp = 0;
                else
                    nextWarp = warpNumber + 1;

                // The player lands 50 units left of the target warp. With 3 warps, touching warp 2
                // sends the player to warp 0.
                body2.Position = new Vector2(warpList[nextWarp].X - 50, warpList[nextWarp].Y);

                FinalRenderHandler.PostFlashColor(.25, Color.Purple, 2, .025);
                currentLevel.PlayerOne.Invincible = true;
                currentLevel.PlayerOne.FlashCharacter(2, Color.Yellow, .1, 20, 0);

                if (currentLevel.PlayerTwo != null)
                {
                    currentLevel.PlayerTwo.Invincible = true;
                    currentLevel.PlayerTwo.FlashCharacter(2, Color.Yellow, .1, 20, 0);
                }
            }
            return false;
        }
    }
}
