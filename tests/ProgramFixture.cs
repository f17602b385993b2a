using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EvveRel.Tests
{
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }

    /// <summary>
    /// Runs the program through its own entry point on a thread of its own, answers the text
    /// dialog it opens at start, and drives it from the tests as a user would: menu items and
    /// buttons are clicked, dialogs answered, and the mouse and keyboard moved with xdotool.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public const string FirstText = "Cloud cloud cloud cloud river river river mountain mountain sun";
        readonly Thread programThread;

        public ProgramFixture()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            programThread = new Thread(() => typeof(MainMenuForm).Assembly.EntryPoint.Invoke(null, null));
            programThread.SetApartmentState(ApartmentState.STA);
            programThread.IsBackground = true;
            programThread.Start();
            EnterText(FirstText);
            Settle();
            FirstCloud = WordTexts();
        }

        /// <summary>
        /// The words of the cloud that the program built at start.
        /// </summary>
        public readonly string[] FirstCloud;

        public MainMenuForm Form => MainMenuForm.MMF;
        public ManiWordleScreen Screen => Form.ManiWordleScreen_;
        public UserSettings Settings => UserSettings.RequestUserSettingsObject();

        /// <summary>
        /// Runs the function on the program's UI thread; a program that does not answer fails
        /// the test rather than hanging it.
        /// </summary>
        public T OnUi<T>(Func<T> function)
        {
            if (!Form.InvokeRequired)
                return function();
            T result = default(T);
            Exception failure = null;
            IAsyncResult done = Form.BeginInvoke((Action)(() =>
            {
                try { result = function(); }
                catch (Exception e) { failure = e; }
            }));
            if (!done.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The program does not answer.");
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        public void OnUi(Action action) => OnUi<object>(() => { action(); return null; });

        public static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>
        /// Clicks a menu item or button of the main form. It returns at once, so that the test can
        /// answer a dialog that the click opens.
        /// </summary>
        public void Click(string name)
        {
            object control = Field(Form, name);
            Form.BeginInvoke((Action)(() =>
            {
                if (control is ToolStripItem item)
                    item.PerformClick();
                else
                    ((Button)control).PerformClick();
            }));
        }

        /// <summary>
        /// Clicks and waits until the click, and the layout it started, are done.
        /// </summary>
        public void ClickAndSettle(string name)
        {
            Click(name);
            Settle();
        }

        public static void WaitUntil(Func<bool> condition, int seconds = 60)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("The program did not get there in time.");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Waits for the queued work of the UI thread, the word placement and a few frames.
        /// </summary>
        public void Settle()
        {
            OnUi(() => { });
            FieldInfo arbitorActive = typeof(ManiWordleScreen).GetField("arbitorActive", BindingFlags.Instance | BindingFlags.NonPublic);
            WaitUntil(() => !(bool)arbitorActive.GetValue(Screen));
            WaitFrames(10);
        }

        public void WaitFrames(int frames)
        {
            WaitUntil(() => Form.SM.GameTimeDraw != null);
            TimeSpan start = Form.SM.GameTimeDraw.TotalGameTime;
            WaitUntil(() => Form.SM.GameTimeDraw.TotalGameTime.TotalSeconds - start.TotalSeconds > frames / 60.0);
        }

        /// <summary>
        /// The open dialog of the given type, once it has shown.
        /// </summary>
        public static T Dialog<T>(Func<T, bool> match = null) where T : Form
        {
            T dialog = null;
            WaitUntil(() => (dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (match == null || match(f)))) != null, 20);
            return dialog;
        }

        public static Form Dialog(string title) => Dialog<Form>(f => f.Text == title);

        /// <summary>
        /// Fills the dialog's boxes in order, clicks its OK (or accept) button, and returns whether
        /// it closed.
        /// </summary>
        public static bool Answer(Form dialog, params string[] texts)
        {
            dialog.Invoke((Action)(() =>
            {
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().OrderBy(b => b.TabIndex).ToArray();
                for (int i = 0; i < texts.Length; i++)
                    boxes[i].Text = texts[i];
                Button ok = dialog.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "OK") ?? (Button)dialog.AcceptButton;
                ok.PerformClick();
            }));
            Thread.Sleep(300);
            return !dialog.Visible;
        }

        public static void Close(Form dialog)
        {
            dialog.Invoke((Action)dialog.Close);
            WaitUntil(() => !dialog.Visible);
        }

        /// <summary>
        /// Answers the open text dialog; at start this is the one the program asks with.
        /// </summary>
        public void EnterText(string text)
        {
            Answer(Dialog<TextInputForm>(), text);
        }

        public void NewCloud(string text)
        {
            Click("createNewToolStripMenuItem");
            EnterText(text);
            Settle();
        }

        /// <summary>
        /// Answers a save or open file dialog with the path.
        /// </summary>
        public static void AnswerFileDialog(string path)
        {
            Form dialog = Dialog<Form>(f => f.GetType().Name == "DialogForm");
            dialog.Invoke((Action)(() =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)dialog.AcceptButton).PerformClick();
            }));
            WaitUntil(() => !dialog.Visible);
        }

        /// <summary>
        /// Types the red into the colour dialog, as a user does, and returns the colour shown.
        /// </summary>
        public static Microsoft.Xna.Framework.Color AnswerColorDialog(string red)
        {
            Form dialog = Dialog("Color");
            TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
            dialog.Invoke((Action)(() => { boxes[3].Focus(); boxes[3].SelectAll(); }));
            Xdo($"type {red}");
            Xdo("key Return");
            int[] rgb = (int[])dialog.Invoke((Func<int[]>)(() => boxes.Skip(3).Select(b => int.Parse(b.Text)).ToArray()));
            Answer(dialog);
            return new Microsoft.Xna.Framework.Color(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// Puts the program back to the settings it starts with, and a new cloud of the text.
        /// </summary>
        public void Reset(string text = FirstText)
        {
            OnUi(() =>
            {
                Settings.RemoveNumbers = true;
                Settings.RemoveCommonWords = true;
                Settings.LetterCase_ = LetterCase.LowerCase;
                Settings.RemoveWordsShorterThan = 2;
                Settings.MaximumWords = 150;
                Settings.MinWordSize = 20;
                Settings.MaxWordSize = 120;
                Settings.VarianceLevel_ = VarianceLevel.ExactPaletteColors;
                Settings.Orientation_ = Orientation.Horizontal;
                Form.CommonWordLanguageToolStripComboBox.SelectedItem = "English";
                Form.ApplyUserSettingsToForm();
            });
            NewCloud(text);
        }

        /// <summary>
        /// The text of a menu item of the main form, which names the step it undoes or redoes.
        /// </summary>
        public string Text(string item) => OnUi(() => ((ToolStripItem)Field(Form, item)).Text);

        public void AssertNoOverlaps()
        {
            OnUi(() =>
            {
                foreach (var a in Screen.Words)
                    foreach (var b in Screen.Words.Where(b => b != a))
                        Assert.False(a.IntersectPixels(ref a.PositionRO, a.Rotation, b), a.TextRO + " overlaps " + b.TextRO);
            });
        }

        /// <summary>
        /// Whether the colour is one of the selected palette's; word colours are kept below 255
        /// in each channel.
        /// </summary>
        public bool FromPalette(Microsoft.Xna.Framework.Color colour) => Settings.SelectedPalette.ColorPool.Any(c =>
            Math.Min((int)c.R, 254) == colour.R && Math.Min((int)c.G, 254) == colour.G && Math.Min((int)c.B, 254) == colour.B);

        public ManiWordleWord Word(string text) => Screen.Words.Single(w => w.TextRO == text);

        public string[] WordTexts() => OnUi(() => Screen.Words.Select(w => w.TextRO).OrderBy(t => t, System.StringComparer.Ordinal).ToArray());

        /// <summary>
        /// The point on screen of an inked pixel of the word near its centre.
        /// </summary>
        public Point OnScreen(ManiWordleWord word)
        {
            return OnUi(() =>
            {
                int best = -1;
                for (int i = 0; i < word.MaskRO.Count; i++)
                {
                    if (word.MaskRO[i] && (best < 0 || Distance(word, i) < Distance(word, best)))
                        best = i;
                }
                Microsoft.Xna.Framework.Vector2 local = new Microsoft.Xna.Framework.Vector2(best % word.WidthRO - word.WidthHalfRO + 0.5f, best / word.WidthRO - word.HeightHalfRO + 0.5f);
                Microsoft.Xna.Framework.Vector2 position = Microsoft.Xna.Framework.Vector2.Transform(local, word.TransformMatrixRO);
                return OnScreen(position.X + Form.SM.ScreenCenter.X, position.Y + Form.SM.ScreenCenter.Y);
            });
        }

        static float Distance(ManiWordleWord word, int index)
        {
            float x = index % word.WidthRO - word.WidthHalfRO;
            float y = index / word.WidthRO - word.HeightHalfRO;
            return x * x + y * y;
        }

        /// <summary>
        /// The point on screen of a point of the render box's drawing.
        /// </summary>
        public Point OnScreen(float x, float y) => OnUi(() => Form.XNARenderBox.PointToScreen(new Point((int)Math.Round(x), (int)Math.Round(y))));

        public static void Xdo(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
            Thread.Sleep(100);
        }

        /// <summary>
        /// Presses a mouse button at the start, moves in steps to the end, and releases it there.
        /// </summary>
        public void Drag(Point start, Point end, int button = 1)
        {
            Xdo($"mousemove {start.X} {start.Y}");
            Xdo($"mousedown {button}");
            for (int step = 1; step <= 5; step++)
                Xdo($"mousemove {start.X + (end.X - start.X) * step / 5} {start.Y + (end.Y - start.Y) * step / 5}");
            Xdo($"mouseup {button}");
            Settle();
        }

        public void Dispose()
        {
            if (programThread.IsAlive)
            {
                OnUi(() => Form.Close());
                programThread.Join(10000);
            }
        }
    }
}
