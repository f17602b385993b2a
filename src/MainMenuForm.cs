/*
 * Drives the word-cloud editor's main window. Menu and button handlers turn user choices into
 * UserSettings values, then ask the ManiWordleScreen singleton to rebuild, repack or recolor its
 * words. The constructor wires RebuildRequested and RelayoutRequested to this class's own
 * handlers. InitializeMainMenuFormAfterScreenManagerCreation must run once SM is set; it creates
 * the shared ManiWordleScreen locks, the screen and the first layout. The check-mark groups for
 * letter case, orientation and color variance live in enum-to-item dictionaries and are copied
 * both ways between the form and UserSettings. Each undoable action first calls SaveCurrentState,
 * which stores a gzip-compressed snapshot of settings and words; Undo, Redo, Save and Open all
 * reuse that format.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace EvveRel
{
    public partial class MainMenuForm : Form
    {
        #region Variable declaration
        /// <summary>
        /// Assigned in the constructor, so it refers to the most recently constructed form and
        /// stays null until one exists.
        /// </summary>
        public static MainMenuForm MMF=null;

        /// <summary>
        /// Must refer to a screen manager before InitializeMainMenuFormAfterScreenManagerCreation
        /// runs, because that method calls SetExclusiveScreen on it. Loading a state also uses its
        /// GraphicsDevice for textures, and its Random_ and ScreenCenter to place words that are
        /// new.
        /// </summary>
        public ScreenManager SM;
        /// <summary>
        /// Null until initialization requests the singleton. Several handlers test it for null, and
        /// SaveCurrentState returns early while it is null, so events raised during startup record
        /// no snapshot.
        /// </summary>
        public ManiWordleScreen ManiWordleScreen_;

        /// <summary>
        /// The word that was right-clicked, set by ShowWordContext. Every word context menu handler
        /// reads or changes this word.
        /// </summary>
        ManiWordleWord selectedWord;
        /// <summary>
        /// Raised and lowered again inside ShowWordContext before the menu is shown.
        /// changeWordFontToolStripMenuItem_Click does nothing while it is true.
        /// </summary>
        bool wordContextOpening;

        /// <summary>
        /// Each of the three maps ties an enum value to one menu item, so that group acts as a
        /// radio set. ApplyXToForm checks exactly one item, and SetXSettingToUserPreference reads
        /// back the first checked one.
        /// </summary>
        Dictionary<LetterCase, ToolStripMenuItem> letterCaseItems;
        public Dictionary<Orientation, ToolStripMenuItem> OrientationItems;
        Dictionary<VarianceLevel, ToolStripMenuItem> varianceLevelItems;

        /// <summary>
        /// The constructor subscribes MakeNewManiWordle here; it is raised only through
        /// TriggerRebuildRequestEvent.
        /// </summary>
        public event EventHandler<EventArgs> RebuildRequested;
        /// <summary>
        /// The constructor subscribes RelayoutManiWordle here; it is raised only through
        /// TriggerRelayoutRequestEvent.
        /// </summary>
        public event EventHandler<EventArgs> RelayoutRequested;

        /// <summary>
        /// Undo history of gzip-compressed state snapshots. wordleStatesActions runs parallel to
        /// it: entry i names the action that was about to be performed when snapshot i was taken.
        /// </summary>
        List<byte[]> wordleStates;
        List<string> wordleStatesActions;
        /// <summary>
        /// After SaveCurrentState this equals wordleStates.Count, meaning the live state has no
        /// stored copy. While undone it indexes the snapshot that is currently shown, and Redo
        /// moves it back up.
        /// </summary>
        int currentState;
        #endregion

        #region ctors and load
        /// <summary>
        /// Sets MMF before InitializeComponent so the static reference exists while the designer
        /// code runs. Subscribes the rebuild and relayout handlers, but touches nothing that needs
        /// SM.
        /// </summary>
        public MainMenuForm()
        {
            MMF = this;

            InitializeComponent();

            RebuildRequested+=MakeNewManiWordle;
            RelayoutRequested+=RelayoutManiWordle;
        }

        /// <summary>
        /// Must be called once, after SM has been assigned. The three dictionaries are filled first
        /// because LoadCommonWords can reach ApplyFormSettingsToUserSettings, which walks them. The
        /// undo lists are created before the screen exists, so that later SaveCurrentState calls
        /// have somewhere to store snapshots.
        /// </summary>
        public void InitializeMainMenuFormAfterScreenManagerCreation()
        {
            // Hooked here rather than in the constructor, so closing the window exits the
            // application only after initialization.
            FormClosed += MainMenuForm_FormClosed;

            // The capacity comes from the enum's NumberOfElement member. It is only a size hint;
            // the items added below are what define the group.
            letterCaseItems = new Dictionary<LetterCase, ToolStripMenuItem>((int)LetterCase.NumberOfElement);
            letterCaseItems.Add(LetterCase.AsIs, spellLeaveWordsAsSpelledToolStripMenuItem);
            letterCaseItems.Add(LetterCase.LowerCase, spellMakeAllWordsLowercaseToolStripMenuItem);
            letterCaseItems.Add(LetterCase.UpperCase, spellMAKEALLWORDSUPPERCASEToolStripMenuItem);

            OrientationItems = new Dictionary<Orientation, ToolStripMenuItem>((int)Orientation.NumberOfElement);
            OrientationItems.Add(Orientation.AnyWhichWay, orientationAnyWhichWayToolStripMenuItem);
            OrientationItems.Add(Orientation.HalfAndHalf, orientationHalfAndHalfToolStripMenuItem);
            OrientationItems.Add(Orientation.Horizontal, orientationHorizontalToolStripMenuItem);
            OrientationItems.Add(Orientation.MostlyHorizontal, orientationMostlyHorizontalToolStripMenuItem);
            OrientationItems.Add(Orientation.MostlyVertical, orientationMostlyVerticalToolStripMenuItem);
            OrientationItems.Add(Orientation.Vertical, orientationVerticalToolStripMenuItem);

            varianceLevelItems = new Dictionary<VarianceLevel, ToolStripMenuItem>((int)VarianceLevel.NumberOfElement);
            varianceLevelItems.Add(VarianceLevel.ALittleVariance, varianceALittleVarianceToolStripMenuItem);
            varianceLevelItems.Add(VarianceLevel.ExactPaletteColors, varianceExactPaletteColorsToolStripMenuItem);
            varianceLevelItems.Add(VarianceLevel.LotsOfVariance, varianceLotsOfVarianceToolStripMenuItem);
            varianceLevelItems.Add(VarianceLevel.SomeVariance, varianceSomeVarianceToolStripMenuItem);
            varianceLevelItems.Add(VarianceLevel.WildVariance, varianceWildVarianceToolStripMenuItem);

            // On the first call ManiWordleScreen_ is still null at this point, so any
            // SaveCurrentState reached from LoadCommonWords returns without recording anything.
            LoadCommonWords();

            //undo redo stuffs
            wordleStates = new List<byte[]>();
            wordleStatesActions = new List<string>();
            currentState = 0;

            // All four locks are static on ManiWordleScreen and are created before the screen
            // singleton is requested. Undo, Redo, SaveCurrentState, Save and Open all take them.
            ManiWordleScreen.WorkingWordsLock = new object();
            ManiWordleScreen.NewWorkingWordsLock = new object();
            ManiWordleScreen.WordUpdateLock = new object();
            ManiWordleScreen.BuildLock = new object();
            // From here on SaveCurrentState records snapshots, and the handlers that test
            // ManiWordleScreen_ for null start acting.
            ManiWordleScreen_ = ManiWordleScreen.RequestSingletonObject();
            SM.SetExclusiveScreen(ManiWordleScreen_);

            // Prompts for the starting text. If the user enters text, this call already records a
            // "Create new" step and rebuilds.
            createNewToolStripMenuItem_Click(this, EventArgs.Empty);
            // Runs even after a cancelled prompt, so a layout is always built from whatever Text
            // UserSettings holds.
            TriggerRebuildRequestEvent();
        }

        /// <summary>
        /// Fills the language combo from the keys of the CommonWords dictionary, then picks the
        /// entry named "english" by a case-insensitive match. With no such entry it selects index 0
        /// and toggles "Remove common words" off from its designer default of checked.
        /// </summary>
        private void LoadCommonWords()
        {
            var commonWordsDict = UserSettings.RequestUserSettingsObject().CommonWords;

            foreach (var word in commonWordsDict.Keys)
            {
                CommonWordLanguageToolStripComboBox.Items.Add(word);
            }

            bool foundEnglish = false;
            foreach (var item in CommonWordLanguageToolStripComboBox.Items)
            {
                if (((string)item).ToLower() == "english")
                {
                    // Setting SelectedItem raises SelectedIndexChanged. Because the combo is
                    // neither focused nor selected and the menu is closed, that handler only
                    // stores SelectedLanguage and does not rebuild.
                    CommonWordLanguageToolStripComboBox.SelectedItem = item;
                    foundEnglish = true;
                    break;
                }
            }

            if (!foundEnglish)
            {
                CommonWordLanguageToolStripComboBox.SelectedIndex = 0;
                // Called as if clicked: it flips the check state and pushes the form's settings
                // into UserSettings before a rebuild is requested.
                removeCommonWordsToolStripMenuItem_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hands out the window handle of the picture box. Reading Control.Handle creates the
        /// handle if the control has none yet.
        /// </summary>
        public IntPtr GetXNARenderSurface()
        {
            return XNARenderBox.Handle;
        }
        #endregion

        #region Event handling
        public void MainMenuForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Exit the application when the form is closed
            Application.Exit();
        }

        /// <summary>
        /// Shows the size dialog modally. The snapshot, the new settings and the rebuild happen
        /// only on OK, and only when the minimum or the maximum actually differs. For example, 10 ~
        /// 60 replaced by 10 ~ 80 is recorded as "Word size changed to 10 ~ 80".
        /// </summary>
        private void wordSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WordSizeForm wsf = new WordSizeForm();
            wsf.ShowDialog();
            if (wsf.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (UserSettings.RequestUserSettingsObject().MaxWordSize != wsf.MaxSize ||
                    UserSettings.RequestUserSettingsObject().MinWordSize != wsf.MinSize)
                {
                    //undoable
                    SaveCurrentState("Word size changed to " + wsf.MinSize + " ~ " + wsf.MaxSize);

                    UserSettings.RequestUserSettingsObject().MaxWordSize = wsf.MaxSize;
                    UserSettings.RequestUserSettingsObject().MinWordSize = wsf.MinSize;

                    TriggerRebuildRequestEvent();
                }
            }
        }

        /// <summary>
        /// The snapshot is taken under BuildLock only; the later rebuild takes no lock here.
        /// ApplyUserSettingsToForm must run before the rebuild, because MakeNewManiWordle first
        /// copies the check marks into UserSettings. Stale check marks would overwrite the random
        /// letter case, orientation, variance and removal flags.
        /// </summary>
        private void randomizeButton_Click(object sender, EventArgs e)
        {
            if (ManiWordleScreen_ != null)
            {
                lock (ManiWordleScreen.BuildLock) {SaveCurrentState("Random generation"); }
                UserSettings.RequestUserSettingsObject().GenerateRandomSettings();
                ApplyUserSettingsToForm();

                TriggerRebuildRequestEvent();
            }
        }

        /// <summary>
        /// Same pattern as the word-size dialog. An unchanged length on OK records nothing and does
        /// not rebuild.
        /// </summary>
        private void removeWordsThatAreShorterThanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveWordsShoterThanForm rsf = new RemoveWordsShoterThanForm();
            rsf.ShowDialog();
            if (rsf.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (rsf.RemoveWordsShoterThan != UserSettings.RequestUserSettingsObject().RemoveWordsShorterThan)
                {
                    //undoable
                    SaveCurrentState("Change removed words' length to " + rsf.RemoveWordsShoterThan);

                    UserSettings.RequestUserSettingsObject().RemoveWordsShorterThan = rsf.RemoveWordsShoterThan;

                    TriggerRebuildRequestEvent();
                }
            }
        }
        /// <summary>
        /// Changes MaximumWords only when the dialog returns OK with a different count. The
        /// snapshot is taken before the new value is stored, so undo brings back the old count.
        /// </summary>
        private void maximumWordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MaxWordCountForm mwcf = new MaxWordCountForm();
            mwcf.ShowDialog();
            if (mwcf.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                if (mwcf.MaxWordCount != UserSettings.RequestUserSettingsObject().MaximumWords)
                {
                    //undoable
                    SaveCurrentState("Maximum words changed to " + mwcf.MaxWordCount);

                    UserSettings.RequestUserSettingsObject().MaximumWords = mwcf.MaxWordCount;

                    TriggerRebuildRequestEvent();
                }
            }
        }

        /// <summary>
        /// Recolors the current words in place without a rebuild; the snapshot keeps the old colors
        /// for undo.
        /// </summary>
        private void reColorButton_Click(object sender, EventArgs e)
        {
            if (ManiWordleScreen_ != null)
            {
                SaveCurrentState("Re-color");
                ManiWordleScreen_.AssignColorsForAll();
            }
        }
        /// <summary>
        /// Clears pins through the screen without moving any word, and records the old pin flags
        /// first.
        /// </summary>
        private void unpinAllButton_Click(object sender, EventArgs e)
        {
            if (ManiWordleScreen_ != null)
            {
                SaveCurrentState("Unpin all");
                ManiWordleScreen_.UnpinAll();
            }
        }
        /// <summary>
        /// Unlike the recolor and unpin buttons, this one does not test ManiWordleScreen_ here;
        /// RelayoutManiWordle does the null check.
        /// </summary>
        private void reLayoutButton_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Re-layout");

            TriggerRelayoutRequestEvent();
        }

        /// <summary>
        /// The label describes the toggle that is about to happen, so it is built from the check
        /// state before the flip. A checked item gives "Disable -  Remove numbers". The designer
        /// sets no CheckOnClick on this item, so this handler flips the mark itself and then pushes
        /// it into UserSettings.
        /// </summary>
        private void removeNumbersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string undoName = "";
            if (removeNumbersToolStripMenuItem.Checked)
            {
                undoName += "Disable - ";
            }
            else
            {
                undoName += "Enable - ";
            }
            undoName += " Remove numbers";

            SaveCurrentState(undoName);
            removeNumbersToolStripMenuItem.Checked = !removeNumbersToolStripMenuItem.Checked;
            ApplyFormSettingsToUserSettingsAndRebuild();
        }

        /// <summary>
        /// Picking the item that is already checked is ignored, so no empty undo step is recorded.
        /// The three letter-case handlers differ only in the item they test and their label.
        /// </summary>
        private void letterCaseLeaveWordsAsSpelledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!spellLeaveWordsAsSpelledToolStripMenuItem.Checked)
            {
                SaveCurrentState("Leave words as spelled");

                SetLetterCaseToFormAndRebuild((ToolStripMenuItem)sender);
            }
        }
        private void letterCaseMakeAllWordsLowercaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!spellMakeAllWordsLowercaseToolStripMenuItem.Checked)
            {
                SaveCurrentState("Make all words lower-case");

                SetLetterCaseToFormAndRebuild((ToolStripMenuItem)sender);
            }
        }
        private void letterCaseMAKEALLWORDSUPPERCASEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!spellMAKEALLWORDSUPPERCASEToolStripMenuItem.Checked)
            {
                SaveCurrentState("MAKE ALL WORDS UPPER-CASE");

                SetLetterCaseToFormAndRebuild((ToolStripMenuItem)sender);
            }
        }

        /// <summary>
        /// Same toggle-and-label scheme as Remove numbers. LoadCommonWords also calls it directly
        /// to switch the option off when no English list exists.
        /// </summary>
        private void removeCommonWordsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string undoName = "";
            if (removeCommonWordsToolStripMenuItem.Checked)
            {
                undoName += "Disable - ";
            }
            else
            {
                undoName += "Enable - ";
            }
            undoName += " Remove common words";

            SaveCurrentState(undoName);
            removeCommonWordsToolStripMenuItem.Checked = !removeCommonWordsToolStripMenuItem.Checked;
            ApplyFormSettingsToUserSettingsAndRebuild();
        }

        /// <summary>
        /// Unlike the letter-case handlers, the six orientation handlers record a snapshot even
        /// when the clicked item is already checked. SetOrientationToForm then still repacks the
        /// unpinned words.
        /// </summary>
        private void orientationAnyWhichWayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Any which way");

             SetOrientationToForm((ToolStripMenuItem)sender);
        }
        private void orientationHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Horizontal");

              SetOrientationToForm((ToolStripMenuItem)sender);
        }
        private void orientationMostlyHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Mostly horizontal");

             SetOrientationToForm((ToolStripMenuItem)sender);
        }
        private void orientationHalfAndHalfToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Half and half");

             SetOrientationToForm((ToolStripMenuItem)sender);
        }
        private void orientationMostlyVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Mostly vertical");

             SetOrientationToForm((ToolStripMenuItem)sender);
        }
        private void VerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change angles to Vertical");

             SetOrientationToForm((ToolStripMenuItem)sender);
        }

        /// <summary>
        /// The five variance handlers likewise always record a snapshot.
        /// SetVarianceLevelToFormAndRebuild always reassigns colors, even when the level is
        /// unchanged.
        /// </summary>
        private void varianceExactPaletteColorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change variance level to Exact palette");

             SetVarianceLevelToFormAndRebuild((ToolStripMenuItem)sender);
        }
        private void varianceALittleVarianceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change variance level to A little variance");

             SetVarianceLevelToFormAndRebuild((ToolStripMenuItem)sender);
        }
        private void varianceSomeVarianceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change variance level to Some variance");

             SetVarianceLevelToFormAndRebuild((ToolStripMenuItem)sender);
        }
        private void varianceLotsOfVarianceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change variance level to Lots of variance");

             SetVarianceLevelToFormAndRebuild((ToolStripMenuItem)sender);
        }
        private void varianceWildVarianceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Change variance level to Wild variance");

             SetVarianceLevelToFormAndRebuild((ToolStripMenuItem)sender);
        }

        /// <summary>
        /// Opens the palette dialog modally. No snapshot is taken and no rebuild is requested from
        /// here.
        /// </summary>
        private void choosePaletteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PaletteForm pf = new PaletteForm();
            pf.ShowDialog();
        }

        #region mouse events
        /// <summary>
        /// Acts only when the render box does not yet have focus. That click moves focus to the box
        /// and sets a simulate flag on SM for a left or right button. Other buttons only move
        /// focus, and clicks on a box that already has focus set nothing here.
        /// </summary>
        private void XNARenderBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (!XNARenderBox.Focused)//Click-Through
            {
                XNARenderBox.Focus();
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    SM.SimulateNewLeftClick = true;
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    SM.SimulateNewRightClick = true;
                }
            }
        }
        /// <summary>
        /// Moving focus to the menu strip means the next click on the render box takes the
        /// unfocused path in XNARenderBox_MouseDown.
        /// </summary>
        private void mainMenuStrip_Click(object sender, EventArgs e)
        {
            //Mouse focus bug : leave the render box...
            mainMenuStrip.Focus();
        }
        #endregion

        /// <summary>
        /// The snapshot is requested on every selection change, including programmatic ones. Before
        /// the screen exists, SaveCurrentState returns early for those.
        /// </summary>
        private void CommonWordLanguageToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveCurrentState("Common word language set to " + CommonWordLanguageToolStripComboBox.SelectedItem);

            UserSettings.RequestUserSettingsObject().SelectedLanguage = (string)CommonWordLanguageToolStripComboBox.SelectedItem;
            // Only a user change, made while the combo has focus or from the open Languages menu,
            // rebuilds and clears the custom removed words; programmatic selections just store
            // the language.
            if (CommonWordLanguageToolStripComboBox.Focused || CommonWordLanguageToolStripComboBox.Selected || languageToolStripMenuItem.DropDown.Visible)
            {
                // A user-driven language change also empties CustomWordsRemoved before the
                // rebuild, so words removed by hand come back under the new list.
                TriggerRebuildRequestEventResetingCustomRemovedWords();
            }
        }

        /// <summary>
        /// Presets the color dialog with the selected palette's background and offers the
        /// background plus every pool color as custom colors. The palette is changed only on OK
        /// with a color different from the current background. This handler applies the new
        /// background to the screen directly, with no rebuild.
        /// </summary>
        private void chengeBackgroundColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.AnyColor = true;
            dialog.AllowFullOpen = true;


            PaletteDefinition currentPalette = UserSettings.RequestUserSettingsObject().SelectedPalette;
            // One slot for the background, followed by one per pool color, in pool order.
            int[] colors = new int[currentPalette.ColorPool.Count + 1];

            // Windows color dialogs take custom colors as COLORREF values laid out 0x00BBGGRR. So
            // R=0x12, G=0x34, B=0x56 packs to 0x563412, and alpha is dropped.
            int colorAsUInt = 
                (((currentPalette.BackGroundColor.B) << 16) |
                ((currentPalette.BackGroundColor.G) << 8) |
                (currentPalette.BackGroundColor.R));

            colors[0] = colorAsUInt;

            for (int i = 0; i < currentPalette.ColorPool.Count; i++)
            {
                colorAsUInt =
                    (((currentPalette.ColorPool[i].B) << 16) |
                    ((currentPalette.ColorPool[i].G) << 8) |
                    (currentPalette.ColorPool[i].R));

                colors[i + 1] = colorAsUInt;
            }

            dialog.CustomColors = colors;
            dialog.Color = System.Drawing.Color.FromArgb(
                currentPalette.BackGroundColor.A,
                currentPalette.BackGroundColor.R,
                currentPalette.BackGroundColor.G,
                currentPalette.BackGroundColor.B);

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The XNA color takes its components in R, G, B, A order, and the comparison below
                // includes alpha.
                Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color(dialog.Color.R, dialog.Color.G, dialog.Color.B, dialog.Color.A);

                if (color != currentPalette.BackGroundColor)
                {
                    //undoable
                    SaveCurrentState("Change background color");

                    // The edited background goes into a copy of CustomPalette with the current pool
                    // colors, then becomes the selected palette too, so later recolors keep the new
                    // background. A copy, because after a custom Apply the selected palette is the
                    // CustomPalette object itself, and clearing its pool would empty both.
                    var palette = UserSettings.RequestUserSettingsObject().CustomPalette;
                    palette = new PaletteDefinition(palette.Name, palette.BackGroundColor, palette.ColorPool);
                    palette.BackGroundColor = color;
                    palette.ColorPool.Clear();

                    for (int i = 0; i < currentPalette.ColorPool.Count; i++)
                    {
                        palette.ColorPool.Add(currentPalette.ColorPool[i]);
                    }

                    ManiWordleScreen_.SetBackGroundColor(palette.BackGroundColor);
                    // The selected and custom palettes get separate PaletteDefinition objects with
                    // the same name, background and pool.
                    UserSettings.RequestUserSettingsObject().SelectedPalette =
                        new PaletteDefinition(string.Copy(palette.Name), color, palette.ColorPool);
                    UserSettings.RequestUserSettingsObject().CustomPalette = 
                        new PaletteDefinition(string.Copy(palette.Name), palette.BackGroundColor, palette.ColorPool);
                }

            }
        }

        /// <summary>
        /// Clears the screen's selection after unpinning, so the word is no longer treated as
        /// selected.
        /// </summary>
        private void unPinThisWordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Unpin the word, \"" + selectedWord.TextRO + "\"");
            selectedWord.Pinned = false;
            ManiWordleScreen_.CurrentlySelectedWord = null;
        }

        private void changeColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The snapshot is taken before the dialog opens, so cancelling still leaves an undo
            // step.
            SaveCurrentState("Change color of the word, \"" + selectedWord.TextRO + "\"");
            ColorDialog dialog = new ColorDialog();
            dialog.AnyColor = true;
            dialog.AllowFullOpen = true;


            PaletteDefinition currentPalette = UserSettings.RequestUserSettingsObject().SelectedPalette;
            int[] colors = new int[currentPalette.ColorPool.Count+1];

            int colorAsUInt =
                (((currentPalette.BackGroundColor.B) << 16) |
                ((currentPalette.BackGroundColor.G) << 8) |
                (currentPalette.BackGroundColor.R));

            colors[0] = colorAsUInt;

            for (int i = 0; i < currentPalette.ColorPool.Count; i++)
            {
                colorAsUInt =
                    (((currentPalette.ColorPool[i].B) << 16) |
                    ((currentPalette.ColorPool[i].G) << 8) |
                    (currentPalette.ColorPool[i].R));

                colors[i + 1] = colorAsUInt;
            }

            dialog.CustomColors = colors;
            // Starts at the palette background rather than the word's current color.
            dialog.Color = System.Drawing.Color.FromArgb(
                currentPalette.BackGroundColor.A,
                currentPalette.BackGroundColor.R,
                currentPalette.BackGroundColor.G,
                currentPalette.BackGroundColor.B);

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color(dialog.Color.R, dialog.Color.G, dialog.Color.B, dialog.Color.A);

                // Only a real change alters anything. The palettes are rebuilt from the current
                // background and pool, so their content is unchanged; only the chosen word gets
                // the new color.
                if (color != selectedWord.ColorRO)
                {
                    // A copy, as in the background handler: the selected palette may be this object.
                    var palette = UserSettings.RequestUserSettingsObject().CustomPalette;
                    palette = new PaletteDefinition(palette.Name, palette.BackGroundColor, palette.ColorPool);
                    palette.BackGroundColor = currentPalette.BackGroundColor;
                    palette.ColorPool.Clear();

                    for (int i = 0; i < currentPalette.ColorPool.Count; i++)
                    {
                        palette.ColorPool.Add(currentPalette.ColorPool[i]);
                    }

                    // The color is passed by reference, as SetColor's signature requires.
                    selectedWord.SetColor(ref color);

                    UserSettings.RequestUserSettingsObject().SelectedPalette =
                        new PaletteDefinition(string.Copy(palette.Name), palette.BackGroundColor, palette.ColorPool);
                    UserSettings.RequestUserSettingsObject().CustomPalette =
                        new PaletteDefinition(string.Copy(palette.Name), palette.BackGroundColor, palette.ColorPool);
                }

            }
        }

        /// <summary>
        /// MathHelper.PiOver2 is π/2 radians. Subtracting it turns the word counter-clockwise, and
        /// adding it in the next handler turns it clockwise. HandleReleaseDragging then runs the
        /// screen's drag-release handling after the change.
        /// </summary>
        private void rotate90CounterClockwiseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Rotate the word, \"" + selectedWord.TextRO + "\" Counter-clockwise");
            selectedWord.SetRotation(selectedWord.Rotation - MathHelper.PiOver2);
            ManiWordleScreen_.HandleReleaseDragging();
        }

        private void rotate90ClockwiseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Rotate the word, \"" + selectedWord.TextRO + "\" Clockwise");
            selectedWord.SetRotation(selectedWord.Rotation + MathHelper.PiOver2);
            ManiWordleScreen_.HandleReleaseDragging();
        }

        /// <summary>
        /// The dialog receives the word so it can start from its angle. The value is compared with
        /// the current rotation by exact float equality, and only a different angle is recorded and
        /// applied.
        /// </summary>
        private void rotateCustomDegreeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DegreeOfRotationForm dregreeForm = new DegreeOfRotationForm(selectedWord);

            if (dregreeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                float wrapedInRadian = dregreeForm.RotationAngleInRadian;

                if (wrapedInRadian != selectedWord.Rotation)
                {
                    SaveCurrentState("Rotate the word, \"" + selectedWord.TextRO + "\"");
                    selectedWord.SetRotation(wrapedInRadian);
                    ManiWordleScreen_.HandleReleaseDragging();
                }
            }
        }

        /// <summary>
        /// The word's text goes into CustomWordsRemoved at most once, and the rebuild then leaves
        /// it out. The list is emptied again by Create New and by a user change of common-word
        /// language.
        /// </summary>
        private void removeThisWordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveCurrentState("Remove the word, \"" + selectedWord.TextRO + "\"");

            var removedWords = UserSettings.RequestUserSettingsObject().CustomWordsRemoved;
            if (!removedWords.Contains(selectedWord.TextRO))
            {
                removedWords.Add(selectedWord.TextRO);
            }

            TriggerRebuildRequestEvent();
        }

        /// <summary>
        /// Re-enables layout manipulation once the background menu closes, whether or not an item
        /// was chosen.
        /// </summary>
        private void backgroundContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            ManiWordleScreen_.CanManipulateTheLayout = true;
        }
        /// <summary>
        /// The word menu also restores CanManipulateTheLayoutEnabled, not just
        /// CanManipulateTheLayout.
        /// </summary>
        private void wordContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            //prevent problem when dragging after right click and going straight up
            ManiWordleScreen_.CanManipulateTheLayoutEnabled = true;
            ManiWordleScreen_.CanManipulateTheLayout = true;
        }

        /// <summary>
        /// Closing raises FormClosed once initialization has hooked it, which exits the
        /// application.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Acts only on OK with non-empty text. Otherwise Text, the custom removed words and the
        /// undo history stay as they were.
        /// </summary>
        private void createNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TextInputForm tif = new TextInputForm();
            tif.ShowInTaskbar = false;
            if (tif.ShowDialog() == System.Windows.Forms.DialogResult.OK && tif.UserText.Length > 0)
            {
                SaveCurrentState("Create new");
                UserSettings.RequestUserSettingsObject().Text = tif.UserText;
                TriggerRebuildRequestEventResetingCustomRemovedWords();
            }
        }
        /// <summary>
        /// Writes one gzip stream holding the same byte layout SaveCurrentState uses. The header
        /// "EvveRel.0" doubles as the format tag that the reader checks. Both word locks are held
        /// so the word list cannot be swapped while it is being serialized.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e) {

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "ManiWordle 2 Files|*.mw2|All Files (*.*)|*.*";
            saveDialog.FilterIndex = 1;
            saveDialog.AutoUpgradeEnabled = true;
            saveDialog.CheckPathExists = true;
            saveDialog.OverwritePrompt = true;
            saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        var state = WriteStateAndReturnInByteArray("EvveRel.0");

                            // FileMode.Create truncates an existing file; the dialog has already
                            // asked before overwriting.
                            FileStream save = new FileStream(saveDialog.FileName, FileMode.Create);
                            // Closing the gzip stream first flushes its compressed tail into the
                            // file stream, which is closed after it.
                            GZipStream gzip = new GZipStream(save, CompressionMode.Compress);
                            gzip.Write(state, 0, state.Length);

                            gzip.Close();
                            save.Close();
                    }
                }
            }
        }
        private void openToolStripMenuItem_Click(object sender, EventArgs e) {

            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.Filter = "ManiWordle 2 Files|*.mw2|All Files (*.*)|*.*";
            openDialog.FilterIndex = 1;
            openDialog.AutoUpgradeEnabled = true;
            openDialog.CheckPathExists = true;
            openDialog.Multiselect = false;

            if (openDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        // Any exception in the block, including the one raised for a missing file,
                        // ends up in the single "Invalid file" message.
                        try
                        {
                            FileInfo fi = new FileInfo(openDialog.FileName);
                            if (!fi.Exists)
                            {
                                throw new Exception();
                            }

                            // The snapshot is taken before anything is read, so undo returns to
                            // the state before the open. A header mismatch still keeps this step.
                            SaveCurrentState("Open file");

                            using (FileStream load = new FileStream(openDialog.FileName, FileMode.Open))
                            using (GZipStream gzip = new GZipStream(load, CompressionMode.Decompress))
                            using (var br = new BinaryReader(gzip))
                            {
                                // ReadStateFromStreamAndApply reads the whole file into locals
                                // before it changes any setting or word. A file that ends early
                                // therefore throws before anything is applied.
                                ReadStateFromStreamAndApply(br, "EvveRel.0");
                            }

                            // SaveCurrentState already removed any redo entries. This only renames
                            // the undo item and disables redo.
                            undoToolStripMenuItem.Text = "Undo : Open File";
                            undoToolStripMenuItem.Enabled = true;
                            redoToolStripMenuItem.Text = "Redo";
                            redoToolStripMenuItem.Enabled = false;
                        }
                        catch
                        {
                            MessageBox.Show("Invalid file", "Load Failed!");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MinSize and MaxSize are both 20, so the dialog offers only 20-point fonts. Loading a
        /// state also rebuilds Font_ at 20 points, so Font_ is effectively read for its family and
        /// style. Any OK is recorded, even when the same font is chosen again.
        /// </summary>
        private void changeFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog = new FontDialog();
            fontDialog.AllowVectorFonts = true;
            fontDialog.AllowVerticalFonts = true;
            fontDialog.MinSize = 20;
            fontDialog.MaxSize = 20;
            fontDialog.ShowApply = false;
            fontDialog.ShowEffects = true;
            fontDialog.ScriptsOnly = true;

            fontDialog.ShowColor = false;
            fontDialog.AllowScriptChange = true;
            fontDialog.Font = UserSettings.RequestUserSettingsObject().Font_;

            if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SaveCurrentState("Font changed to \"" + fontDialog.Font.Name + "\"");

                UserSettings.RequestUserSettingsObject().Font_ = fontDialog.Font;
                TriggerRebuildRequestEvent();
            }
        }
        /// <summary>
        /// Replaces the selected word with a new ManiWordleWord carrying the same count, text,
        /// position, rotation, color and word size, rendered in the chosen font.
        /// </summary>
        private void changeWordFontToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (!wordContextOpening)
            {
                FontDialog fontDialog = new FontDialog();
                fontDialog.AllowVectorFonts = true;
                fontDialog.AllowVerticalFonts = true;
                fontDialog.MinSize = 20;
                fontDialog.MaxSize = 20;
                fontDialog.ShowApply = false;
                fontDialog.ShowEffects = true;
                fontDialog.ScriptsOnly = true;

                fontDialog.ShowColor = false;
                fontDialog.AllowScriptChange = true;
                fontDialog.Font = selectedWord.FontRO;

                if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SaveCurrentState("Change font of the word, \""+selectedWord.TextRO+"\" to \"" + fontDialog.Font.Name+"\"");
                    ManiWordleWord newWord = new ManiWordleWord(selectedWord.CountRO, selectedWord.TextRO);
                    newWord.SetPosition(selectedWord.PositionRO);
                    newWord.SetRotation(selectedWord.Rotation);
                    // Moves the word's displayed position and rotation straight to the targets set
                    // just before, rather than leaving them at their starting values.
                    newWord.SetDisplayPositionAndRotationImmediately();
                    newWord.SetColor(ref selectedWord.ColorRO);
                    newWord.InitializeFontSize(fontDialog.Font, selectedWord.WordSizeRO);
                    newWord.InitializeTexture();
                    // The swap in Words, the selection change and the disposal of the old word all
                    // happen together under WordUpdateLock.
                    lock(ManiWordleScreen.WordUpdateLock)
                    {
                        ManiWordleScreen_.Words.Remove(selectedWord);
                        ManiWordleScreen_.Words.Add(newWord);
                        ManiWordleScreen_.CurrentlySelectedWord = newWord;
                        selectedWord.Dispose();
                    }
                }

                // Runs whether the dialog was confirmed or cancelled, and closes the word menu
                // afterwards.
                ManiWordleScreen_.HandleReleaseDragging();
                wordContextMenuStrip.Close();
            }
        }

        /// <summary>
        /// The menu items and the buttons both call the same Undo and Redo.
        /// </summary>
        private void undoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Undo();
        }
        private void redoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            Redo();
        }

        /// <summary>
        /// The buttons mirror the menu items, so enabling or disabling undo and redo only ever
        /// needs to touch the menu items.
        /// </summary>
        private void undoToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
        {
            undoButton.Enabled = undoToolStripMenuItem.Enabled;
        }

        private void redoToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
        {
            redoButton.Enabled = redoToolStripMenuItem.Enabled;     
        }

        /// <summary>
        /// Only stores a copy of the chosen path and raises ShouldTakeScreenShot. The screen
        /// performs the capture itself.
        /// </summary>
        private void saveScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = "png image|*.png|All Files (*.*)|*.*";
            saveDialog.FilterIndex = 1;
            saveDialog.AutoUpgradeEnabled = true;
            saveDialog.CheckPathExists = true;
            saveDialog.OverwritePrompt = true;
            saveDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ManiWordleScreen_.ScreenShotFileName = string.Copy(saveDialog.FileName);
                ManiWordleScreen_.ShouldTakeScreenShot = true;
            }
        }
        #endregion

        #region event after all setup control
        /// <summary>
        /// Copies form to settings before copying settings back to form. Any setting changed in
        /// UserSettings without updating the check marks first gets overwritten here, which is why
        /// randomize applies settings to the form before rebuilding.
        /// </summary>
        void MakeNewManiWordle(object sender, EventArgs e)
        {
            ApplyFormSettingsToUserSettings();
            ApplyUserSettingsToForm();

            ManiWordleScreen_.RebuildScreen();
        }

        /// <summary>
        /// Only unpinned words are repacked, and the words themselves are kept.
        /// </summary>
        void RelayoutManiWordle(object sender, EventArgs e)
        {
            if (ManiWordleScreen_ != null)
            {
                ApplyFormSettingsToUserSettings();
                ManiWordleScreen_.RepackUnpinnedWords();
            }
        }
        
        private void ApplyFormSettingsToUserSettingsAndRebuild()
        {
            ApplyFormSettingsToUserSettings();
            TriggerRebuildRequestEvent();
        }
        
        /// <summary>
        /// Copies the four check-mark groups into UserSettings: letter case, orientation, variance
        /// and the two removal flags.
        /// </summary>
        private void ApplyFormSettingsToUserSettings()
        {
            var UserSettingsObject = UserSettings.RequestUserSettingsObject();
            SetLetterCaseSettingToUserPreference();
            SetOrientationSettingToUserPreference();
            UserSettingsObject.RemoveCommonWords = removeCommonWordsToolStripMenuItem.Checked;
            UserSettingsObject.RemoveNumbers = removeNumbersToolStripMenuItem.Checked;

            SetVarianceLevelSettingToUserPreference();  
        }

        /// <summary>
        /// The reverse copy. Each ApplyXToForm call requires the enum value to be a key of its map;
        /// any other value makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public void ApplyUserSettingsToForm()
        {
            var UserSettingsObject = UserSettings.RequestUserSettingsObject();
            ApplyLetterCaseToForm(UserSettingsObject.LetterCase_);
            ApplyOrientationToForm(UserSettingsObject.Orientation_);
            removeCommonWordsToolStripMenuItem.Checked = UserSettingsObject.RemoveCommonWords;
            removeNumbersToolStripMenuItem.Checked = UserSettingsObject.RemoveNumbers;

            ApplyVarianceLevelToForm(UserSettingsObject.VarianceLevel_);  
        }

        /// <summary>
        /// Finds the enum value by comparing item references, checks that item alone, then
        /// rebuilds. If the item is already checked, nothing happens.
        /// </summary>
        private void SetLetterCaseToFormAndRebuild(ToolStripMenuItem letterCaseToolStripMenuItem)
        {
            if (!letterCaseToolStripMenuItem.Checked)
            {
                foreach (LetterCase letterCase in letterCaseItems.Keys)
                {
                    if (letterCaseItems[letterCase] == letterCaseToolStripMenuItem)
                    {
                        ApplyLetterCaseToForm(letterCase);
                        break;
                    }
                }
                ApplyFormSettingsToUserSettingsAndRebuild();
            }
        }

        /// <summary>
        /// Orientation changes need only a repack, not a rebuild. The relayout runs even when the
        /// item was already checked.
        /// </summary>
        private void SetOrientationToForm(ToolStripMenuItem orientationToolStripMenuItem)
        {
            if (!orientationToolStripMenuItem.Checked)
            {
                foreach (Orientation orientation in OrientationItems.Keys)
                {
                    if (OrientationItems[orientation] == orientationToolStripMenuItem)
                    {
                        ApplyOrientationToForm(orientation);
                        break;
                    }
                }
                ApplyFormSettingsToUserSettings();
            }
            TriggerRelayoutRequestEvent();
        }

        /// <summary>
        /// Variance affects only colors, so a recolor replaces the rebuild. It runs even when the
        /// level was unchanged.
        /// </summary>
        private void SetVarianceLevelToFormAndRebuild(ToolStripMenuItem varianceLevelToolStripMenuItem)
        {
            if (!varianceLevelToolStripMenuItem.Checked)
            {
                foreach (VarianceLevel varianceLevel in varianceLevelItems.Keys)
                {
                    if (varianceLevelItems[varianceLevel] == varianceLevelToolStripMenuItem)
                    {
                        ApplyVarianceLevelToForm(varianceLevel);
                        break;
                    }
                }
                ApplyFormSettingsToUserSettings();
            }
            ManiWordleScreen_.AssignColorsForAll();
        }

        /// <summary>
        /// Unchecks every item in the group, then checks the one for the given value, so exactly
        /// one stays checked.
        /// </summary>
        private void ApplyLetterCaseToForm(LetterCase letterCase)
        {
            foreach (ToolStripMenuItem toolStripMenuItem in letterCaseItems.Values)
            {
                toolStripMenuItem.Checked = false;
            }
            letterCaseItems[letterCase].Checked = true;
        }
        private void ApplyOrientationToForm(Orientation orientation)
        {
            foreach (ToolStripMenuItem toolStripMenuItem in OrientationItems.Values)
            {
                toolStripMenuItem.Checked = false;
            }
            OrientationItems[orientation].Checked = true;
        }
        private void ApplyVarianceLevelToForm(VarianceLevel varianceLevel)
        {
            foreach (ToolStripMenuItem toolStripMenuItem in varianceLevelItems.Values)
            {
                toolStripMenuItem.Checked = false;
            }
            varianceLevelItems[varianceLevel].Checked = true;
        }

        /// <summary>
        /// The first checked item in dictionary order wins. With none checked, LetterCase_ keeps
        /// its old value. The orientation and variance versions below follow the same rule.
        /// </summary>
        private void SetLetterCaseSettingToUserPreference()
        {
            foreach (LetterCase letterCase in letterCaseItems.Keys)
            {
                if (letterCaseItems[letterCase].Checked)
                {
                    UserSettings.RequestUserSettingsObject().LetterCase_ = letterCase;
                    break;
                }
            }
        }
        private void SetOrientationSettingToUserPreference()
        {
            foreach (Orientation orientation in OrientationItems.Keys)
            {
                if (OrientationItems[orientation].Checked)
                {
                    UserSettings.RequestUserSettingsObject().Orientation_ = orientation;
                    break;
                }
            }
        }
        private void SetVarianceLevelSettingToUserPreference()
        {
            foreach (VarianceLevel varianceLevel in varianceLevelItems.Keys)
            {
                if (varianceLevelItems[varianceLevel].Checked)
                {
                    UserSettings.RequestUserSettingsObject().VarianceLevel_ = varianceLevel;
                    break;
                }
            }
        }

        /// <summary>
        /// The null test skips raising when nothing is subscribed; the constructor always
        /// subscribes one handler.
        /// </summary>
        private void TriggerRebuildRequestEvent()
        {
            if (RebuildRequested != null)
            {
                RebuildRequested(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Clears the list before raising, so the rebuild already sees no custom removed words.
        /// </summary>
        private void TriggerRebuildRequestEventResetingCustomRemovedWords()
        {
            UserSettings.RequestUserSettingsObject().CustomWordsRemoved.Clear();
            TriggerRebuildRequestEvent();
        }
        private void TriggerRelayoutRequestEvent()
        {
            if (RelayoutRequested != null)
            {
                RelayoutRequested(this, EventArgs.Empty);
            }
        }
        #endregion

        #region other stuffs

        /// <summary>
        /// Control.MousePosition is in screen coordinates, which is what
        /// ContextMenuStrip.Show(Point) takes.
        /// </summary>
        public void ShowBackgroundContext()
        {
            backgroundContextMenuStrip.Show(MousePosition);
        }

        /// <summary>
        /// Stores the word before the menu opens, so every item handler sees the right-clicked
        /// word.
        /// </summary>
        public void ShowWordContext(ManiWordleWord word)
        {
            selectedWord = word;
            wordContextOpening = true;
            wordContextOpening = false;
            wordContextMenuStrip.Show(MousePosition);
        }
        #endregion

        #region undo and redo
        /// <summary>
        /// Serializes settings and words into one byte array whose field order
        /// ReadStateFromStreamAndApply follows exactly. Any field added or reordered here must
        /// change there too. Strings carry BinaryWriter's length prefix. Palette and word colors
        /// keep only R, G and B. Each word's texture keeps only the alpha byte per pixel, so a
        /// 100x30 word costs 3000 bytes.
        /// </summary>
        private byte[] WriteStateAndReturnInByteArray(string headerString)
        {
            UserSettings user = UserSettings.RequestUserSettingsObject();

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);

            bw.Write(headerString);
            bw.Write(user.Text);

            bw.Write((Int32)user.VarianceLevel_);
            bw.Write((Int32)user.Orientation_);
            bw.Write((Int32)user.LetterCase_);

            bw.Write(user.SelectedLanguage);
            // The reader takes MaximumWords and RemoveWordsShorterThan as Int32 and the two word
            // sizes as Single, so the written types have to match.
            bw.Write(user.MaximumWords);
            bw.Write(user.RemoveWordsShorterThan);
            bw.Write(user.RemoveNumbers);
            bw.Write(user.RemoveCommonWords);

            bw.Write(user.MaxWordSize);
            bw.Write(user.MinWordSize);

            bw.Write(user.CustomWordsRemoved.Count);
            for (int i = 0; i < user.CustomWordsRemoved.Count; i++)
            {
                bw.Write(user.CustomWordsRemoved[i]);
            }

            // The global font is stored as family name and style only; its size is not written.
            bw.Write(user.Font_.FontFamily.Name);
            bw.Write((Int32)user.Font_.Style);

            bw.Write(user.SelectedPalette.Name);
            bw.Write(user.SelectedPalette.BackGroundColor.R);
            bw.Write(user.SelectedPalette.BackGroundColor.G);
            bw.Write(user.SelectedPalette.BackGroundColor.B);

            bw.Write(user.SelectedPalette.ColorPool.Count);

            for (int i = 0; i < user.SelectedPalette.ColorPool.Count; i++)
            {
                bw.Write(user.SelectedPalette.ColorPool[i].R);
                bw.Write(user.SelectedPalette.ColorPool[i].G);
                bw.Write(user.SelectedPalette.ColorPool[i].B);
            }

            bw.Write(user.CustomPalette.Name);
            bw.Write(user.CustomPalette.BackGroundColor.R);
            bw.Write(user.CustomPalette.BackGroundColor.G);
            bw.Write(user.CustomPalette.BackGroundColor.B);

            bw.Write(user.CustomPalette.ColorPool.Count);

            for (int i = 0; i < user.CustomPalette.ColorPool.Count; i++)
            {
                bw.Write(user.CustomPalette.ColorPool[i].R);
                bw.Write(user.CustomPalette.ColorPool[i].G);
                bw.Write(user.CustomPalette.ColorPool[i].B);
            }

            bw.Write(ManiWordleScreen_.Words.Count);
            foreach (var word in ManiWordleScreen_.Words)
			{
                bw.Write(word.ColorRO.R);
                bw.Write(word.ColorRO.G);
                bw.Write(word.ColorRO.B);

                bw.Write(word.CountRO);

                bw.Write(word.FontRO.FontFamily.Name);
                bw.Write((Int32)word.FontRO.Style);

                // The word size is written where the reader expects the word's font size, so a
                // reloaded word gets a font of that size.
                bw.Write(word.WordSizeRO);

                bw.Write(word.InkedPixelsRO);

                bw.Write(word.MaskRO.Count);

                for (int i = 0; i < word.MaskRO.Count; i++)
                {
                    bw.Write(word.MaskRO[i]);
                }

                bw.Write(word.Pinned);

                bw.Write(word.PositionRO.X);
                bw.Write(word.PositionRO.Y);

                bw.Write(word.Rotation);

                bw.Write(word.StayAtPosition);

                bw.Write(word.TextRO);

                bw.Write(word.TextureRO.Width);
                bw.Write(word.TextureRO.Height);

                // GetData needs an array of exactly Width × Height elements, e.g. 100 × 30 = 3000
                // colors.
                Microsoft.Xna.Framework.Color[] pixels = new Microsoft.Xna.Framework.Color[word.TextureRO.Width *  word.TextureRO.Height];
                word.TextureRO.GetData<Microsoft.Xna.Framework.Color>(pixels);
                
                foreach (var color in pixels)
                {
                    bw.Write(color.A);
                }
			}

            bw.Flush();
            ms.Flush();
            // Copies the whole stream into an array of its exact length, read from position 0.
            byte[] stateBytes=new byte[ms.Length];
            ms.Position = 0;
            ms.Read(stateBytes, 0, (int)ms.Length);
            ms.Flush();
            ms.Close();
            bw.Close();
            GC.Collect();
            return stateBytes;
            
        }
        /// <summary>
        /// Reads a snapshot back and replaces the settings, the form's check marks and the screen's
        /// words with it. A header mismatch shows "Invalid" and returns without changing anything.
        /// Words present both before and after keep their previous on-screen position, rotation and
        /// color as display values, so they move from where they were.
        /// </summary>
        private void ReadStateFromStreamAndApply(BinaryReader br, string expectedHeader)
        {
            string header = br.ReadString();
            if (header!=expectedHeader)
            {
                MessageBox.Show("Invalid");
                return;
            }
            string text = br.ReadString();
            VarianceLevel varianceLevel = (VarianceLevel)br.ReadInt32();
            Orientation orientation = (Orientation)br.ReadInt32();
            LetterCase letterCase = (LetterCase)br.ReadInt32();
            string selectedLanguage = br.ReadString();
            int maximumWords = br.ReadInt32();
            int removeWordsShorterThan = br.ReadInt32();
            bool removeNumbers = br.ReadBoolean();
            bool removeCommonWords = br.ReadBoolean();
            float maxWordSize = br.ReadSingle();
            float minWordSize = br.ReadSingle();

            int removedWordsCount = br.ReadInt32();
            List<string> removedWords = new List<string>(removedWordsCount);
            for (int i = 0; i < removedWordsCount; i++)
            {
                removedWords.Add(br.ReadString());
            }

            string fontName = br.ReadString();
            FontStyle fontStyle = (FontStyle)br.ReadInt32();
            string selectedPaletteName = br.ReadString();

            // C# evaluates arguments left to right, so the three ReadByte calls take R, then G,
            // then B, matching the write order.
            Microsoft.Xna.Framework.Color selBGC = new Microsoft.Xna.Framework.Color(br.ReadByte(), br.ReadByte(), br.ReadByte());
            int selColCount = br.ReadInt32();
            List<Microsoft.Xna.Framework.Color> selectedPaletteColors = new List<Microsoft.Xna.Framework.Color>(selColCount);

            for (int i = 0; i < selColCount; i++)
            {
                selectedPaletteColors.Add(new Microsoft.Xna.Framework.Color(br.ReadByte(), br.ReadByte(), br.ReadByte()));
            }

            string customPaletteName = br.ReadString();

            Microsoft.Xna.Framework.Color cusBGC = new Microsoft.Xna.Framework.Color(br.ReadByte(), br.ReadByte(), br.ReadByte());
            int cusColCount = br.ReadInt32();
            List<Microsoft.Xna.Framework.Color> customPaletteColors = new List<Microsoft.Xna.Framework.Color>(cusColCount);

            for (int i = 0; i < cusColCount; i++)
            {
                customPaletteColors.Add(new Microsoft.Xna.Framework.Color(br.ReadByte(), br.ReadByte(), br.ReadByte()));
            }



            int wordsCount = br.ReadInt32();
            List<ManiWordleWord> words = new List<ManiWordleWord>(wordsCount);
            for (int i = 0; i < wordsCount; i++)
            {
                Microsoft.Xna.Framework.Color cWordColor = new Microsoft.Xna.Framework.Color(br.ReadByte(), br.ReadByte(), br.ReadByte());
                int cWordCount = br.ReadInt32();
                string cWordFontFamilyName = br.ReadString();
                FontStyle cWordFontStyle = (FontStyle)br.ReadInt32();
                // This single value serves both as font size and as word size in
                // InitializeFontSize below.
                float cWordFontSize = br.ReadSingle();
                int cWordInkedPixels = br.ReadInt32();

                int maskCount = br.ReadInt32();

                List<bool> cWordMask = new List<bool>(maskCount);

                for (int iM = 0; iM < maskCount; iM++)
                {
                    cWordMask.Add(br.ReadBoolean());
                }
                cWordMask.TrimExcess();

                bool cWordPinned = br.ReadBoolean();
                // Arguments are read left to right, so X is read before Y.
                Vector2 cWordPosition = new Vector2(br.ReadSingle(), br.ReadSingle());
                float cWordRotation =  br.ReadSingle();
                bool cWordStayAtPosition = br.ReadBoolean();
                string cWordText = br.ReadString();
                int cWordTextWidth = br.ReadInt32();
                int cWordTextHeight = br.ReadInt32();
                Microsoft.Xna.Framework.Color[] cWordTextPixels = new Microsoft.Xna.Framework.Color[cWordTextWidth*cWordTextHeight];
                for (int iP = 0; iP < cWordTextPixels.Length; iP++)
                {
                    // Each texture pixel is rebuilt as white with its stored alpha, since only
                    // alpha was written.
                    cWordTextPixels[iP] = new Microsoft.Xna.Framework.Color(255,255,255,br.ReadByte());
                }
                // Creates a new texture on SM's device for each loaded word.
                Microsoft.Xna.Framework.Graphics.Texture2D texture = new Microsoft.Xna.Framework.Graphics.Texture2D(SM.GraphicsDevice, cWordTextWidth,cWordTextHeight);
                texture.SetData<Microsoft.Xna.Framework.Color>(cWordTextPixels);


                ManiWordleWord word = new ManiWordleWord(cWordCount, cWordText);
                FontFamily fontFamily = new FontFamily(cWordFontFamilyName);
                word.InitializeFontSize(new System.Drawing.Font(fontFamily,cWordFontSize,cWordFontStyle), cWordFontSize);
                word.SetColor(ref cWordColor);
                // Width and height come from the stored texture and are set before
                // SetConvenienceValues runs.
                word.WidthRO = cWordTextWidth;
                word.HeightRO = cWordTextHeight;
                word.SetConvenienceValues();
                word.SetPosition(cWordPosition);
                word.SetRotation(cWordRotation);
                word.InkedPixelsRO = cWordInkedPixels;
                word.MaskRO = cWordMask;
                word.Pinned = cWordPinned;
                word.StayAtPosition = cWordStayAtPosition;
                word.TextureRO = texture;


                words.Add(word);
            }
            words.TrimExcess();

            // Settings are assigned only after every read has succeeded.
            UserSettings us = UserSettings.RequestUserSettingsObject();
            us.CustomPalette = new PaletteDefinition(customPaletteName, cusBGC, customPaletteColors);
            us.CustomWordsRemoved = removedWords;
            // The global font is rebuilt at a fixed 20 points, matching what the font dialog
            // allows.
            us.Font_ = new System.Drawing.Font(new FontFamily(fontName), 20f, fontStyle);
            us.LetterCase_ = letterCase;
            us.MaximumWords = maximumWords;
            us.MaxWordSize = maxWordSize;
            us.MinWordSize = minWordSize;
            us.Orientation_ = orientation;
            us.RemoveCommonWords = removeCommonWords;
            us.RemoveNumbers = removeNumbers;
            us.RemoveWordsShorterThan = removeWordsShorterThan;
            us.SelectedLanguage = selectedLanguage;
            us.SelectedPalette = new PaletteDefinition(selectedPaletteName, selBGC, selectedPaletteColors);
            us.Text = text;
            us.VarianceLevel_ = varianceLevel;

            // Runs after the settings are assigned, so the check marks reflect the loaded state.
            ApplyUserSettingsToForm();
            ManiWordleScreen_.SetBackGroundColor( selBGC);
            ManiWordleScreen_.CurrentlySelectedWord = null;

            // Maps each current word's text to seven floats: screen X, screen Y, rotation, then R,
            // G, B and A of its color.
            Dictionary<string, float[]> prevWordData = new Dictionary<string, float[]>();

            foreach (var w in ManiWordleScreen_.Words)
            {
                float[] pr = new float[7];
                pr[0] = w.ScreenPosition.X;
                pr[1] = w.ScreenPosition.Y;
                pr[2] = w.Rotation;
                pr[3] = w.ColorRSingle;
                pr[4] = w.ColorGSingle;
                pr[5] = w.ColorBSingle;
                pr[6] = w.ColorASingle;
                prevWordData.Add(w.TextRO, pr);
                // Each old word is disposed once its display values have been copied out.
                w.Dispose();
            }

            ManiWordleScreen_.Words.Clear();
            // Both temp lists are emptied here and receive one entry per new word below, so they
            // stay parallel to Words by index.
            ManiWordleScreen_.WordsPositionAndRotationTemp.Clear();
            ManiWordleScreen_.WordsPositionAndRotationTemp2.Clear();

            foreach (var word in words)
            {
                if (prevWordData.ContainsKey(word.TextRO))
                {
                    float[] dp = prevWordData[word.TextRO];
                    word.DisplayPosition.X = dp[0];
                    word.DisplayPosition.Y = dp[1];
                    word.DisplayRotationRO = dp[2];
                    word.DisplayColorR = dp[3];
                    word.DisplayColorG = dp[4];
                    word.DisplayColorB = dp[5];
                    word.DisplayColorA = dp[6];
                }
                else
                {
                    // A word with no previous counterpart starts 5000 units from the screen center
                    // at a random angle. Angle 0 puts it at (center.X + 5000, center.Y).
                    float angle = (float)SM.Random_.NextDouble() * MathHelper.TwoPi;
                    float radius = 5000.0f;
                    Microsoft.Xna.Framework.Vector2 offScreenPos = new Microsoft.Xna.Framework.Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
                    word.DisplayPosition.X = offScreenPos.X + SM.ScreenCenter.X ;
                    word.DisplayPosition.Y = offScreenPos.Y + SM.ScreenCenter.Y ;

                }

                ManiWordleScreen_.Words.Add(word);
                ManiWordleScreen_.WordsPositionAndRotationTemp.Add(new ManiWordleScreen.WordPositionAndRotationTemp());
                ManiWordleScreen_.WordsPositionAndRotationTemp2.Add(new ManiWordleScreen.WordPositionAndRotationTemp());
            }

            prevWordData.Clear();
            GC.Collect();
        }

        /// <summary>
        /// Takes the same three locks as Redo. SaveCurrentState takes them again from inside; C#
        /// monitors are reentrant for the same thread, so this nesting does not block. Example:
        /// after actions A and B, states [S0,S1] with currentState 2. The first undo stores the
        /// live state L2, giving [S0,S1,L2] and currentState 3, then drops to 1 and loads S1.
        /// </summary>
        public void Undo()
        {
            lock (ManiWordleScreen.WorkingWordsLock)
            {
                lock (ManiWordleScreen.NewWorkingWordsLock)
                {
                    lock (ManiWordleScreen.WordUpdateLock)
                    {
                        if (currentState == 0)
                        {
                            undoToolStripMenuItem.Text = "Undo";
                            undoToolStripMenuItem.Enabled = false;
                        }
                        else if (currentState == wordleStates.Count)
                        {
                            // Saves the live state so Redo can come back to it. Its label is never
                            // shown for long, because the undo text is overwritten below and Redo
                            // removes this entry when it reaches it.
                            SaveCurrentState("EvveRel.0");

                            // After the push, Count - 1 holds the live state and Count - 2 the
                            // snapshot taken before the last action, which is the one loaded.
                            currentState -= 2;
                            redoToolStripMenuItem.Text = "Redo : " + wordleStatesActions[currentState];
                            redoToolStripMenuItem.Enabled = true;
                            var ms1 = new MemoryStream(wordleStates[currentState]);
                            GZipStream gzip = new GZipStream(ms1, CompressionMode.Decompress);
                            var br = new BinaryReader(gzip);
                            ReadStateFromStreamAndApply(br, "EvveRel.0");
                            br.Close();
                            gzip.Close();
                            ms1.Close();
                            if (currentState == 0)
                            {
                                undoToolStripMenuItem.Text = "Undo";
                                undoToolStripMenuItem.Enabled = false;
                            }
                            else
                            {
                                undoToolStripMenuItem.Text = "Undo : " + wordleStatesActions[currentState-1];
                                undoToolStripMenuItem.Enabled = true;
                            }
                        }
                        else
                        {
                            // Already inside the history: step down one snapshot. The redo label
                            // names the action that led away from it.
                            currentState--;
                            redoToolStripMenuItem.Text = "Redo : " + wordleStatesActions[currentState];
                            redoToolStripMenuItem.Enabled = true;
                            var ms1 = new MemoryStream(wordleStates[currentState]);
                            GZipStream gzip = new GZipStream(ms1, CompressionMode.Decompress);
                            var br = new BinaryReader(gzip);
                            ReadStateFromStreamAndApply(br, "EvveRel.0");
                            br.Close();
                            gzip.Close();
                            ms1.Close();
                            if (currentState == 0)
                            {
                                undoToolStripMenuItem.Text = "Undo";
                                undoToolStripMenuItem.Enabled = false;
                            }
                            else
                            {
                                undoToolStripMenuItem.Text = "Undo : " + wordleStatesActions[currentState-1];
                                undoToolStripMenuItem.Enabled = true;
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Continuing the Undo example with [S0,S1,L2] and currentState 1: Redo loads L2 at index 2
        /// and, since that is the last entry, removes it. This leaves [S0,S1] with currentState 2
        /// and redo disabled. At currentState equal to Count there is nothing to redo and nothing
        /// happens.
        /// </summary>
        public void Redo()
        {
            lock (ManiWordleScreen.WorkingWordsLock)
            {
                lock (ManiWordleScreen.NewWorkingWordsLock)
                {
                    lock (ManiWordleScreen.WordUpdateLock)
                    {
                        if (currentState != wordleStates.Count)
                        {
                            undoToolStripMenuItem.Text = "Undo : " + wordleStatesActions[currentState];
                            undoToolStripMenuItem.Enabled = true;

                            currentState++;
                            var ms1 = new MemoryStream(wordleStates[currentState]);
                            GZipStream gzip = new GZipStream(ms1, CompressionMode.Decompress);
                            var br = new BinaryReader(gzip);
                            ReadStateFromStreamAndApply(br, "EvveRel.0");
                            br.Close();
                            gzip.Close();
                            ms1.Close();
                            if (currentState == wordleStates.Count - 1)
                            {
                                wordleStates.RemoveAt(currentState);
                                wordleStatesActions.RemoveAt(currentState);
                                redoToolStripMenuItem.Text = "Redo";
                                redoToolStripMenuItem.Enabled = false;
                            }
                            else
                            {
                                redoToolStripMenuItem.Text = "Redo : " + wordleStatesActions[currentState];
                                redoToolStripMenuItem.Enabled = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Records the state as it is now, before the named action runs. It does nothing until
        /// ManiWordleScreen_ exists.
        /// </summary>
        public void SaveCurrentState(string nextActionName)
        {
            if (ManiWordleScreen_ == null)
            {
                return;
            }
            lock (ManiWordleScreen.WordUpdateLock)
            {
                lock (ManiWordleScreen.WorkingWordsLock)
                {
                    lock (ManiWordleScreen.NewWorkingWordsLock)
                    {
                        // A new action after undoing discards every snapshot from currentState
                        // upward, so the redo branch is lost. Example: [S0,S1,L2] at currentState
                        // 1 becomes [S0], then gains the new snapshot.
                        if (currentState < wordleStates.Count)
                        {
                            wordleStates.RemoveRange(currentState, wordleStates.Count - currentState);
                            wordleStatesActions.RemoveRange(currentState, wordleStatesActions.Count - currentState);
                        }

                        var lState = WriteStateAndReturnInByteArray("EvveRel.0");
                        
                        var ms2 = new MemoryStream();
                        GZipStream gzip = new GZipStream(ms2, CompressionMode.Compress);
                        gzip.Write(lState, 0, lState.Length);
                        gzip.Close();
                        var data = ms2.ToArray();

                        wordleStates.Add(data);
                        wordleStatesActions.Add(nextActionName);
                        // Sets currentState back to Count, meaning the live state is again
                        // unsaved, which is the condition Undo's second branch checks.
                        currentState = wordleStates.Count;

                        undoToolStripMenuItem.Text = "Undo : " + nextActionName;
                        undoToolStripMenuItem.Enabled = true;
                        redoToolStripMenuItem.Text = "Redo";
                        redoToolStripMenuItem.Enabled = false;

                        ms2.Close();
                    }
                }
            }
            
        }
        #endregion

    }
}
