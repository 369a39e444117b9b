/*
 * A locked wall that opens when player one comes near with the matching key, or with enough
 * artifacts for an artifact wall. Every action step tests a 120-unit square centred on the wall's
 * starting position against the player's rectangle. If the condition holds, the wall takes itself
 * out of the simulation; otherwise it shows a dialog naming what is needed. The wall keeps its
 * colour and stays invincible.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class EnemyActor_ColorWall : EnemyActor_Wall
    {
        public enum WallType
        {
            RedWall,
            BlueWall,
            GreenWall,
            ArtifactWall
        };

        Rectangle checkRectangle;
        public WallType wallType;

        public EnemyActor_ColorWall(Vector2 position, Level level, WallType wallType)
            : base(position, level)
        {
            ignoreColorChange = true;
            invincible = true;

            this.wallType = wallType;

            // The square is fixed at construction, so it doesn't follow the body if the body
            // moves.
            checkRectangle = new Rectangle((int)body.Position.X - 60, (int)body.Position.Y - 60, 120, 120);

            if (wallType == WallType.RedWall)
                enemyColor = Color.Red;
            else if (wallType == WallType.BlueWall)
                enemyColor = Color.Blue;
            else if (wallType == WallType.GreenWall)
                enemyColor = Color.Green;
            else if (wallType == WallType.ArtifactWall)
                enemyColor = Color.Gold;
        }

        protected override void EnemyAction(GameTime gameTime)
        {
            if (checkRectangle.Intersects(currentLevel.PlayerOne.Body.Rectangle))
            {
                if (wallType == WallType.RedWall)
                {
                    if (currentLevel.RedKeyFound)
                        body.InSimulation = false;
                    else
                        currentLevel.ShowDialogText("Red Key Access Only.", 3, false, 2);
                }
                else if (wallType == WallType.GreenWall)
                {
                    if (currentLevel.GreenKeyFound)
                        body.InSimulation = false;
                    else
                        currentLevel.ShowDialogText("Green Key Access Only.", 3, false, 2);
                }
                else if (wallType == WallType.BlueWall)
                {
                    if (currentLevel.BlueKeyFound)
                        body.InSimulation = false;
                    else
                        currentLevel.ShowDialogText("Blue Key Access Only.", 3, false, 2);
                }
                else if (wallType == WallType.ArtifactWall)
                {
                    // The requirement grows with the level: level 2 needs 6 artifacts.
                    if (currentLevel.CurrentUpgrades.AmountOfArtifacts() >= currentLevel.LevelNumber * 3)
                    {
                        body.InSimulation = false;
                    }
                    else
                        currentLevel.ShowDialogText(currentLevel.LevelNumber * 3 + " Artifacts Required\nTo Access Area.", 3, false, 2);
                }
            }

            if (!body.InSimulation)
                health = 9993;

            base.EnemyAction(gameTime);

            // Invincibility is set again after the base action, so the wall enters the next frame
            // invincible whatever the base step changed.
            invincible = true;
        }
    }
}
