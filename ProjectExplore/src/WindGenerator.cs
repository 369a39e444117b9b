#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectExplore
{
    /// <summary>
    /// On placement it fills the open tiles in a straight line from the wall it is mounted on with
    /// Wind objects.
    /// </summary>
    class WindGenerator : ObjectBase
    {
        Direction direction;

        public WindGenerator(Vector2 position, Level currentLevel) 
            : base(position, currentLevel, 16, 16) //super
        {
            body.CollisionNumber = (int)CollisionNumbers.Tile;
            body.Tag = "WindGenerator";
            
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/objects/windgentilesheet"),
                body, true, true, 0.02f); //animation

            // Gives the side of the nearest tile; the wind blows the other way, away from the
            // wall.
            direction = currentLevel.FindNearestTile(body, false, true); //gets rectangle the wind emitter is attached to

            // Called only from the constructor, so the wind column is fixed when the level loads
            // and does not follow later tile changes.
            GenerateWind(); //generates wind
        }

        private void GenerateWind()
        {
            // Pixel position to tile index with 16 pixel tiles, e.g. X 100 gives column 6.
            int xCoordinate = (int)body.Position.X / 16; //x coordinate
            int yCoordinate = (int)body.Position.Y / 16; //y coordinate

            if (direction == Direction.DOWN) //if the wind emitter is under a wall
            {
                //goes up until levels top, or until an obstructing blcok is found.
                for (int i = yCoordinate - 1; i >= 0; i--)
                {
                    //if obstruction is found
                    if (currentLevel.LayerOneUserOne[xCoordinate, i] == 1 ||
                        currentLevel.LayerOneUserOne[xCoordinate, i] == 3)
                        break;

                    //creates wind
                    currentLevel.ObjectList.Add(new Wind(new Vector2(xCoordinate * 16, i * 16), currentLevel, Direction.UP));
                }
            }

            if (direction == Direction.UP) //if the wind emitter is above a wall
            {
                //goes down until levels bottom, or until an obstructing blcok is found.
                for (int i = yCoordinate + 1; i < currentLevel.LayerOneUserOne.GetLength(1); i++)
                {
                    //if obstruction is found
                    if (currentLevel.LayerOneUserOne[xCoordinate, i] == 1 ||
                        currentLevel.LayerOneUserOne[xCoordinate, i] == 3)
                        break;

                    //creates wind
                    currentLevel.ObjectList.Add(new Wind(new Vector2(xCoordinate * 16, i * 16), currentLevel, Direction.DOWN));
                }
            }

            if (direction == Direction.RIGHT) //if the wind emitter is right of a wall
            {
                //goes left until levels left, or until an obstructing blcok is found.
                for (int i = xCoordinate - 1; i >= 0; i--)
                {
                    //if obstruction is found
                    if (currentLevel.LayerOneUserOne[i, yCoordinate] == 1 ||
                        currentLevel.LayerOneUserOne[i, yCoordinate] == 3)
                        break;

                    //creates wind
                    currentLevel.ObjectList.Add(new Wind(new Vector2(i * 16, yCoordinate * 16), currentLevel, Direction.LEFT));
                }
            }

            if (direction == Direction.LEFT) //if the wind emitter is left of a wall
            {
                //goes right until levels right, or until an obstructing blcok is found.
                for (int i = xCoordinate + 1; i < currentLevel.LayerOneUserOne.GetLength(0); i++)
                {
                    //if obstruction is found
                    if (currentLevel.LayerOneUserOne[i, yCoordinate] == 1 ||
                        currentLevel.LayerOneUserOne[i, yCoordinate] == 3)
                        break;

                    //creates wind
                    currentLevel.ObjectList.Add(new Wind(new Vector2(i * 16, yCoordinate * 16), currentLevel, Direction.RIGHT));
                }
            }
        }
    }
}
