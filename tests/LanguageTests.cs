/*
 * Checks the Language menu's word filters: dropping words with digits, dropping short words,
 * letter case, and dropping common words of a chosen language. Each test resets the shared program
 * with its own text, switches an item, and compares the word texts and the settings behind them.
 * The common-word language is chosen with real mouse clicks through xdotool, because its combo box
 * sits inside a drop-down menu and only opens the way a user opens it.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EvveRel.Tests
{
    [Collection("Program")]
    public class LanguageTests
    {
        readonly ProgramFixture program;

        public LanguageTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void RemoveNumbersTogglesWordsWithDigits()
        {
            program.Reset("river 42 42 river b52bomber");
            // With number removal on, "42" disappears and "b52bomber" shows as "bomber".
            Assert.Equal(new[] { "bomber", "river" }, program.WordTexts());

            // The first click turns removal off, which shows the number and the whole word again.
            program.ClickAndSettle("removeNumbersToolStripMenuItem");
            Assert.Equal(new[] { "42", "b52bomber", "river" }, program.WordTexts());
            Assert.False(program.Settings.RemoveNumbers);

            program.ClickAndSettle("removeNumbersToolStripMenuItem");
            Assert.Equal(new[] { "bomber", "river" }, program.WordTexts());
        }

        [Fact]
        public void RemoveWordsShorterThanTakesANumberAndRefusesOtherText()
        {
            program.Reset();
            program.Click("removeWordsThatAreShorterThanToolStripMenuItem");
            var dialog = ProgramFixture.Dialog<RemoveWordsShoterThanForm>();

            // A non-number is refused, and the box then holds "2" again, so the refused text is
            // not kept.
            Assert.False(ProgramFixture.Answer(dialog, "five"));
            Assert.Equal("2", program.OnUi(() => dialog.Controls.OfType<TextBox>().Single().Text));
            Assert.True(ProgramFixture.Answer(dialog, "5"));
            program.Settle();

            // With a limit of 5, "sun" goes and the five-letter "cloud" stays, so words exactly at
            // the limit are kept.
            Assert.Equal(new[] { "cloud", "mountain", "river" }, program.WordTexts());
            Assert.Equal(5, program.Settings.RemoveWordsShorterThan);
        }

        [Fact]
        public void LetterCaseKeepsLowersOrRaisesTheWords()
        {
            program.Reset("River river RIVER Sun");
            // The default case folds the three spellings of river into one lowercase word counted
            // 3 times.
            Assert.Equal(new[] { "river", "sun" }, program.WordTexts());
            Assert.Equal(3, program.Word("river").CountRO);

            program.ClickAndSettle("spellMAKEALLWORDSUPPERCASEToolStripMenuItem");
            Assert.Equal(new[] { "RIVER", "SUN" }, program.WordTexts());

            program.ClickAndSettle("spellLeaveWordsAsSpelledToolStripMenuItem");
            // Leaving words as spelled splits them again into three words, one per spelling.
            Assert.Equal(new[] { "RIVER", "River", "Sun", "river" }, program.WordTexts());
            Assert.Equal(LetterCase.AsIs, program.Settings.LetterCase_);
        }

        [Fact]
        public void RemoveCommonWordsUsesTheChosenLanguage()
        {
            program.Reset("the river and the sun of el sol");
            // The list holds English and then Spanish, so Pick(0) is English and Pick(1) is
            // Spanish.
            Assert.Equal(new object[] { "English", "Spanish" }, program.OnUi(() => program.Form.CommonWordLanguageToolStripComboBox.Items.Cast<object>().ToArray()));
            // With English common words removed, "the", "and" and "of" go while the Spanish "el"
            // stays.
            Assert.Equal(new[] { "el", "river", "sol", "sun" }, program.WordTexts());

            program.ClickAndSettle("removeCommonWordsToolStripMenuItem");
            Assert.Equal(new[] { "and", "el", "of", "river", "sol", "sun", "the" }, program.WordTexts());

            program.ClickAndSettle("removeCommonWordsToolStripMenuItem");
            // The language is picked as a user picks it: open the menu, click the box, click the item.
            var languages = (ToolStripMenuItem)ProgramFixture.Field(program.Form, "languageToolStripMenuItem");
            ComboBox box = program.Form.CommonWordLanguageToolStripComboBox.ComboBox;
            // Opens the Language menu at its centre, clicks the combo box, then clicks the row.
            // Each click waits for the previous one to show, since xdotool returns before the UI
            // reacts.
            void Pick(int row)
            {
                Point menu = program.OnUi(() => languages.Owner.PointToScreen(new Point(languages.Bounds.X + languages.Bounds.Width / 2, languages.Bounds.Y + languages.Bounds.Height / 2)));
                ProgramFixture.Xdo($"mousemove {menu.X} {menu.Y} click 1");
                ProgramFixture.WaitUntil(() => program.OnUi(() => languages.DropDown.Visible));
                Point boxCentre = program.OnUi(() => box.PointToScreen(new Point(box.Width / 2, box.Height / 2)));
                ProgramFixture.Xdo($"mousemove {boxCentre.X} {boxCentre.Y} click 1");
                ProgramFixture.WaitUntil(() => program.OnUi(() => box.DroppedDown));
                // Rows start below the box. The centre of row r lies (2r+1)/2 item heights under
                // its bottom, so row 1 is one and a half heights down.
                Point item = program.OnUi(() => box.PointToScreen(new Point(box.Width / 2, box.Height + box.ItemHeight * (2 * row + 1) / 2)));
                ProgramFixture.Xdo($"mousemove {item.X} {item.Y} click 1");
                program.Settle();
            }

            // Spanish removes "el" and brings back the English common words.
            Pick(1);
            Assert.Equal("Spanish", program.Settings.SelectedLanguage);
            Assert.Equal(new[] { "and", "of", "river", "sol", "sun", "the" }, program.WordTexts());

            // A click on the cloud's background closes the menu, and the next pick rebuilds too.
            Point corner = program.OnScreen(5, 5);
            ProgramFixture.Xdo($"mousemove {corner.X} {corner.Y} click 1");
            program.Settle();
            Pick(0);
            // The menu is still open after the pick, so it is closed here and does not carry into
            // other tests.
            program.OnUi(() => languages.DropDown.Close());
            Assert.Equal("English", program.Settings.SelectedLanguage);
            Assert.Equal(new[] { "el", "river", "sol", "sun" }, program.WordTexts());
        }
    }
}
