/*
 * Keeps two snapshots of keyboard and mouse state and derives edge events by comparing them.
 * Update must run once per frame before any query, since it shifts current into last and reads
 * fresh state. A simulate call forces the matching click property true until the next Update
 * clears it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace EvveRel
{
    /// Helper for reading input from keyboard and mouse. This class tracks both
    /// the current and previous state of both input devices.
    public class Input
    {
        /// <summary>
        /// Both snapshots start as default states, so nothing reads as pressed before the first
        /// Update.
        /// </summary>
        public KeyboardState LastKeyboard, CurrentKeyboard;
        public MouseState LastMouse, CurrentMouse;

        bool simulateNewLeftClickUntilNextUpdate;
        bool simulateNewRightClickUntilNextUpdate;

        /// <summary>
        /// Example: wheel at 240 now and 120 before gives 120; zero when unchanged.
        /// </summary>
        public int MouseWheelDelta => CurrentMouse.ScrollWheelValue - LastMouse.ScrollWheelValue;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the simulated flag alone reports a click.
        /// </summary>
        public bool NewLeftMouseClicked => simulateNewLeftClickUntilNextUpdate || CurrentMouse.LeftButton == ButtonState.Pressed && LastMouse.LeftButton == ButtonState.Released;

        public bool NewLeftMouseReleased => CurrentMouse.LeftButton == ButtonState.Released && LastMouse.LeftButton == ButtonState.Pressed;

        public bool NewRightMouseClicked => simulateNewRightClickUntilNextUpdate || CurrentMouse.RightButton == ButtonState.Pressed && LastMouse.RightButton == ButtonState.Released;

        public Input()
        {
            LastKeyboard = new KeyboardState();
            CurrentKeyboard = new KeyboardState();

            LastMouse = new MouseState();
            CurrentMouse = new MouseState();
        }

        /// Reads the latest state of the keyboard and mouse.
        public void Update()
        {
            // Clearing first means a simulated click set after Update lasts just for the rest of
            // that frame.
            simulateNewLeftClickUntilNextUpdate = false;

            simulateNewRightClickUntilNextUpdate = false;
            
            LastKeyboard = CurrentKeyboard;
            CurrentKeyboard = Keyboard.GetState();
            
            LastMouse = CurrentMouse;
            CurrentMouse = Mouse.GetState();
            
        }

        /// Checks whether the given key went down since the last update.
        public bool IsNewKeyPressed(Keys keys)
        {
            // True only on the first Update that sees the key down.
            return CurrentKeyboard.IsKeyDown(keys) &&
                   LastKeyboard.IsKeyUp(keys);
        }

        public void SimulateNewLeftClicksUntilNextFrame()
        {
            simulateNewLeftClickUntilNextUpdate = true;
        }

        public void SimulateNewRightClicksUntilNextFrame()
        {
            simulateNewRightClickUntilNextUpdate = true;
        }
    }
}
