/*
 * Breaks an enemy sprite into 2x2-pixel blocks that scatter when the enemy dies. The first
 * instance for a given enemy name cuts the texture and stores the block textures and block count
 * in static dictionaries that all instances share. Every instance then builds its own start
 * position and random direction for each block. Update moves every block by a random amount along
 * its direction. Draw renders the shared blocks for a name at this instance's positions, so it
 * must receive the same name that was passed to the constructor.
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
    class DeathEffects
    {
        Texture2D texture;
        Level currentLevel;
        CollisionBody body;
        /// <summary>
        /// Holds one 4-colour group per block, in cutting order. It is filled only by the first
        /// instance for a name.
        /// </summary>
        List<Color[]> pixelList;
        List<Texture2D> textureList;
        /// <summary>
        /// Holds the top-left position of each block. It is indexed in step with directionList and
        /// with the cached textures for the name.
        /// </summary>
        List<Vector2> vectorList;
        List<Direction> directionList;
        /// <summary>
        /// Holds the sprite's pixels rearranged by [x, y], so a 2x2 neighbourhood can be read by
        /// column and row.
        /// </summary>
        Color[,] color2D;
        int counter = 0;
        Random random;

        /// <summary>
        /// Maps an enemy name to its block textures. It is shared by all instances and created
        /// lazily in the constructor.
        /// </summary>
        static Dictionary<string, List<Texture2D>> EnemyTextureList;
        /// <summary>
        /// Maps an enemy name to the number of blocks cut from it. Having an entry marks the name
        /// as already cut.
        /// </summary>
        static Dictionary<string, int> PixelCountList;

        public DeathEffects(Texture2D texture, CollisionBody body, Level currentLevel, string enemyName)
        {
            if (EnemyTextureList == null)
                EnemyTextureList = new Dictionary<string, List<Texture2D>>();
            if (PixelCountList == null)
                PixelCountList = new Dictionary<string, int>();

            this.texture = texture;
            this.body = body;
            this.currentLevel = currentLevel;

            random = new Random();
            color2D = new Color[texture.Width, texture.Height];
            pixelList = new List<Color[]>();
            textureList = new List<Texture2D>();
            vectorList = new List<Vector2>();
            directionList = new List<Direction>();

            // Only the first instance for a name reads pixel data. Later instances reuse the
            // cached count and textures.
            if (!PixelCountList.ContainsKey(enemyName))
            {
                Color[] color1D = new Color[texture.Width * texture.Height];
                texture.GetData<Color>(color1D);

                for (int x = 0; x < texture.Width; x++)
                {
                    for (int y = 0; y < texture.Height; y++)
                    {
                        // GetData returns pixels row by row, so (x, y) sits at index x + y *
                        // Width. In a 10-wide texture, (3, 2) is index 23.
                        color2D[x, y] = color1D[x + y * texture.Width];
                    }
                }

                // Steps in pairs, taking each 2x2 block whose top-left is (x, y), column by
                // column. A trailing odd column or row is dropped: a 5x4 sprite gives x = 0, 2 and
                // y = 0, 2, which is 4 blocks.
                for (int x = 0; x < color2D.GetLength(0); x += 2)
                {
                    for (int y = 0; y < color2D.GetLength(1); y += 2)
                    {
                        if (x + 1 < color2D.GetLength(0))
                            if (y + 1 < color2D.GetLength(1))
                            {
                                Color[] colorArray = new Color[4];
                                if (x + 1 < color1D.Length)
                                {
                                    colorArray[0] = color2D[x, y];
                                    colorArray[1] = color2D[x + 1, y];
                                    colorArray[2] = color2D[x, y + 1];
                                    colorArray[3] = color2D[x + 1, y + 1];
                                }
                                pixelList.Add(colorArray);
                            }

                    }
                }
                PixelCountList.Add(enemyName, pixelList.Count);
            }
            int drawLength = 0;
            int drawHeight = 0;

            // Each pass handles one block. It makes the block's texture only if the name isn't
            // cached yet, then sets the block's start position and picks its direction.
            for (int i = 0; i < PixelCountList[enemyName]; i++)
            {
                Texture2D blockTexture;
                if (!EnemyTextureList.ContainsKey(enemyName))
                {
                    blockTexture = new Texture2D(currentLevel.Handler.Game.GraphicsDevice, 2, 2);
                    blockTexture.SetData<Color>(pixelList[i]);
                    textureList.Add(blockTexture);
                }
                vectorList.Add(new Vector2(body.Position.X - texture.Width / 2 + drawLength, body.Position.Y - texture.Height / 2 + drawHeight));
                // Next(8) returns 0 to 7, one value per direction, so all eight directions are
                // equally likely.
                int randInt = random.Next(8);
                if (randInt == 0)
                    directionList.Add(Direction.DOWN);
                else if (randInt == 1)
                    directionList.Add(Direction.UP);
                else if (randInt == 2)
                    directionList.Add(Direction.LEFT);
                else if (randInt == 3)
                    directionList.Add(Direction.RIGHT);
                else if (randInt == 4)
                    directionList.Add(Direction.UPRIGHT);
                else if (randInt == 5)
                    directionList.Add(Direction.DOWNRIGHT);
                else if (randInt == 6)
                    directionList.Add(Direction.DOWNLEFT);
                else if (randInt == 7)
                    directionList.Add(Direction.UPLEFT);

                counter++;

                if (counter > 3)
                    counter = 0;

                // Blocks start where their pixels sit in the sprite drawn centred on the body,
                // two pixels apart and column by column, in the order they were cut.
                drawHeight += 2;
                // Wraps to the next column after as many blocks as the cutting loop made per
                // column. For height 5, blocks go at rows 0 and 2, because at 4 the check 5 >= 5
                // holds; then the position moves 2 pixels right.
                if (drawHeight + 1 >= texture.Height)
                {
                    drawLength += 2;
                    drawHeight = 0;
                }
            }

            // Only the first instance stores its textures here. Later instances leave their own
            // textureList empty and draw from this cache.
            if (!EnemyTextureList.ContainsKey(enemyName))
            {
                EnemyTextureList.Add(enemyName, textureList);
            }
        }

        /// <summary>
        /// Each call moves every block. random.Next(100) / 25 is integer division, so a step is 0
        /// to 3 pixels. Diagonal directions draw separate random values for x and y.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < directionList.Count; i++)
            {
                int speedModifier = 25;
                int randomModifier = 100;

                if (directionList[i] == Direction.DOWN)
                    vectorList[i] = new Vector2(vectorList[i].X, vectorList[i].Y + (random.Next(randomModifier) / speedModifier));
                else if (directionList[i] == Direction.UP)
                    vectorList[i] = new Vector2(vectorList[i].X, vectorList[i].Y - (random.Next(randomModifier) / speedModifier));
                else if (directionList[i] == Direction.LEFT)
                    vectorList[i] = new Vector2(vectorList[i].X - (random.Next(randomModifier) / speedModifier), vectorList[i].Y);
                else if (directionList[i] == Direction.RIGHT)
                    vectorList[i] = new Vector2(vectorList[i].X + (random.Next(randomModifier) / speedModifier), vectorList[i].Y);
                else if (directionList[i] == Direction.UPRIGHT)
                    vectorList[i] = new Vector2(vectorList[i].X + (random.Next(randomModifier) / speedModifier), vectorList[i].Y - (random.Next(randomModifier) / speedModifier));
                else if (directionList[i] == Direction.DOWNRIGHT)
                    vectorList[i] = new Vector2(vectorList[i].X + (random.Next(randomModifier) / speedModifier), vectorList[i].Y + (random.Next(randomModifier) / speedModifier));
                else if (directionList[i] == Direction.UPLEFT)
                    vectorList[i] = new Vector2(vectorList[i].X - (random.Next(randomModifier) / speedModifier), vectorList[i].Y - (random.Next(randomModifier) / speedModifier));
                else if (directionList[i] == Direction.DOWNLEFT)
                    vectorList[i] = new Vector2(vectorList[i].X - (random.Next(randomModifier) / speedModifier), vectorList[i].Y + (random.Next(randomModifier) / speedModifier));

            }
        }

        /// <summary>
        /// The block count comes from the shared cache for enemyName, and the positions come from
        /// this instance, drawn at layer depth .6.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, string enemyName)
        {
            if (textureList != null)
                for (int i = 0; i < EnemyTextureList[enemyName].Count; i++)
                {
                    spriteBatch.Draw(EnemyTextureList[enemyName][i], vectorList[i], null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, .6f);
                }
        }
    }
}
