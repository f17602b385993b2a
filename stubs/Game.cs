// A stand-in for the game host of XNA Framework 4.0 that src/ calls. The game window is a plain
// WinForms form that is never shown; the loop runs on the WinForms message loop.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game
    {
        internal GraphicsDeviceManager graphicsDeviceManager;
        bool inTick;

        public Game()
        {
            Window = new GameWindow();
            Services = new GameServiceContainer();
            Content = new ContentManager(Services, "");
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromSeconds(1 / 60.0);
            Mouse.window = Window.form;
            Application.AddMessageFilter(new InputMessageFilter());
        }

        public GameWindow Window { get; }
        public GameServiceContainer Services { get; }
        public ContentManager Content { get; }
        public GraphicsDevice GraphicsDevice => graphicsDeviceManager.graphicsDevice;
        public bool IsMouseVisible { get; set; }
        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }

        /// <summary>
        /// Creates the device, initializes, then runs Update, Draw and present every
        /// TargetElapsedTime until Application.Exit ends the message loop.
        /// </summary>
        public void Run()
        {
            graphicsDeviceManager.CreateDevice();
            Initialize();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan total = TimeSpan.Zero;
            TimeSpan last = TimeSpan.Zero;
            using (Timer timer = new Timer())
            {
                timer.Interval = Math.Max(1, (int)TargetElapsedTime.TotalMilliseconds);
                timer.Tick += (sender, e) =>
                {
                    // A modal dialog opened from Update or Draw runs its own message loop, where
                    // this timer goes on ticking; such ticks are skipped until the frame ends.
                    if (inTick)
                        return;
                    inTick = true;
                    TimeSpan now = clock.Elapsed;
                    TimeSpan elapsed = IsFixedTimeStep ? TargetElapsedTime : now - last;
                    last = now;
                    total += elapsed;
                    GameTime gameTime = new GameTime(total, elapsed);
                    Update(gameTime);
                    Draw(gameTime);
                    GraphicsDevice.Present();
                    inTick = false;
                };
                timer.Start();
                Application.Run();
            }
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }
    }

    public class GameWindow
    {
        internal readonly Form form = new Form();

        public IntPtr Handle => form.Handle;

        public bool AllowUserResizing
        {
            get { return form.FormBorderStyle == FormBorderStyle.Sizable; }
            set { form.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }

    public class GameTime
    {
        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            TotalGameTime = totalGameTime;
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get; }
        public TimeSpan ElapsedGameTime { get; }
    }

    /// <summary>
    /// No services are registered with this stand-in, so none is found.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            return null;
        }
    }

    public class GraphicsDeviceManager
    {
        readonly Game game;
        internal GraphicsDevice graphicsDevice;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.graphicsDeviceManager = this;
        }

        public bool SynchronizeWithVerticalRetrace { get; set; }
        public bool PreferMultiSampling { get; set; }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        /// <summary>
        /// The handlers may change the presentation parameters, the window drawn to among them,
        /// before the device is made from them.
        /// </summary>
        internal void CreateDevice()
        {
            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = 800;
            parameters.BackBufferHeight = 480;
            parameters.DeviceWindowHandle = game.Window.Handle;
            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.PresentationParameters = parameters;
            PreparingDeviceSettings?.Invoke(this, new PreparingDeviceSettingsEventArgs(information));
            graphicsDevice = new GraphicsDevice(information.PresentationParameters);
        }
    }

    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            GraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get; }
    }
}
