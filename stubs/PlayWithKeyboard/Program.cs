// Device stand-in for trying the game without a gamepad: the game, started as Program.Main
// starts it, plus a virtual pad (VirtualGamePad) that follows the keyboard. Arrows: left stick;
// W A S D: right stick (aim); Space: right trigger; Left Shift: left trigger; Z X C V: A B X Y;
// Q E: shoulders; Enter: Start; Backspace: Back.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    class KeyboardGamePad : GameComponent
    {
        static readonly Dictionary<Keys, Buttons> Map = new Dictionary<Keys, Buttons>
        {
            { Keys.Z, Buttons.A }, { Keys.X, Buttons.B }, { Keys.C, Buttons.X }, { Keys.V, Buttons.Y },
            { Keys.Q, Buttons.LeftShoulder }, { Keys.E, Buttons.RightShoulder },
            { Keys.Enter, Buttons.Start }, { Keys.Back, Buttons.Back },
        };

        VirtualGamePad pad;

        public KeyboardGamePad(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            // Attached on the first update, once the game's SDL is running.
            if (pad == null)
                pad = new VirtualGamePad();
            KeyboardState keys = Keyboard.GetState();
            foreach (KeyValuePair<Keys, Buttons> key in Map)
                if (keys.IsKeyDown(key.Key)) pad.Press(key.Value); else pad.Release(key.Value);
            pad.Move(VirtualGamePad.Axis.LeftX, Direction(keys, Keys.Left, Keys.Right));
            pad.Move(VirtualGamePad.Axis.LeftY, Direction(keys, Keys.Up, Keys.Down));
            pad.Move(VirtualGamePad.Axis.RightX, Direction(keys, Keys.A, Keys.D));
            pad.Move(VirtualGamePad.Axis.RightY, Direction(keys, Keys.W, Keys.S));
            pad.Move(VirtualGamePad.Axis.RightTrigger, keys.IsKeyDown(Keys.Space) ? 1 : 0);
            pad.Move(VirtualGamePad.Axis.LeftTrigger, keys.IsKeyDown(Keys.LeftShift) ? 1 : 0);
        }

        static float Direction(KeyboardState keys, Keys negative, Keys positive) =>
            (keys.IsKeyDown(positive) ? 1 : 0) - (keys.IsKeyDown(negative) ? 1 : 0);

        static void Main()
        {
            using (ProjectExplore.ProjectExplore game = new ProjectExplore.ProjectExplore())
            {
                game.Components.Add(new KeyboardGamePad(game));
                game.Run();
            }
        }
    }
}
