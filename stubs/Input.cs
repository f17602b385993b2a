// A stand-in for the input types of XNA Framework 4.0 that src/ calls. Keys are followed from the
// key messages of the program's thread; the mouse is read from WinForms, in the client
// coordinates of the game window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrawingPoint = System.Drawing.Point;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    /// <summary>
    /// Values are Windows virtual-key codes, as in XNA.
    /// </summary>
    public enum Keys { Y = 0x59, Z = 0x5A, LeftShift = 0xA0, LeftControl = 0xA2 }

    public struct KeyboardState
    {
        readonly Keys[] pressedKeys;

        internal KeyboardState(Keys[] pressedKeys)
        {
            this.pressedKeys = pressedKeys;
        }

        public bool IsKeyDown(Keys key) => pressedKeys != null && Array.IndexOf(pressedKeys, key) >= 0;

        public bool IsKeyUp(Keys key) => !IsKeyDown(key);
    }

    public static class Keyboard
    {
        internal static readonly HashSet<Keys> pressedKeys = new HashSet<Keys>();

        public static KeyboardState GetState()
        {
            Keys[] keys = new Keys[pressedKeys.Count];
            pressedKeys.CopyTo(keys);
            return new KeyboardState(keys);
        }
    }

    public struct MouseState
    {
        internal MouseState(int x, int y, ButtonState leftButton, ButtonState rightButton, int scrollWheelValue)
        {
            X = x;
            Y = y;
            LeftButton = leftButton;
            RightButton = rightButton;
            ScrollWheelValue = scrollWheelValue;
        }

        public int X { get; }
        public int Y { get; }
        public ButtonState LeftButton { get; }
        public ButtonState RightButton { get; }
        public int ScrollWheelValue { get; }
    }

    public static class Mouse
    {
        internal static Control window;
        internal static int scrollWheelValue;

        public static MouseState GetState()
        {
            DrawingPoint position = window.PointToClient(Control.MousePosition);
            MouseButtons buttons = Control.MouseButtons;
            return new MouseState(position.X, position.Y,
                (buttons & MouseButtons.Left) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & MouseButtons.Right) != 0 ? ButtonState.Pressed : ButtonState.Released,
                scrollWheelValue);
        }
    }

    /// <summary>
    /// Sees every message of the thread before it is dispatched, whichever window has the focus,
    /// and keeps the keys held and the wheel's total. The generic Shift and Control codes stand
    /// for the left keys.
    /// </summary>
    internal class InputMessageFilter : IMessageFilter
    {
        const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105, WM_MOUSEWHEEL = 0x20A;
        const int VK_SHIFT = 0x10, VK_CONTROL = 0x11;

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    Keyboard.pressedKeys.Add(ToKey((int)m.WParam.ToInt64()));
                    break;
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    Keyboard.pressedKeys.Remove(ToKey((int)m.WParam.ToInt64()));
                    break;
                case WM_MOUSEWHEEL:
                    Mouse.scrollWheelValue += (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
                    break;
            }
            return false;
        }

        static Keys ToKey(int virtualKey)
        {
            if (virtualKey == VK_SHIFT)
                return Keys.LeftShift;
            if (virtualKey == VK_CONTROL)
                return Keys.LeftControl;
            return (Keys)virtualKey;
        }
    }
}
