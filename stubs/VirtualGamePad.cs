// Device stand-in: a gamepad for machines that have none. It attaches one of SDL2's virtual
// game controllers, which MonoGame then reads through GamePad like a real pad. Attach it after
// the game's SDL is initialised, then press and release buttons and move sticks and triggers.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Stubs
{
    public class VirtualGamePad
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public enum Axis { LeftX, LeftY, RightX, RightY, LeftTrigger, RightTrigger }

        static readonly Buttons[] ButtonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight
        };

        readonly IntPtr joystick;

        /// <summary>Attaches a new virtual controller; each one is the next player's pad.</summary>
        public VirtualGamePad()
        {
            int index = SDL_JoystickAttachVirtual(1, 6, ButtonOrder.Length, 0);
            joystick = SDL_JoystickOpen(index);
            if (index < 0 || joystick == IntPtr.Zero)
                throw new InvalidOperationException("SDL could not attach a virtual controller.");
        }

        public void Press(Buttons button) => SetButton(button, 1);

        public void Release(Buttons button) => SetButton(button, 0);

        /// <summary>
        /// Sticks from -1 to 1 (up is -1 in SDL's Y), triggers from 0 to 1. SDL reads a trigger
        /// over the axis's full range, so 0 to 1 is spread from short.MinValue to short.MaxValue.
        /// </summary>
        public void Move(Axis axis, float value) =>
            SDL_JoystickSetVirtualAxis(joystick, (int)axis, axis >= Axis.LeftTrigger
                ? (short)Math.Round(short.MinValue + Math.Clamp(value, 0f, 1f) * ushort.MaxValue)
                : (short)Math.Round(Math.Clamp(value, -1f, 1f) * short.MaxValue));

        void SetButton(Buttons button, byte value) =>
            SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(ButtonOrder, button), value);
    }
}
