/*
 * Holds process-wide input settings: the gamepad index used for player one and for player two, and
 * one stored gamepad state per player. All of them are static, so any code can read or replace
 * them without holding an instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectExplore
{
    class Settings
    {
        public static PlayerIndex GlobalPlayerOneIndex = PlayerIndex.One;
        public static PlayerIndex GlobalPlayerTwoIndex = PlayerIndex.Two;

        static GamePadState oldGamePadState;
        static GamePadState oldGamePadStateTwo;

        public static GamePadState OldGamePadState
        {
            get { return oldGamePadState; }
            set { oldGamePadState = value; }
        }

        public static GamePadState OldGamePadStateTwo
        {
            get { return oldGamePadStateTwo; }
            set { oldGamePadStateTwo = value; }
        }
    }
}
