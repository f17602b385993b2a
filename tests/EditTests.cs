/*
 * Drives the program's undo and redo through the Edit menu items and the buttons under the cloud,
 * always starting from the four words that Reset leaves. Each step changes the maximum word count
 * through its dialog. The tests then check which words are shown, the undo and redo texts that
 * name the step, and whether those items are enabled. The last test holds the placement locks on
 * the test thread to show that clicking undo or redo never blocks on them.
 */
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EvveRel.Tests
{
    /// <summary>
    /// Test classes in the Program collection share one running program and do not run in parallel,
    /// since they all drive the same form.
    /// </summary>
    [Collection("Program")]
    public class EditTests
    {
        readonly ProgramFixture program;

        public EditTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Reads Enabled on the UI thread. The named field may be a menu or strip item, which is
        /// not a Control, so both kinds are handled.
        /// </summary>
        bool Enabled(string control) => program.OnUi(() =>
        {
            object c = ProgramFixture.Field(program.Form, control);
            return c is ToolStripItem item ? item.Enabled : ((Control)c).Enabled;
        });

        /// <summary>
        /// Opens the maximum words dialog, answers it with the value and waits for the rebuild. The
        /// assertion fails the test here if the dialog refuses the value.
        /// </summary>
        void SetMaximumWords(string value)
        {
            program.Click("maximumWordsToolStripMenuItem");
            Assert.True(ProgramFixture.Answer(ProgramFixture.Dialog<MaxWordCountForm>(), value));
            program.Settle();
        }

        [Fact]
        public void UndoAndRedoFromMenuAndButtonsNameTheirStep()
        {
            program.Reset();
            SetMaximumWords("2");
            // With a maximum of 2, only "cloud" and "river" of the four words remain, and the undo
            // item names the step.
            Assert.Equal(new[] { "cloud", "river" }, program.WordTexts());
            Assert.Equal("Undo : Maximum words changed to 2", program.Text("undoToolStripMenuItem"));

            // Undo brings back all four words and moves the step's name to the redo item.
            program.ClickAndSettle("undoToolStripMenuItem");
            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.WordTexts());
            Assert.Equal("Redo : Maximum words changed to 2", program.Text("redoToolStripMenuItem"));
            Assert.True(Enabled("redoButton"));

            program.ClickAndSettle("redoButton");
            Assert.Equal(new[] { "cloud", "river" }, program.WordTexts());
            Assert.Equal("Undo : Maximum words changed to 2", program.Text("undoToolStripMenuItem"));
            // Once the only step is redone, there is nothing left to redo.
            Assert.False(Enabled("redoToolStripMenuItem"));

            // Undoing with the button and redoing from the menu reach the same state, so both
            // routes share one history.
            program.ClickAndSettle("undoButton");
            program.ClickAndSettle("redoToolStripMenuItem");
            Assert.Equal(new[] { "cloud", "river" }, program.WordTexts());
        }

        [Fact]
        public void ANewStepAfterUndoDropsTheRedoAndUndoStopsAtTheFirstState()
        {
            program.Reset();
            SetMaximumWords("3");
            program.ClickAndSettle("undoToolStripMenuItem");
            SetMaximumWords("1");

            // Setting 1 after undoing the change to 3 drops the redo of 3, so redo is disabled and
            // its text falls back to plain "Redo".
            Assert.False(Enabled("redoToolStripMenuItem"));
            Assert.Equal("Redo", program.Text("redoToolStripMenuItem"));
            program.ClickAndSettle("undoToolStripMenuItem");
            Assert.Equal(new[] { "cloud", "mountain", "river", "sun" }, program.WordTexts());
            Assert.Equal("Redo : Maximum words changed to 1", program.Text("redoToolStripMenuItem"));

            // Undo is clicked until it disables. The earliest state is the single word
            // "maniwordle", and neither the item nor the button names a step any more.
            while (Enabled("undoToolStripMenuItem"))
                program.ClickAndSettle("undoToolStripMenuItem");
            Assert.Equal("Undo", program.Text("undoToolStripMenuItem"));
            Assert.False(Enabled("undoButton"));
            Assert.Equal(new[] { "maniwordle" }, program.WordTexts());
            // Redoing all the way ends at the last step, a maximum of 1, which leaves only
            // "cloud".
            while (Enabled("redoToolStripMenuItem"))
                program.ClickAndSettle("redoToolStripMenuItem");
            Assert.Equal(new[] { "cloud" }, program.WordTexts());
        }
    
        [Fact]
        public void UndoAndRedoWaitForAPlacementThatIsStarting()
        {
            program.Reset();
            SetMaximumWords("2");
            foreach (string item in new[] { "undoToolStripMenuItem", "redoToolStripMenuItem" })
            {
                // A placement holds WorkingWordsLock on the placer thread and takes
                // NewWorkingWordsLock inside it as it starts.
                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    // The click is queued while the test holds WorkingWordsLock, as a running
                    // placement would.
                    program.Click(item);
                    // The half second gives the handler time to reach the locks. If it held
                    // NewWorkingWordsLock while waiting for WorkingWordsLock, TryEnter would time
                    // out after five seconds and fail with the item's name.
                    Thread.Sleep(500);
                    Assert.True(Monitor.TryEnter(ManiWordleScreen.NewWorkingWordsLock, 5000), item + " would deadlock");
                    Monitor.Exit(ManiWordleScreen.NewWorkingWordsLock);
                }
                // Once the lock is released, the held-back work can run, and Settle waits for it.
                program.Settle();
            }
            // One undo and one redo of the single step leave the words for a maximum of 2.
            Assert.Equal(new[] { "cloud", "river" }, program.WordTexts());
        }
    }
}
