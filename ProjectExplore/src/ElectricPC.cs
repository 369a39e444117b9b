#region File Description
//
// Electric PC object
//
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace ProjectExplore
{
    /// <summary>
    /// An object that turns off DeathOrbs when shot
    /// </summary>
    class ElectricPC : ObjectBase
    {
        /// <summary>
        /// Once off, a PC stays off; nothing here turns it back on.
        /// </summary>
        private bool off;    // If the PC is off
        public bool Off { get { return off; } }

        /// <summary>
        /// Constructor for ElectricPC
        /// </summary>
        /// <param name="position">Position</param>
        /// <param name="level">Level</param>
        public ElectricPC(Vector2 position, Level level)
            : base(position, level, 16, 16)
        {
            // It takes the tile number, so bodies that ignore tiles, like the laser boss and its
            // lasers, pass through it.
            body.CollisionNumber = (int)CollisionNumbers.Tile;
            animation = new Animation(currentLevel.ContentManager.Load<Texture2D>("Images/objects/pc_onanimation"), body, true, true, 0.1f);
            body.IsStatic = true;
            body.Tag = "ElectricPC";
        }

        /// <summary>
        /// Deactivates the PC and removes all DeathOrbs within range
        /// </summary>
        public void DeactivateElectricity()
        {
            // Setting off before the chain scan stops PCs in range of each other from turning this
            // one off again and looping.
            if (!off)
            {
                // Turn off the PC
                off = true;

                // Create a rectangle for nearby death orbs
                Rectangle orbs = new Rectangle((int)body.Position.X - 400, (int)body.Position.Y - 400, 800, 800);

                // Check for any death orbs inside it, and turn them off
                for (int i = 0; i < currentLevel.ObjectList.Count; i++)
                {
                    // Covers 400 pixels on every side of the PC's position, an 800 by 800 square.
                    if (currentLevel.ObjectList[i].Body.Tag == "Electricity" && currentLevel.ObjectList[i].Body.Rectangle.Intersects(orbs))
                        currentLevel.ObjectList[i].Complete = true;

                    // Chain reaction - check if any other PCs hit by this are in the rectangle, and turn them off too if they are.
                    if (currentLevel.ObjectList[i].Body.Tag == "ElectricPC")
                        if (currentLevel.ObjectList[i].Body.Rectangle.Intersects(orbs))
                            if (!((ElectricPC)currentLevel.ObjectList[i]).Off)
                                ((ElectricPC)currentLevel.ObjectList[i]).DeactivateElectricity();
                }

                // New texture
                animation = null;
                // The animation is cleared before the off texture is set so the off texture is the
                // one shown.
                texture = currentLevel.ContentManager.Load<Texture2D>("Images/objects/pc_off");
            }
        }
    }
}
