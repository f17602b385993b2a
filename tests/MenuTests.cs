/*
 * Each test resets the shared program, opens a dialog or clicks an item, answers it through the
 * fixture and waits for the rebuild with Settle. It then checks the words' fonts, sizes, counts,
 * rotations and colours, and often that no two words overlap. Colours are the XNA framework's
 * Color type while points are Windows Forms ones, which is why both names are aliased.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Color = Microsoft.Xna.Framework.Color;
using Point = System.Drawing.Point;
using Xunit;

namespace EvveRel.Tests
{
    /// <summary>
    /// The Font, Layout and Color menus and the buttons under the cloud.
    /// </summary>
    [Collection("Program")]
    public class MenuTests
    {
        readonly ProgramFixture program;

        public MenuTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void ChangeFontRebuildsWithTheFontChosen()
        {
            program.Reset();
            // The chosen family is always the other of the two DejaVu faces, so the change shows
            // whatever font is current.
            string family = program.Settings.Font_.FontFamily.Name == "DejaVu Serif" ? "DejaVu Sans" : "DejaVu Serif";

            program.Click("changeFontToolStripMenuItem");
            Form dialog = ProgramFixture.Dialog("Font");
            // The font dialog's list box is found by the family it contains, and its selection is
            // set directly before the dialog is confirmed.
            program.OnUi(() => dialog.Controls.OfType<ListBox>().Single(l => l.Items.Contains(family)).SelectedItem = family);
            ProgramFixture.Answer(dialog);
            program.Settle();

            Assert.Equal(family, program.Settings.Font_.FontFamily.Name);
            Assert.All(program.Screen.Words, w => Assert.Equal(family, w.FontRO.FontFamily.Name));
        }

        [Fact]
        public void WordSizesTakeTwoNumbersAndRefuseOtherText()
        {
            program.Reset();
            program.Click("wordSizeToolStripMenuItem");
            var dialog = ProgramFixture.Dialog<WordSizeForm>();

            // The refused answer leaves both boxes at "20" and "80", read in tab order as minimum
            // then maximum.
            Assert.False(ProgramFixture.Answer(dialog, "small", "80"));
            Assert.Equal(new[] { "20", "80" }, program.OnUi(() => dialog.Controls.OfType<TextBox>().OrderBy(t => t.TabIndex).Select(t => t.Text).ToArray()));
            Assert.True(ProgramFixture.Answer(dialog, "30", "80"));
            program.Settle();

            var sizes = program.Screen.Words.Select(w => w.WordSizeRO).ToArray();
            // The first word takes the full maximum of 80, and every size stays within the chosen
            // range.
            Assert.Equal(80f, sizes[0]);
            Assert.All(sizes, s => Assert.InRange(s, 30f, 80f));
            Assert.Equal(30f, program.Settings.MinWordSize);
        }

        [Fact]
        public void MaximumWordsKeepsTheMostFrequent()
        {
            program.Reset();
            program.Click("maximumWordsToolStripMenuItem");
            var dialog = ProgramFixture.Dialog<MaxWordCountForm>();

            // "2.5" is refused, so the count must be a whole number.
            Assert.False(ProgramFixture.Answer(dialog, "2.5"));
            Assert.True(ProgramFixture.Answer(dialog, "3"));
            program.Settle();

            Assert.Equal(new[] { "cloud", "mountain", "river" }, program.WordTexts());
        }

        [Fact]
        public void OrientationTurnsTheUnpinnedWords()
        {
            program.Reset();
            // The pinned word must keep rotation 0 while the others turn a quarter turn, pi/2.
            program.OnUi(() => program.Word("cloud").Pinned = true);

            program.ClickAndSettle("orientationVerticalToolStripMenuItem");
            Assert.Equal(0f, program.Word("cloud").Rotation);
            Assert.All(program.Screen.Words.Where(w => w.TextRO != "cloud"), w => Assert.Equal(MathHelper.Pi * 0.5f, w.Rotation));
            program.AssertNoOverlaps();

            program.ClickAndSettle("orientationAnyWhichWayToolStripMenuItem");
            // Any which way allows rotations from -1.54 to 1.61 radians, about a quarter turn
            // either side.
            Assert.All(program.Screen.Words.Where(w => w.TextRO != "cloud"), w => Assert.InRange(w.Rotation, -1.54f, 1.61f));
            Assert.Equal(Orientation.AnyWhichWay, program.Settings.Orientation_);
        }

        /// <summary>
        /// Sets the palette name and colour count in the dialog's own fields, applies them, then
        /// closes the dialog and waits for the recolour.
        /// </summary>
        void ChoosePalette(string name, int colours)
        {
            program.Click("choosePaletteToolStripMenuItem");
            PaletteForm dialog = ProgramFixture.Dialog<PaletteForm>();
            program.OnUi(() =>
            {
                ((ComboBox)ProgramFixture.Field(dialog, "paletteList")).SelectedItem = name;
                ((NumericUpDown)ProgramFixture.Field(dialog, "numberOfColors")).Value = colours;
                ((Button)ProgramFixture.Field(dialog, "ApplyButton")).PerformClick();
            });
            ProgramFixture.Close(dialog);
            program.Settle();
        }

        [Fact]
        public void ChoosePaletteAppliesAPaletteOrFewerOfItsColours()
        {
            program.Reset();
            var ocean = program.Settings.Palettes["Ocean"];

            ChoosePalette("Ocean", 5);
            // With all five colours, the named palette object itself becomes the selected one.
            Assert.Same(ocean, program.Settings.SelectedPalette);
            Assert.All(program.Screen.Words, w => Assert.Contains(w.ColorRO, ocean.ColorPool));

            ChoosePalette("Ocean", 4);
            // Fewer colours make a Custom palette holding the first four Ocean colours and Ocean's
            // background.
            Assert.Equal("Custom", program.Settings.SelectedPalette.Name);
            Assert.Equal(ocean.ColorPool.Take(4), program.Settings.SelectedPalette.ColorPool);
            Assert.Equal(ocean.BackGroundColor, program.Settings.SelectedPalette.BackGroundColor);
            Assert.All(program.Screen.Words, w => Assert.Contains(w.ColorRO, ocean.ColorPool.Take(4)));

            // A click on a swatch changes that colour of the custom palette.
            program.Click("choosePaletteToolStripMenuItem");
            PaletteForm dialog = ProgramFixture.Dialog<PaletteForm>();
            Point swatch = program.OnUi(() =>
            {
                // The first cell of wordColorsTable is the swatch of the first colour, and
                // clicking it opens a colour dialog.
                Control first = ((TableLayoutPanel)ProgramFixture.Field(dialog, "wordColorsTable")).Controls[0];
                return first.PointToScreen(new Point(first.Width / 2, first.Height / 2));
            });
            ProgramFixture.Xdo($"mousemove {swatch.X} {swatch.Y} click 1");
            var chosen = ProgramFixture.AnswerColorDialog("31");
            program.OnUi(() => ((Button)ProgramFixture.Field(dialog, "ApplyButton")).PerformClick());
            ProgramFixture.Close(dialog);
            program.Settle();
            // The chosen colour replaces only the first entry, and the other three keep their
            // order.
            Assert.Equal(new[] { chosen }.Concat(ocean.ColorPool.Skip(1).Take(3)), program.Settings.SelectedPalette.ColorPool);
        }

        [Fact]
        public void VarianceRecoloursNearThePaletteColours()
        {
            program.Reset("a1 a2 a3 a4 a5 a6 a7 a8 a9 b1 b2 b3 b4 b5 b6 b7 b8 b9");
            // The click switches number removal off, so the eighteen words with digits stay as
            // they were typed.
            program.ClickAndSettle("removeNumbersToolStripMenuItem");
            ChoosePalette("Autumn", 4);
            var pool = program.Settings.SelectedPalette.ColorPool;

            program.ClickAndSettle("varianceWildVarianceToolStripMenuItem");
            Assert.Equal(VarianceLevel.WildVariance, program.Settings.VarianceLevel_);
            // Wild variance keeps each word within 40 of some pool colour in every channel.
            Assert.All(program.Screen.Words, w => Assert.Contains(pool, c =>
                Math.Abs(c.R - w.ColorRO.R) <= 40 && Math.Abs(c.G - w.ColorRO.G) <= 40 && Math.Abs(c.B - w.ColorRO.B) <= 40));
            // At least one word must differ from every pool colour, which shows the variance was
            // applied.
            Assert.Contains(program.Screen.Words, w => !pool.Contains(w.ColorRO));

            program.ClickAndSettle("varianceExactPaletteColorsToolStripMenuItem");
            // Exact palette colours puts every word back on a pool colour.
            Assert.All(program.Screen.Words, w => Assert.Contains(w.ColorRO, pool));
        }

        [Fact]
        public void ButtonsRelayoutUnpinRecolourAndRandomize()
        {
            program.Reset("a1 a2 a3 a4 a5 a6 a7 a8 a9 b1 b2 b3 b4 b5 b6 b7 b8 b9");
            program.ClickAndSettle("removeNumbersToolStripMenuItem");
            ChoosePalette("Ocean", 5);
            var pinned = program.Word("a1");
            // The pinned word gets a distinct colour, so a recolour that touched it would show.
            var pinnedColour = new Color(1, 2, 3);
            program.OnUi(() => { pinned.Pinned = true; pinned.SetColor(ref pinnedColour); });
            var place = pinned.PositionRO;
            string Places() => program.OnUi(() => string.Join(";", program.Screen.Words.Select(w => w.PositionRO.X + "," + w.PositionRO.Y)));
            string before = Places();

            // Relayout must move words yet leave the pinned one exactly where it was.
            program.ClickAndSettle("reLayoutButton");
            Assert.NotEqual(before, Places());
            Assert.Equal(place, pinned.PositionRO);
            program.AssertNoOverlaps();

            program.ClickAndSettle("reColorButton");
            Assert.Equal(pinnedColour, pinned.ColorRO);
            // Recolour keeps the pinned word's colour and gives every other word an Ocean colour.
            Assert.All(program.Screen.Words.Where(w => w != pinned), w => Assert.Contains(w.ColorRO, program.Settings.Palettes["Ocean"].ColorPool));

            program.ClickAndSettle("unpinAllButton");
            Assert.All(program.Screen.Words, w => Assert.False(w.Pinned));

            // Randomize is one undo step. It must keep the chosen font, use palette colours, tick
            // the orientation item of the setting, and leave no overlaps.
            program.ClickAndSettle("randomizeButton");
            Assert.Equal("Undo : Random generation", program.Text("undoToolStripMenuItem"));
            Assert.All(program.Screen.Words, w => Assert.Equal(program.Settings.Font_.FontFamily.Name, w.FontRO.FontFamily.Name));
            Assert.All(program.Screen.Words, w => Assert.True(program.FromPalette(w.ColorRO)));
            Assert.True(program.OnUi(() => program.Form.OrientationItems[program.Settings.Orientation_].Checked));
            program.AssertNoOverlaps();
        }
    }
}
