using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Point = System.Drawing.Point;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace EvveRel
{
    /// <summary>
    /// Hosts the game loop on a window handle owned by a Windows Forms form. Only one instance is
    /// expected, because the constructor overwrites the static SM that every ScreenBase reads when
    /// it is built.
    /// </summary>
    public class ScreenManager : Game
    {
        #region GlobalVariables
        /// <summary>
        /// Set in the constructor, so any ScreenBase made before a ScreenManager exists gets a null
        /// SM.
        /// </summary>
        public static ScreenManager SM;

        public GraphicsDeviceManager Graphics;

        // the drawing space allocated by the hosting program (this should be supplied to the screen manager, driven by some sort of set methods)
        IntPtr drawSurface;

        // a queue to store actions that are requested to be done next update cycle, thread locked
        public delegate bool Action();
        readonly object actionQueueLock;
        readonly Queue<Action> actionQueueRO;
        //ActionList to be re-queued next cycle instead of getting lost
        readonly Queue<Action> actionsToRequeueRO;

        // exclusive screens
        ScreenBase exclusiveScreen;

        public int NumberOfProcessors;

        public SpriteBatch SpriteBatch_;
        public CommonContent CommonContent_;

        public UserSettings UserSettings;
        public MainMenuForm MainForm;

        // the stack of screens that this screen manager handles
        readonly object screenStackLock;
        List<ScreenBase> screenStack;

        ScreenBase[] screenStackForUpdate;
        ScreenBase[] screenStackForDraw;

        public Random Random_;

        public Viewport FullViewport;
        public Rectangle FullRectangle;
        public Vector2 ScreenCenter;
        public GameTime GameTimeUpdate;
        public GameTime GameTimeDraw;

        public bool ThisScreenHasFocus;
        public bool CoveredByOtherScreen;

        //the main input object, which houses mouse/keyboard/gamepad
        public Input Input_;

        //active = whether this screenmanager is on top or not basically
        public bool ActiveRO;

        public bool SimulateNewLeftClick;
        public bool SimulateNewRightClick;

        public readonly Color ColorWhite = Color.White;
        public readonly Color ColorBlack = Color.Black;
        public readonly Color ColorGray = Color.Gray;
        public readonly TimeSpan TimeSpanZero = new TimeSpan(0, 0, 0, 0, 0); // we are going to compare timespans regularly, and this'll save us some calls to new
        public readonly Vector2 Vector2Zero = Vector2.Zero;
        #endregion

        public event EventHandler<EventArgs> GraphicsDeviceResetCompleted;



        /// <summary>
        /// The order matters here. SM is assigned first so that screens built from later callbacks
        /// can find the manager, and the PreparingDeviceSettings handler must be attached before
        /// the device is created in Initialize.
        /// </summary>
        public ScreenManager(IntPtr drawSurface, MainMenuForm mainForm)
        {
            SM = this;

            mainForm.SM = this;
            // Closing the form unloads every screen's content through the override below, not
            // through XNA's own shutdown.
            mainForm.FormClosed += (e, l) => { UnloadContent(); };

            //try maximized, hope it works
            mainForm.WindowState = FormWindowState.Maximized;

            // initialize thread and cross thread utilities
            actionQueueRO = new Queue<Action>(10);
            actionsToRequeueRO = new Queue<Action>(10);
            actionQueueLock = new object();

            Graphics = new GraphicsDeviceManager(this);

            Graphics.SynchronizeWithVerticalRetrace = false;
            IsFixedTimeStep = true;

            Graphics.PreferMultiSampling = true;

            NumberOfProcessors = Environment.ProcessorCount;

            // allow this object to use the space defined in mainForm
            this.drawSurface = drawSurface;
            // Redirects the device's presentation to drawSurface instead of the game's own window.
            // It also queues a back buffer resize so the first frame matches the render box.
            Graphics.PreparingDeviceSettings
                += new EventHandler<PreparingDeviceSettingsEventArgs>(Graphics_PreparingDeviceSettings);

            // Never visible
            Control.FromHandle(Window.Handle).VisibleChanged += (e, l) =>
            {
                if (Control.FromHandle(Window.Handle).Visible)
                {
                    Control.FromHandle(Window.Handle).Visible = false;
                }
            };

            IsMouseVisible = true;

            MainForm = mainForm;
            //This handles "focus to resize", makes it smoother
            MainForm.SizeChanged += (e, l) =>
            {
                // This check keeps repeated SizeChanged events from piling up several resets in
                // one frame. Contains reads the queue without taking actionQueueLock.
                if (!actionQueueRO.Contains(ACTIONResetGraphicsDeviceWithNewWindowSize))
                {
                    EnqueueAction(ACTIONResetGraphicsDeviceWithNewWindowSize);
                }
            };

            mainForm.Move += new EventHandler(HandleWindowMoved); // in case user moves window
            Window.AllowUserResizing = true; // allow resizing

            // 1/60.0 is used because 1/60 in integer arithmetic would be zero.
            TargetElapsedTime = TimeSpan.FromSeconds(1 / 60.0);
            Content.RootDirectory = "Content";

            // we need to initialize the list after initializing the screen manager object
            screenStack = new List<ScreenBase>(10);
            screenStackLock = new object();

            //Input
            Input_ = new Input();

            Random_ = new Random();
        }

        void Graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            e.GraphicsDeviceInformation.PresentationParameters.DeviceWindowHandle = drawSurface;

            if (!actionQueueRO.Contains(ACTIONResetGraphicsDeviceWithNewWindowSize))
            {
                EnqueueAction(ACTIONResetGraphicsDeviceWithNewWindowSize);
            }
        }

        //Must enqueue in update so render surface is not bugged
        bool ACTIONResetGraphicsDeviceWithNewWindowSize()
        {
            if (MainForm.WindowState != FormWindowState.Minimized
                && Input_.CurrentMouse.LeftButton == ButtonState.Released
                && Input_.CurrentMouse.RightButton == ButtonState.Released)
            {
                // PresentationParameters is a class, so this edits the device's own settings
                // object before passing it to Reset.
                PresentationParameters newPresentationParameters = GraphicsDevice.PresentationParameters;
                PictureBox newXNARenderBox = MainForm.XNARenderBox;
                newPresentationParameters.BackBufferWidth = newXNARenderBox.Size.Width;
                newPresentationParameters.BackBufferHeight = newXNARenderBox.Size.Height;

                GraphicsDevice.Reset(newPresentationParameters);

                //Something is being finicky, training wheels
                Control control = Control.FromHandle(Window.Handle);
                control.ClientSize = newXNARenderBox.Size;

                //The parentform is being finicky, training wheels
                HandleWindowMoved(this, EventArgs.Empty);

                return true;
            }

            //THIS ACTION FAILED, IT IS REQUEUED
            return false;
        }

        /// <summary>
        /// Moves the hidden game window so that its client area lines up with the render box on
        /// screen. windowVector is the border offset. For example, if the client area is at
        /// (108,131) and the window is at (100,100), the window is placed 8,31 up and to the left
        /// of the render box.
        /// </summary>
        void HandleWindowMoved(object sender, EventArgs e)
        {
            Control control = Control.FromHandle(Window.Handle);
            System.Drawing.Rectangle windowRect = control.RectangleToScreen(control.ClientRectangle);
            Point windowVector = new Point(windowRect.X - control.Location.X,
                                             windowRect.Y - control.Location.Y);
            Point renderVector = MainForm.PointToScreen(MainForm.XNARenderBox.Location);
            control.Location = new Point(renderVector.X - windowVector.X,
                                           renderVector.Y - windowVector.Y);
        }

        /// <summary>
        /// The DeviceReset handler is attached after base.Initialize because GraphicsDevice only
        /// exists from that point on.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            //BUGFIX FOR RESIZE
            GraphicsDevice.DeviceReset += (e, l) =>
            {
                // FullViewport, FullRectangle and ScreenCenter only get values on a device reset.
                // Until the first reset they keep their defaults.
                PresentationParameters PP = GraphicsDevice.PresentationParameters;
                PP.RenderTargetUsage = RenderTargetUsage.PreserveContents;
                FullViewport = GraphicsDevice.Viewport;
                FullRectangle = new Rectangle(0, 0, FullViewport.Width, FullViewport.Height);
                ScreenCenter = new Vector2(FullViewport.Width * .5f, FullViewport.Height * .5f);

                if (GraphicsDeviceResetCompleted != null)
                {
                    GraphicsDeviceResetCompleted(this, EventArgs.Empty);
                }
            };
        }

        protected override void LoadContent()
        {
            // This runs before CommonContent and the SpriteBatch exist, so the form setup must not
            // use them.
            MainForm.InitializeMainMenuFormAfterScreenManagerCreation();

            CommonContent_ = CommonContent.RequestCCObject(this);
            UserSettings = UserSettings.RequestUserSettingsObject();

            // Create a new SpriteBatch, which can be used to draw textures.
            SpriteBatch_ = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            // go through all screens and call UnloadContent_
            foreach (ScreenBase screen in screenStack)
            {
                screen.UnloadContent();
            }
        }

        /// <summary>
        /// The order each frame is: input, then queued actions, then focus, then screens. Actions
        /// that run here see this frame's mouse state.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            GameTimeUpdate = gameTime;

            //update input, differs from XNA because they update in any other update call
            //because they use a singleton input class
            Input_.Update();

            //ACTION QUEUE
            while (actionQueueRO.Count != 0)
            {
                // The lock is taken once per action, so EnqueueAction from another thread can slip
                // in between actions and be run in this same loop.
                lock (actionQueueLock)
                {
                    Action action = actionQueueRO.Dequeue();
                    if (!action())
                    {
                        //Action failed, queue for next ScreenManager Update() cycle
                        actionsToRequeueRO.Enqueue(action);
                    }
                }
            }

            // Failed actions are only put back after the loop ends. Otherwise an action that keeps
            // failing would make the while loop spin forever.
            lock (actionQueueLock)
            {
                while (actionsToRequeueRO.Count != 0)
                {
                    actionQueueRO.Enqueue(actionsToRequeueRO.Dequeue());
                }
            }

            //ACTIVE CHECK
            ActiveRO = ThisScreenHasFocus = MainForm.XNARenderBox.Focused
                || SimulateNewLeftClick || SimulateNewRightClick;

            if (SimulateNewLeftClick)
            {
                SimulateNewLeftClick = false;
                Input_.SimulateNewLeftClicksUntilNextFrame();
            }

            if (SimulateNewRightClick)
            {
                SimulateNewRightClick = false;
                Input_.SimulateNewRightClicksUntilNextFrame();
            }

            //UPDATE SCREEN STACK
            CoveredByOtherScreen = false;
            lock (screenStackLock)
            {
                screenStackForUpdate = screenStack.ToArray();
                // Reversed in place, so the top screen comes first.
                Array.Reverse(screenStackForUpdate);
            }

            // Screens are updated from a copy, so screens can add or remove themselves during
            // Update without breaking the loop.
            foreach (ScreenBase screen in screenStackForUpdate)
            {
                screen.Update();

                //If screen is visible
                if (screen.ScreenState_ == ScreenState.TransitionOn
                    || screen.ScreenState_ == ScreenState.Active)
                {
                    if (ThisScreenHasFocus)
                    {
                        screen.HandleInput();
                        // Only the first visible screen reached in the loop gets HandleInput in a
                        // frame.
                        ThisScreenHasFocus = false; // if this screen has the input, ONLY this screen has the input
                    }

                    //if it's not a popup screen, nothing below this screen matters, don't update
                    if (screen.IsNotPopupRO)
                    {
                        // Screens that come later in the loop read this flag inside their own
                        // Update and transition off.
                        CoveredByOtherScreen = true;
                    }
                }
            }//foreach screen END

            // and the one important part of this method
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GameTimeDraw = gameTime;

            // The stack is copied under the lock, then drawn bottom first, so the top screen ends
            // up painted last.
            lock (screenStackLock)
            {
                screenStackForDraw = screenStack.ToArray();
            }

            foreach (ScreenBase screen in screenStackForDraw)
            {
                if (screen.ScreenState_ != ScreenState.Hidden)
                {
                    screen.Draw();
                }
            }

            base.Draw(gameTime); //how important could it be
        }
        /// <summary>
        /// Returns a snapshot. Changes made to the stack afterwards do not show up in the returned
        /// array.
        /// </summary>
        public ScreenBase[] GetScreens()
        {
            ScreenBase[] screenCopy;
            lock (screenStackLock)
            {
                screenCopy = screenStack.ToArray();
            }

            return screenCopy;
        }

        //try/catch fixes threading bug with expander detail text
        public void AddScreen(ScreenBase screen)
        {
            //give screen access to this screenmanager by manager context
            screen.LoadContent();
            try
            {
                screen.Update();
            }
            catch
            {
            }

            //add screen to stack
            lock (screenStackLock)
            {
                screenStack.Add(screen);
            }
        }

        public void SetExclusiveScreen(ScreenBase screen)
        {
            //Get rid of the others, then show the most imporant one
            EnqueueAction(() => { exclusiveScreen = screen; return ACTIONSetExclusiveScreen(); });
        }
        //Some confusion with the screen order here, probably because screen order only changes with other screens
        bool ACTIONSetExclusiveScreen()
        {
            ScreenBase[] screenCopy;
            lock (screenStackLock)
            {
                //Copy the array because the stack is changing, can't do these in foreach loop
                screenCopy = screenStack.ToArray();

                foreach (ScreenBase screen in screenCopy)
                {
                    screen.ExitScreen();
                }

                AddScreen(exclusiveScreen);
            }
            return true;
        }

        /// <summary>
        /// Content is unloaded before the screen leaves the stack. A screen may therefore be drawn
        /// once more this frame from the snapshot, with its content already unloaded.
        /// </summary>
        public void RemoveScreen(ScreenBase screen)
        {
            //UnloadContent methods must be created for each screen
            //ugly default is 'UnloadContent() {Content.Unload()}
            screen.UnloadContent();

            //Removes this screen from the ScreenManager using the screenmanager's object lock
            lock (screenStackLock)
            {
                screenStack.Remove(screen);
            }
        }

        /// <summary>
        /// Can be called from any thread. The action runs during the next Update.
        /// </summary>
        public void EnqueueAction(Action action)
        {
            lock (actionQueueLock)
            {
                actionQueueRO.Enqueue(action);
            }
        }
    }
}
