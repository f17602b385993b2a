/*
 * Drives the cloud with real mouse and key events through xdotool: dragging and rotating words,
 * fading unpinned words with left Shift, and the context menus on the background and on words.
 * Positions are converted from cloud coordinates to screen points through the fixture. After each
 * action the test waits for frames or for Settle before it reads the program's state, since
 * xdotool returns before the program reacts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace EvveRel.Tests
{
    /// <summary>
    /// The mouse and keys on the cloud, moved with xdotool as a user moves them.
    /// </summary>
    [Collection("Program")]
    public class MouseTests
    {
        readonly ProgramFixture program;

        public MouseTests(ProgramFixture program)
        {
            this.program = program;
            // xUnit runs the constructor before every test. Closing both context menus first keeps
            // a menu left open by an earlier test from catching the clicks.
            program.OnUi(() =>
            {
                ((ContextMenuStrip)ProgramFixture.Field(program.Form, "backgroundContextMenuStrip")).Close();
                ((ContextMenuStrip)ProgramFixture.Field(program.Form, "wordContextMenuStrip")).Close();
            });
            program.Reset();
            // A first click on the background gives the render box the focus.
            Point corner = program.OnScreen(5, 5);
            ProgramFixture.Xdo($"mousemove {corner.X} {corner.Y} click 1");
            program.Settle();
        }

        /// <summary>
        /// Presses every key of a "+" joined chord in order and releases them in reverse, so
        /// "Control_L+z" is Control down, z down, z up, Control up.
        /// </summary>
        static void Keys(string keys)
        {
            foreach (string key in keys.Split('+'))
                ProgramFixture.Xdo("keydown " + key);
            foreach (string key in keys.Split('+').Reverse())
                ProgramFixture.Xdo("keyup " + key);
        }

        [Fact]
        public void DraggingAWordMovesAndPinsItAndPushesSmallerWordsAside()
        {
            var cloud = program.Word("cloud");
            var river = program.Word("river");
            Vector2 from = cloud.PositionRO, to = river.PositionRO;
            Point grip = program.OnScreen(cloud);

            ProgramFixture.Xdo($"mousemove {grip.X} {grip.Y}");
            // A few frames let the program see the pointer over the word and switch to the hand
            // cursor.
            program.WaitFrames(5);
            Assert.Equal(Cursors.Hand, program.OnUi(() => program.Form.Cursor));
            // The drag offset equals the distance from cloud to river, so cloud is dropped where
            // river stood.
            program.Drag(grip, new Point(grip.X + (int)(to.X - from.X), grip.Y + (int)(to.Y - from.Y)));

            Assert.True(cloud.Pinned);
            // Two pixels either way allow for the integer screen offset.
            Assert.InRange(cloud.PositionRO.X, to.X - 2, to.X + 2);
            Assert.InRange(cloud.PositionRO.Y, to.Y - 2, to.Y + 2);
            // River must have been pushed away from its place, and no words may overlap.
            Assert.NotEqual(to, river.PositionRO);
            program.AssertNoOverlaps();
            Assert.Equal("Undo : Move the word, \"cloud\"", program.Text("undoToolStripMenuItem"));

            // Control+Z returns the word exactly to its first place, and Control+Y moves it back.
            Keys("Control_L+z");
            program.Settle();
            Assert.Equal(from, program.Word("cloud").PositionRO);
            Keys("Control_L+y");
            program.Settle();
            Assert.InRange(program.Word("cloud").PositionRO.X, to.X - 2, to.X + 2);
        }

        [Fact]
        public void DraggingTheHandleRotatesTheSelectedWord()
        {
            var cloud = program.Word("cloud");
            Point grip = program.OnScreen(cloud);
            // A click selects the word, which gives it control points. The first point is the
            // rotation handle.
            ProgramFixture.Xdo($"mousemove {grip.X} {grip.Y} mousedown 1");
            ProgramFixture.Xdo("mouseup 1");
            program.Settle();

            Vector2 handle = program.OnUi(() => ((Vector2[])ProgramFixture.Field(program.Screen, "currentlySelectedWordControlPoints"))[0]);
            Point centre = program.OnScreen(cloud.PositionRO.X + program.Form.SM.ScreenCenter.X, cloud.PositionRO.Y + program.Form.SM.ScreenCenter.Y);
            // Dragging the handle to 150 pixels right of the word's centre must give a quarter
            // turn, within 0.05 radians.
            program.Drag(program.OnScreen(handle.X, handle.Y), new Point(centre.X + 150, centre.Y));

            Assert.InRange(program.Word("cloud").Rotation, Microsoft.Xna.Framework.MathHelper.PiOver2 - 0.05f, Microsoft.Xna.Framework.MathHelper.PiOver2 + 0.05f);
            Assert.Equal("Undo : Rotate the word, \"cloud\"", program.Text("undoToolStripMenuItem"));
            program.AssertNoOverlaps();
        }

        [Fact]
        public void LeftShiftFadesTheUnpinnedWords()
        {
            program.OnUi(() => program.Word("cloud").Pinned = true);

            ProgramFixture.Xdo("keydown Shift_L");
            // Forty frames let the fade run. Alpha is read while Shift is held, and again forty
            // frames after release.
            program.WaitFrames(40);
            float river = program.Word("river").DisplayColorA, cloud = program.Word("cloud").DisplayColorA;
            ProgramFixture.Xdo("keyup Shift_L");
            program.WaitFrames(40);

            // Unpinned river must fade to between 60 and 150 of 255, while pinned cloud stays near
            // full. After release river must be back above 200.
            Assert.InRange(river, 60f, 150f);
            Assert.InRange(cloud, 250f, 255f);
            Assert.InRange(program.Word("river").DisplayColorA, 200f, 255f);
        }

        /// <summary>
        /// Right-clicks at the point, and clicks the item of the context menu that opens. It
        /// returns at once, so that the test can answer a dialog that the item opens.
        /// </summary>
        void RightClick(Point at, string menu, string item)
        {
            ProgramFixture.Xdo($"mousemove {at.X} {at.Y} mousedown 3");
            ProgramFixture.Xdo("mouseup 3");
            var strip = (ContextMenuStrip)ProgramFixture.Field(program.Form, menu);
            // The menu must be visible before its item bounds mean anything on screen.
            ProgramFixture.WaitUntil(() => program.OnUi(() => strip.Visible), 10);
            Point target = program.OnUi(() =>
            {
                Rectangle bounds = ((ToolStripItem)ProgramFixture.Field(program.Form, item)).Bounds;
                // Item bounds are relative to the strip, so the strip converts their centre to
                // screen coordinates.
                return strip.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            });
            ProgramFixture.Xdo($"mousemove {target.X} {target.Y} mousedown 1");
            ProgramFixture.Xdo("mouseup 1");
        }

        void RightClickAndSettle(Point at, string menu, string item)
        {
            RightClick(at, menu, item);
            program.Settle();
        }

        [Fact]
        public void RightClickOnTheBackgroundChangesTheBackgroundColour()
        {
            // The custom palette is applied first, which makes it the selected palette.
            program.Click("choosePaletteToolStripMenuItem");
            PaletteForm dialog = ProgramFixture.Dialog<PaletteForm>();
            program.OnUi(() =>
            {
                ((ComboBox)ProgramFixture.Field(dialog, "paletteList")).SelectedItem = "Custom";
                ((Button)ProgramFixture.Field(dialog, "ApplyButton")).PerformClick();
            });
            ProgramFixture.Close(dialog);
            // The pool is copied to an array so the later check compares against the word colours
            // held before the background change.
            var pool = program.Settings.CustomPalette.ColorPool.ToArray();

            RightClick(program.OnScreen(5, 5), "backgroundContextMenuStrip", "chengeBackgroundColorToolStripMenuItem");
            var chosen = ProgramFixture.AnswerColorDialog("17");
            program.Settle();

            // The answer "17" must give red 17. The selected and custom palettes both take the new
            // background, since applying Custom made them one.
            Assert.Equal(17, chosen.R);
            Assert.Equal(chosen, program.Settings.SelectedPalette.BackGroundColor);
            Assert.Equal(chosen, program.Settings.CustomPalette.BackGroundColor);
            Assert.Equal("Undo : Change background color", program.Text("undoToolStripMenuItem"));

            program.ClickAndSettle("reColorButton");
            // Recolouring keeps the custom word colours even though the background changed.
            Assert.Equal(pool, program.Settings.SelectedPalette.ColorPool);
            Assert.All(program.Screen.Words, w => Assert.True(program.FromPalette(w.ColorRO)));
        }

        /// <summary>
        /// Looks up river's screen point anew each time, because the word may move after every
        /// action.
        /// </summary>
        Point River() => program.OnScreen(program.Word("river"));

        [Fact]
        public void RightClickOnAWordRotatesItByQuartersOrByTheDegreesTyped()
        {
            RightClickAndSettle(River(), "wordContextMenuStrip", "rotate90ClockwiseToolStripMenuItem");
            // Rotating from the menu pins the word.
            Assert.True(program.Word("river").Pinned);
            Assert.Equal(Microsoft.Xna.Framework.MathHelper.PiOver2, program.Word("river").Rotation);
            RightClickAndSettle(River(), "wordContextMenuStrip", "rotate90CounterClockwiseToolStripMenuItem");
            Assert.Equal(0f, program.Word("river").Rotation);

            RightClick(River(), "wordContextMenuStrip", "rotateCustomDegreeToolStripMenuItem");
            var dialog = ProgramFixture.Dialog<DegreeOfRotationForm>();
            // "steep" is refused and the box returns to "0".
            Assert.False(ProgramFixture.Answer(dialog, "steep"));
            Assert.Equal("0", program.OnUi(() => dialog.Controls.OfType<TextBox>().Single().Text));
            // -405 degrees must end as -pi/4 radians, the same angle as -45, so the typed angle is
            // brought within one turn.
            Assert.True(ProgramFixture.Answer(dialog, "-405"));
            program.Settle();

            Assert.Equal((float)(-Math.PI / 4), program.Word("river").Rotation, 4);
            Assert.Equal("Undo : Rotate the word, \"river\"", program.Text("undoToolStripMenuItem"));
            program.AssertNoOverlaps();
        }

        [Fact]
        public void RightClickOnAWordUnpinsRecoloursChangesTheFontOrRemovesIt()
        {
            RightClickAndSettle(River(), "wordContextMenuStrip", "unPinThisWordToolStripMenuItem");
            Assert.False(program.Word("river").Pinned);

            RightClick(River(), "wordContextMenuStrip", "changeColorToolStripMenuItem");
            var chosen = ProgramFixture.AnswerColorDialog("23");
            program.Settle();
            Assert.Equal(chosen, program.Word("river").ColorRO);

            string family = program.Word("river").FontRO.FontFamily.Name == "DejaVu Serif" ? "DejaVu Sans" : "DejaVu Serif";
            RightClick(River(), "wordContextMenuStrip", "changeWordFontToolStripMenuItem");
            Form fontDialog = ProgramFixture.Dialog("Font");
            program.OnUi(() => fontDialog.Controls.OfType<ListBox>().Single(l => l.Items.Contains(family)).SelectedItem = family);
            ProgramFixture.Answer(fontDialog);
            program.Settle();
            Assert.Equal(family, program.Word("river").FontRO.FontFamily.Name);
            // Only river's font changes, and cloud keeps its own font.
            Assert.NotEqual(family, program.Word("cloud").FontRO.FontFamily.Name);

            RightClickAndSettle(River(), "wordContextMenuStrip", "removeThisWordToolStripMenuItem");
            Assert.Equal(new[] { "cloud", "mountain", "sun" }, program.WordTexts());
            // The removed word is also recorded in CustomWordsRemoved.
            Assert.Equal(new[] { "river" }, program.Settings.CustomWordsRemoved);
        }
    }
}
