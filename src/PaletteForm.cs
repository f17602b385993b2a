/*
 * A dialog for choosing the palette stored in UserSettings and for editing a custom palette by
 * colour count and by clicking colour swatches. Picking a list entry loads that palette, paints
 * its background and word colours as panels, and sets the colour-count spinner to match. Any edit
 * is written into the form's working custom palette, seeded from the shown palette when needed,
 * and the list is switched to index 0, the custom entry, so the swatches are redrawn from it.
 * Apply stores the choice in the settings, records a state on MainMenuForm.MMF and recolours
 * through its screen.
 */
using Microsoft.Xna.Framework;
using System;
namespace EvveRel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class PaletteForm : Form
    {
        #region Designer Generated Code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.ComboBox paletteList;
        private System.Windows.Forms.NumericUpDown numberOfColors;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private ColorDialog colorDialog1;
        private TableLayoutPanel wordColorsTable;
        private Panel wordColorsPanel;
        /// <summary>
        /// Working custom palette that every edit in this form changes; LoadPalette returns it for
        /// the custom entry in place of the settings' own palette.
        /// </summary>
        private PaletteDefinition customPaletteDefinition;
        /// <summary>
        /// List index at the last Apply, or at opening; Apply compares against it to choose between
        /// the "Re-color" label and a "Palette Changed" label.
        /// </summary>
        private int lastAppliedPaletteIndex;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.ApplyButton = new System.Windows.Forms.Button();
            this.paletteList = new System.Windows.Forms.ComboBox();
            this.numberOfColors = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.wordColorsTable = new System.Windows.Forms.TableLayoutPanel();
            this.wordColorsPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfColors)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.wordColorsPanel.SuspendLayout();
            this.SuspendLayout();
            this.ApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ApplyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ApplyButton.Location = new System.Drawing.Point(747, 12);
            this.ApplyButton.Name = "ApplyButton";
            this.ApplyButton.Size = new System.Drawing.Size(53, 96);
            this.ApplyButton.TabIndex = 2;
            this.ApplyButton.Text = "Apply";
            this.ApplyButton.UseVisualStyleBackColor = true;
            this.ApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            this.paletteList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.paletteList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paletteList.FormattingEnabled = true;
            this.paletteList.Location = new System.Drawing.Point(6, 19);
            this.paletteList.Name = "paletteList";
            this.paletteList.Size = new System.Drawing.Size(216, 21);
            this.paletteList.TabIndex = 0;
            this.numberOfColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.numberOfColors.Location = new System.Drawing.Point(6, 18);
            this.numberOfColors.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numberOfColors.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numberOfColors.Name = "numberOfColors";
            this.numberOfColors.Size = new System.Drawing.Size(216, 20);
            this.numberOfColors.TabIndex = 3;
            this.numberOfColors.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numberOfColors.ValueChanged += new System.EventHandler(this.numberOfColors_ValueChanged);
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox1.Controls.Add(this.numberOfColors);
            this.groupBox1.Location = new System.Drawing.Point(12, 63);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(228, 44);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Number of colors";
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupBox2.Controls.Add(this.paletteList);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(228, 45);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Choose Palette";
            this.wordColorsTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.wordColorsTable.ColumnCount = 1;
            this.wordColorsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.wordColorsTable.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.wordColorsTable.Location = new System.Drawing.Point(22, 19);
            this.wordColorsTable.Margin = new System.Windows.Forms.Padding(0);
            this.wordColorsTable.Name = "wordColorsTable";
            this.wordColorsTable.RowCount = 1;
            this.wordColorsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.wordColorsTable.Size = new System.Drawing.Size(453, 53);
            this.wordColorsTable.TabIndex = 0;
            this.wordColorsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.wordColorsPanel.Controls.Add(this.wordColorsTable);
            this.wordColorsPanel.Location = new System.Drawing.Point(246, 12);
            this.wordColorsPanel.Name = "wordColorsPanel";
            this.wordColorsPanel.Size = new System.Drawing.Size(495, 94);
            this.wordColorsPanel.TabIndex = 6;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(815, 120);
            this.Controls.Add(this.wordColorsPanel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.ApplyButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaletteForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Palette";
            ((System.ComponentModel.ISupportInitialize)(this.numberOfColors)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.wordColorsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        
        public PaletteForm()
        {
            this.InitializeComponent();
            UserSettings _currentUserSettings = UserSettings.RequestUserSettingsObject();
            // A new PaletteDefinition is built from the stored custom palette's name, background
            // and colour pool, so reassigning this field never replaces the settings' object.
            customPaletteDefinition = new PaletteDefinition(_currentUserSettings.CustomPalette.Name, _currentUserSettings.CustomPalette.BackGroundColor, _currentUserSettings.CustomPalette.ColorPool);
            // Clicking the background area around the swatches also opens the colour dialog;
            // ColorClicked only requires that the sender is a Panel.
            wordColorsPanel.Click += new EventHandler(this.ColorClicked);
            InitializePaletteList();
        }

        void InitializePaletteList()
        {
            UserSettings settings = UserSettings.RequestUserSettingsObject();
            // The handler is attached before the selection is set below, so opening the form
            // already fills the swatches and the spinner.
            paletteList.SelectedIndexChanged += new EventHandler(this.handleSelectedPaletteChange);
            // Added first so the custom palette always sits at index 0, which the edit and Apply
            // handlers test for.
            paletteList.Items.Add(settings.CustomPalette.Name);
            foreach (string paletteItemName in settings.Palettes.Keys)
            {
                paletteList.Items.Add(paletteItemName);
            }
            bool matchFound = false;
            foreach (object item in paletteList.Items)
            {
                // Matching is by name; if a named palette shares the custom palette's name, the
                // custom entry wins because it comes first.
                if ((string)item == settings.SelectedPalette.Name)
                {
                    paletteList.SelectedItem = item;
                    matchFound = true;
                    break;
                }
            }
            if (!matchFound)
            {
                paletteList.SelectedIndex = 0;
            }
            // Counts the opening selection as applied, so pressing Apply without changing it logs
            // "Re-color".
            lastAppliedPaletteIndex = paletteList.SelectedIndex;
        }

        public void handleSelectedPaletteChange(object sender, EventArgs e)
        {
            PaletteDefinition chosenPalette = LoadPalette();
            SetBackgroundColorTable(chosenPalette);
            SetWordColorsTable(chosenPalette);
            // Setting the spinner raises its ValueChanged, which returns at once because the value
            // already equals the count; the count must lie in the spinner's 1 to 15 range or
            // NumericUpDown throws ArgumentOutOfRangeException.
            numberOfColors.Value = chosenPalette.ColorPool.Count;
        }

        void SetBackgroundColorTable(PaletteDefinition pd)
        {
            // Alpha is forced to 255 so the panel is always opaque whatever the palette colour
            // holds.
            wordColorsPanel.BackColor = Color.FromArgb(255, pd.BackGroundColor.R, pd.BackGroundColor.G, pd.BackGroundColor.B);
        }

        void SetWordColorsTable(PaletteDefinition pd)
        {
            // Leaves 6 pixels between neighbouring swatches: a 453-pixel table with 4 colours
            // gives 453 - 18 = 435, then 435 / 4 = 108.75, truncated to 108 per panel.
            int totalWidth = wordColorsTable.Width - 6 * (pd.ColorPool.Count - 1);
            int perpanelwidth = (int)((float)totalWidth / pd.ColorPool.Count);
            // ToArray takes a snapshot, because disposing a panel detaches it from the table and
            // would otherwise change the collection mid-loop.
            foreach (Panel panelControl in wordColorsTable.Controls.OfType<Panel>().ToArray())
            {
                panelControl.Dispose();
            }
            wordColorsTable.Controls.Clear();
            wordColorsTable.GrowStyle = TableLayoutPanelGrowStyle.AddColumns;
            wordColorsTable.ColumnStyles.Clear();
            wordColorsTable.ColumnCount = pd.ColorPool.Count;
            for (int i = 0; i < pd.ColorPool.Count; i++)
            {
                // Every column gets the same percent weight, so the columns share the width
                // equally whatever the count.
                wordColorsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 10f));
                wordColorsTable.Controls.Add(new Panel());
                // The collection was cleared and panels are added in order, so Controls[i] is the
                // panel just added and matches ColorPool[i]; ApplyPanelToCustomColor relies on
                // that order.
                wordColorsTable.Controls[i].Height = 95;
                wordColorsTable.Controls[i].Width = perpanelwidth;
                wordColorsTable.Controls[i].BackColor = Color.FromArgb(255, pd.ColorPool[i].R, pd.ColorPool[i].G, pd.ColorPool[i].B);
                wordColorsTable.Controls[i].Click += new EventHandler(this.ColorClicked);
            }
        }

        PaletteDefinition LoadPalette()
        {
            UserSettings settings = UserSettings.RequestUserSettingsObject();
            PaletteDefinition chosenPalette;
            if ((string)paletteList.SelectedItem == settings.CustomPalette.Name)
            {
                chosenPalette = customPaletteDefinition;
            }
            else
            {
                chosenPalette = settings.Palettes[(string)paletteList.SelectedItem];
            }
            return chosenPalette;
        }

        private void numberOfColors_ValueChanged(object sender, EventArgs e)
        {
            // handler to let us know the user chose a smaller or larger number of colors
            PaletteDefinition chosenPalette = LoadPalette();
            if (numberOfColors.Value == chosenPalette.ColorPool.Count)
            {
                // the value already matches the palette, nothing to change
                return;
            }
            // did user pick a smaller number
            if (numberOfColors.Value < chosenPalette.ColorPool.Count)
            {
                // Index 0 is always the custom palette, because InitializePaletteList adds it
                // before the named palettes. The colours past the spinner's value are dropped, so
                // a count typed several steps away is kept.
                if (paletteList.SelectedIndex == 0)
                {
                    // With 5 colours and the spinner at 3, RemoveRange(3, 2) keeps indices 0 to 2.
                    customPaletteDefinition.ColorPool.RemoveRange((int)numberOfColors.Value, customPaletteDefinition.ColorPool.Count - (int)numberOfColors.Value);
                    customPaletteDefinition.ColorPool.TrimExcess();
                }
                else
                {
                    // A named palette is never changed: its background and colours are copied into
                    // the custom palette, which is then cut down instead.
                    customPaletteDefinition.BackGroundColor = chosenPalette.BackGroundColor;
                    customPaletteDefinition.ColorPool.Clear();
                    customPaletteDefinition.ColorPool.AddRange(chosenPalette.ColorPool);
                    customPaletteDefinition.ColorPool.RemoveRange((int)numberOfColors.Value, customPaletteDefinition.ColorPool.Count - (int)numberOfColors.Value);
                    customPaletteDefinition.ColorPool.TrimExcess();
                    // Moving to index 0 raises SelectedIndexChanged, which redraws from the custom
                    // palette, so no explicit redraw is needed here.
                    paletteList.SelectedIndex = 0;
                    return;
                }
                // The selection is already 0, so no change event fires and the redraw must be
                // called directly.
                handleSelectedPaletteChange(this, EventArgs.Empty);
                return;
                
            }
            else
            {
                // automatically generate a random color for each one added, for user's convenience
                List<Microsoft.Xna.Framework.Color> newColors = new List<Microsoft.Xna.Framework.Color>();
                // Adds one colour per missing slot: a 3-colour palette with the spinner at 6 gets
                // 3 random colours.
                while (chosenPalette.ColorPool.Count + newColors.Count < numberOfColors.Value)
                {
                    // The upper bound 256 is exclusive, so every value is 0 to 255 and fits a
                    // byte.
                    byte rRandy = (byte)(ScreenManager.SM.Random_.Next(0, 256));
                    byte gRandy = (byte)(ScreenManager.SM.Random_.Next(0, 256));
                    byte bRandy = (byte)(ScreenManager.SM.Random_.Next(0, 256));
                    newColors.Add(new Microsoft.Xna.Framework.Color(rRandy, gRandy, bRandy));
                }

                if (paletteList.SelectedIndex == 0)
                {
                    customPaletteDefinition.ColorPool.AddRange(newColors);
                    customPaletteDefinition.ColorPool.TrimExcess();
                    handleSelectedPaletteChange(this, EventArgs.Empty);
                    return;
                }
                else
                {
                    customPaletteDefinition.BackGroundColor = chosenPalette.BackGroundColor;
                    customPaletteDefinition.ColorPool.Clear();
                    customPaletteDefinition.ColorPool.AddRange(chosenPalette.ColorPool);
                    customPaletteDefinition.ColorPool.AddRange(newColors);
                    customPaletteDefinition.ColorPool.TrimExcess();
                    // As in the shrinking branch, the index change to 0 triggers the redraw.
                    paletteList.SelectedIndex = 0;
                }
            }
        }

        void ColorClicked(object sender, EventArgs e)
        {
            Panel panel = (Panel)sender;
            ColorDialog colorDialog = new ColorDialog();
            colorDialog.AllowFullOpen = true;
            colorDialog.AnyColor = true;
            // Slot 0 takes the background and each following slot a swatch in table order; with at
            // most 15 swatches the array has at most 16 entries.
            int[] customColors = new int[wordColorsTable.Controls.Count + 1];
            // ColorDialog expects custom colours with blue in the high byte and red in the low
            // byte: R=10, G=20, B=30 gives 30<<16 | 20<<8 | 10 = 1971210.
            customColors[0] = wordColorsPanel.BackColor.B << 16 | wordColorsPanel.BackColor.G << 8 | wordColorsPanel.BackColor.R;
            for (int i = 0; i < wordColorsTable.Controls.Count; i++)
            {
                customColors[i + 1] = wordColorsTable.Controls[i].BackColor.B << 16 | wordColorsTable.Controls[i].BackColor.G << 8 | wordColorsTable.Controls[i].BackColor.R;
            }
            colorDialog.CustomColors = customColors;
            colorDialog.Color = panel.BackColor;
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Choosing the colour already shown skips the rebuild and redraw.
                if (panel.BackColor != colorDialog.Color)
                {
                    panel.BackColor = colorDialog.Color;
                    ApplyPanelToCustomColor();
                }
            }
        }

        void ApplyPanelToCustomColor()
        {
            // Rebuilds the whole custom palette from what the panels show, background first, then
            // swatches in table order, so every colour on screen is kept, not only the clicked
            // one.
            Color c = wordColorsPanel.BackColor;
            customPaletteDefinition.BackGroundColor = new Microsoft.Xna.Framework.Color(c.R, c.G, c.B);
            customPaletteDefinition.ColorPool.Clear();
            for (int i = 0; i < wordColorsTable.Controls.Count; i++)
            {
                c = wordColorsTable.Controls[i].BackColor;
                customPaletteDefinition.ColorPool.Add(new Microsoft.Xna.Framework.Color(c.R, c.G, c.B));
            }
            customPaletteDefinition.ColorPool.TrimExcess();
            // As in numberOfColors_ValueChanged: at index 0 no change event would fire, so redraw
            // directly; otherwise switching to 0 redraws.
            if (paletteList.SelectedIndex == 0)
            {
                handleSelectedPaletteChange(this, EventArgs.Empty);
            }
            else
            {
                paletteList.SelectedIndex = 0;
            }
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            UserSettings _currentUserSettings = UserSettings.RequestUserSettingsObject();
            if (paletteList.SelectedIndex == 0)
            {
                // user selected the custom palette.
                if (lastAppliedPaletteIndex == paletteList.SelectedIndex)
                {
                    MainMenuForm.MMF.SaveCurrentState("Re-color");
                }
                else   // otherwise we changed select pallette to the custom one.
                {
                    MainMenuForm.MMF.SaveCurrentState("Palette Changed to Custom");
                }
                // A copy is stored, so later edits in this form reach the settings only on the
                // next Apply.
                _currentUserSettings.CustomPalette = new PaletteDefinition(customPaletteDefinition.Name, customPaletteDefinition.BackGroundColor, customPaletteDefinition.ColorPool);
                // Both settings fields now point to the same newly built object.
                _currentUserSettings.SelectedPalette = _currentUserSettings.CustomPalette;
            }
            else
            {
                // user selected a pre-loaded palette
                if (lastAppliedPaletteIndex == paletteList.SelectedIndex)
                {
                    MainMenuForm.MMF.SaveCurrentState("Re-color");
                }
                else   // otherwise we changed select pallette to a pre-loaded one.
                {
                    // The log label uses the palette's Name property, while the lookup uses the
                    // list text as the dictionary key.
                    MainMenuForm.MMF.SaveCurrentState("Palette Changed to " + _currentUserSettings.Palettes[(string)paletteList.SelectedItem].Name);
                }
                _currentUserSettings.SelectedPalette = _currentUserSettings.Palettes[(string)paletteList.SelectedItem];
            }
            // Remembered so the next Apply on the same entry is logged as "Re-color".
            lastAppliedPaletteIndex = paletteList.SelectedIndex;
            // Runs after the settings are updated, so the recolouring sees the newly selected
            // palette.
            MainMenuForm.MMF.ManiWordleScreen_.AssignColorsForAll();
        }
    }

}
