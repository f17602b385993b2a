/*
 * Covers starting the program, creating a new cloud from typed text, saving and opening cloud
 * files, saving the screen as a PNG, and exiting. Most tests drive the shared program through its
 * menu items and answer the file dialogs that these open. Files go under the system temp folder
 * with random names so that runs cannot collide. The exit test starts a separate copy under mono
 * and works it only through xdotool, because exiting the shared program would end the run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EvveRel.Tests
{
    [Collection("Program")]
    public class FileTests
    {
        readonly ProgramFixture program;

        public FileTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void StartShowsTheCloudOfTheTextAskedFor()
        {
            // The fixture started the program through its entry point and answered the text
            // dialog that it asks with.
            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.FirstCloud);

            program.Reset();
            // More than 100 pixels unlike the background around the word is taken as proof that
            // the word was drawn on screen, not just placed.
            Assert.True(InkOnScreen(program.Word("cloud")) > 100);
        }

        /// <summary>
        /// Counts the pixels around the word's centre on screen that differ from the background.
        /// </summary>
        int InkOnScreen(ManiWordleWord word)
        {
            // Word positions are relative to the screen centre held by SM, so the centre is added
            // before conversion to screen coordinates.
            Point centre = program.OnScreen(word.PositionRO.X + program.Form.SM.ScreenCenter.X, word.PositionRO.Y + program.Form.SM.ScreenCenter.Y);
            var background = program.Settings.SelectedPalette.BackGroundColor;
            // The bitmap has the word's size and is filled from the screen area centred on the
            // word.
            using (Bitmap shot = new Bitmap(word.WidthRO, word.HeightRO))
            {
                using (Graphics graphics = Graphics.FromImage(shot))
                    graphics.CopyFromScreen(centre.X - word.WidthRO / 2, centre.Y - word.HeightRO / 2, 0, 0, shot.Size);
                int ink = 0;
                for (int x = 0; x < shot.Width; x++)
                    for (int y = 0; y < shot.Height; y++)
                    {
                        Color c = shot.GetPixel(x, y);
                        // A pixel counts as ink when its red, green and blue distances from the
                        // background add up to more than 60. For example, a pixel 20 away in each
                        // channel sums to exactly 60 and is not counted, so faint edge shading is
                        // ignored.
                        if (Math.Abs(c.R - background.R) + Math.Abs(c.G - background.G) + Math.Abs(c.B - background.B) > 60)
                            ink++;
                    }
                return ink;
            }
        }

        [Fact]
        public void CreateNewBuildsTheNewTextAndForgetsRemovedWords()
        {
            program.Reset();
            // A removed word is recorded first, so the test can check that Create new clears the
            // list.
            program.OnUi(() => program.Settings.CustomWordsRemoved.Add("lake"));

            program.NewCloud("lake lake stone");

            // The repeated "lake" appears as one word, and the new text gets its own undo step.
            Assert.Equal(new[] { "lake", "stone" }, program.WordTexts());
            Assert.Empty(program.Settings.CustomWordsRemoved);
            Assert.Equal("Undo : Create new", program.Text("undoToolStripMenuItem"));
        }

        [Fact]
        public void CreateNewCancelledOrEmptyChangesNothing()
        {
            program.Reset();
            string undoText = program.Text("undoToolStripMenuItem");

            program.Click("createNewToolStripMenuItem");
            // The text dialog is first closed unanswered and then answered with empty text.
            // Neither may change the words or add an undo step.
            ProgramFixture.Close(ProgramFixture.Dialog<TextInputForm>());
            program.Click("createNewToolStripMenuItem");
            program.EnterText("");
            program.Settle();

            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.WordTexts());
            Assert.Equal(undoText, program.Text("undoToolStripMenuItem"));
        }

        [Fact]
        public void SaveThenOpenRestoresWordsPlacesColoursFontsAndSettings()
        {
            // Repeated words give different counts, so the snapshot covers more than one word
            // size.
            program.Reset("lake lake lake stone stone hill");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mw2");
            // MaxWordSize is 90 when saving and 60 before opening, so equal snapshots show that
            // the file carries the setting back.
            program.OnUi(() => program.Settings.MaxWordSize = 90);
            var saved = Snapshot();

            program.Click("saveToolStripMenuItem");
            ProgramFixture.AnswerFileDialog(path);
            program.Settle();
            // The saved file is a gzip stream whose first value is the length-prefixed string
            // "EvveRel.0" that BinaryWriter writes.
            using (var reader = new BinaryReader(new GZipStream(File.OpenRead(path), CompressionMode.Decompress)))
                Assert.Equal("EvveRel.0", reader.ReadString());

            program.NewCloud("other words here");
            program.OnUi(() => program.Settings.MaxWordSize = 60);
            program.Click("openToolStripMenuItem");
            ProgramFixture.AnswerFileDialog(path);
            program.Settle();

            Assert.Equal(saved, Snapshot());
            Assert.Equal("Undo : Open File", program.Text("undoToolStripMenuItem"));
        }

        /// <summary>
        /// Builds one string per word from its text, count, position, rotation, colour, font, size
        /// and pin, followed by the text, maximum size, palette and font settings. Two equal
        /// snapshots therefore mean the whole visible state matches.
        /// </summary>
        string Snapshot() => program.OnUi(() => string.Join("|", program.Screen.Words.Select(w =>
            $"{w.TextRO} {w.CountRO} {w.PositionRO.X},{w.PositionRO.Y} {w.Rotation} {w.ColorRO.R},{w.ColorRO.G},{w.ColorRO.B} {w.FontRO.FontFamily.Name} {w.WordSizeRO} {w.Pinned}"))
            + $"|{program.Settings.Text}|{program.Settings.MaxWordSize}|{program.Settings.SelectedPalette.Name}|{program.Settings.Font_.FontFamily.Name}");

        [Fact]
        public void OpenOfAFileThatIsNotOneSaysInvalidFile()
        {
            program.Reset();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mw2");
            // Plain text is not a gzip stream, so opening it shows the "Load Failed!" dialog and
            // leaves the cloud unchanged.
            File.WriteAllText(path, "not a saved cloud");

            program.Click("openToolStripMenuItem");
            ProgramFixture.AnswerFileDialog(path);
            ProgramFixture.Answer(ProgramFixture.Dialog("Load Failed!"));
            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.WordTexts());

            // A compressed file with another header is refused before anything is read.
            path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mw2");
            using (var writer = new BinaryWriter(new GZipStream(File.Create(path), CompressionMode.Compress)))
                writer.Write("Other.0");
            program.Click("openToolStripMenuItem");
            ProgramFixture.AnswerFileDialog(path);
            // This refusal shows a message box, which is found by its form type name rather than
            // by title.
            ProgramFixture.Answer(ProgramFixture.Dialog<Form>(f => f.GetType().Name == "MessageBoxForm"));
            program.Settle();
            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.WordTexts());
        }

        [Fact]
        public void SaveScreenWritesAPngOfTheWholeCloud()
        {
            program.Reset();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

            program.Click("saveScreenToolStripMenuItem");
            ProgramFixture.AnswerFileDialog(path);
            // The PNG is written after the dialog returns, so the test polls until the file exists
            // with some content before reading it.
            ProgramFixture.WaitUntil(() => File.Exists(path) && new FileInfo(path).Length > 0);
            program.Settle();

            using (Bitmap png = new Bitmap(path))
            {
                var words = program.Screen.Words;
                // The image must be at least 40 pixels wider and taller than the largest word.
                Assert.True(png.Width >= words.Max(w => w.WidthRO) + 40 && png.Height >= words.Max(w => w.HeightRO) + 40);
                var background = program.Settings.SelectedPalette.BackGroundColor;
                // The corner pixel must equal the palette background, compared as an opaque
                // colour.
                Assert.Equal(Color.FromArgb(background.R, background.G, background.B), png.GetPixel(0, 0));
                var cloud = program.Word("cloud").ColorRO;
                // Finding the word's exact colour anywhere in the image shows that the words were
                // drawn into it.
                bool found = false;
                for (int x = 0; x < png.Width && !found; x++)
                    for (int y = 0; y < png.Height && !found; y++)
                        found = png.GetPixel(x, y) == Color.FromArgb(cloud.R, cloud.G, cloud.B);
                Assert.True(found);
            }
        }

        [Fact]
        public void ExitEndsTheProcess()
        {
            // A second process is started from the test output folder, where EvveRel.exe must be
            // found.
            using (Process child = Process.Start(new ProcessStartInfo("mono", "EvveRel.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory }))
            {
                // At start the program asks for text in the "Paste Your Text" window. Typing
                // "alpha" and then pressing Tab and Return answers it, so the main window opens.
                string window = Search("Paste Your Text");
                ProgramFixture.Xdo($"windowfocus --sync {window}");
                ProgramFixture.Xdo("type --delay 20 alpha");
                ProgramFixture.Xdo("key --delay 100 Tab Return");
                string main = Search("ManiWordle 2");
                // File is the first item of the menu strip at the top of the window; Exit is the
                // last item of its list.
                ProgramFixture.Xdo($"mousemove --window {main} 20 12 click 1");
                // From the opened menu, Up moves to its last entry and Return chooses it.
                ProgramFixture.Xdo("key --delay 100 Up Return");

                // The process must end within 30 seconds or the test fails.
                Assert.True(child.WaitForExit(30000));
            }
        }

        /// <summary>
        /// Runs xdotool search with --sync, which waits until a window has this exact name, and
        /// returns the first id printed. The ^ and $ anchors keep names that merely contain the
        /// title from matching.
        /// </summary>
        static string Search(string title)
        {
            using (Process search = Process.Start(new ProcessStartInfo("xdotool", $"search --sync --name \"^{title}$\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string id = search.StandardOutput.ReadLine();
                search.WaitForExit();
                return id;
            }
        }
    }
}
