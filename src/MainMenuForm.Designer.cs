namespace EvveRel
{
    partial class MainMenuForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.XNARenderBox = new System.Windows.Forms.PictureBox();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.saveScreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeNumbersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeWordsThatAreShorterThanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.spellLeaveWordsAsSpelledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spellMakeAllWordsLowercaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.removeCommonWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CommonWordLanguageToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wordSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.maximumWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.orientationAnyWhichWayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orientationHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orientationMostlyHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orientationHalfAndHalfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orientationMostlyVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orientationVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.choosePaletteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.varianceExactPaletteColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.varianceALittleVarianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.varianceSomeVarianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.varianceLotsOfVarianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.varianceWildVarianceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reLayoutButton = new System.Windows.Forms.Button();
            this.unpinAllButton = new System.Windows.Forms.Button();
            this.reColorButton = new System.Windows.Forms.Button();
            this.randomizeButton = new System.Windows.Forms.Button();
            this.backgroundContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chengeBackgroundColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wordContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.unPinThisWordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.changeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeWordFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate90CounterClockwiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotate90ClockwiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotateCustomDegreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.removeThisWordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoButton = new System.Windows.Forms.Button();
            this.redoButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.XNARenderBox)).BeginInit();
            this.mainMenuStrip.SuspendLayout();
            this.backgroundContextMenuStrip.SuspendLayout();
            this.wordContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // XNARenderBox
            // 
            this.XNARenderBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.XNARenderBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.XNARenderBox.Location = new System.Drawing.Point(0, 24);
            this.XNARenderBox.Margin = new System.Windows.Forms.Padding(0);
            this.XNARenderBox.Name = "XNARenderBox";
            this.XNARenderBox.Size = new System.Drawing.Size(784, 506);
            this.XNARenderBox.TabIndex = 0;
            this.XNARenderBox.TabStop = false;
            this.XNARenderBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.XNARenderBox_MouseDown);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.fontToolStripMenuItem,
            this.layoutToolStripMenuItem,
            this.colorToolStripMenuItem});
            this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.mainMenuStrip.Name = "mainMenuStrip";
            this.mainMenuStrip.Size = new System.Drawing.Size(784, 24);
            this.mainMenuStrip.TabIndex = 1;
            this.mainMenuStrip.Text = "menuStrip1";
            this.mainMenuStrip.Click += new System.EventHandler(this.mainMenuStrip_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNewToolStripMenuItem,
            this.toolStripSeparator7,
            this.saveToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator11,
            this.saveScreenToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // createNewToolStripMenuItem
            // 
            this.createNewToolStripMenuItem.Name = "createNewToolStripMenuItem";
            this.createNewToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.createNewToolStripMenuItem.Text = "Create New";
            this.createNewToolStripMenuItem.Click += new System.EventHandler(this.createNewToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(142, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.saveToolStripMenuItem.Text = "Save...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(142, 6);
            // 
            // saveScreenToolStripMenuItem
            // 
            this.saveScreenToolStripMenuItem.Name = "saveScreenToolStripMenuItem";
            this.saveScreenToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.saveScreenToolStripMenuItem.Text = "Save Screen...";
            this.saveScreenToolStripMenuItem.Click += new System.EventHandler(this.saveScreenToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(142, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.undoToolStripMenuItem,
            this.redoToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // undoToolStripMenuItem
            // 
            this.undoToolStripMenuItem.Enabled = false;
            this.undoToolStripMenuItem.Name = "undoToolStripMenuItem";
            this.undoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.undoToolStripMenuItem.Text = "Undo";
            this.undoToolStripMenuItem.Click += new System.EventHandler(this.undoToolStripMenuItem_Click);
            this.undoToolStripMenuItem.EnabledChanged += new System.EventHandler(this.undoToolStripMenuItem_EnabledChanged);
            // 
            // redoToolStripMenuItem
            // 
            this.redoToolStripMenuItem.Enabled = false;
            this.redoToolStripMenuItem.Name = "redoToolStripMenuItem";
            this.redoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.redoToolStripMenuItem.Text = "Redo";
            this.redoToolStripMenuItem.Click += new System.EventHandler(this.redoToolStripMenuItem_Click);
            this.redoToolStripMenuItem.EnabledChanged += new System.EventHandler(this.redoToolStripMenuItem_EnabledChanged);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeNumbersToolStripMenuItem,
            this.toolStripSeparator2,
            this.removeWordsThatAreShorterThanToolStripMenuItem,
            this.toolStripSeparator3,
            this.spellLeaveWordsAsSpelledToolStripMenuItem,
            this.spellMakeAllWordsLowercaseToolStripMenuItem,
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem,
            this.toolStripSeparator4,
            this.removeCommonWordsToolStripMenuItem,
            this.CommonWordLanguageToolStripComboBox});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(76, 20);
            this.languageToolStripMenuItem.Text = "Languages";
            // 
            // removeNumbersToolStripMenuItem
            // 
            this.removeNumbersToolStripMenuItem.Checked = true;
            this.removeNumbersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.removeNumbersToolStripMenuItem.Name = "removeNumbersToolStripMenuItem";
            this.removeNumbersToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.removeNumbersToolStripMenuItem.Text = "Remove numbers";
            this.removeNumbersToolStripMenuItem.Click += new System.EventHandler(this.removeNumbersToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(315, 6);
            // 
            // removeWordsThatAreShorterThanToolStripMenuItem
            // 
            this.removeWordsThatAreShorterThanToolStripMenuItem.Name = "removeWordsThatAreShorterThanToolStripMenuItem";
            this.removeWordsThatAreShorterThanToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.removeWordsThatAreShorterThanToolStripMenuItem.Text = "Remove words that are shorter than N letters...";
            this.removeWordsThatAreShorterThanToolStripMenuItem.Click += new System.EventHandler(this.removeWordsThatAreShorterThanToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(315, 6);
            // 
            // spellLeaveWordsAsSpelledToolStripMenuItem
            // 
            this.spellLeaveWordsAsSpelledToolStripMenuItem.Name = "spellLeaveWordsAsSpelledToolStripMenuItem";
            this.spellLeaveWordsAsSpelledToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.spellLeaveWordsAsSpelledToolStripMenuItem.Text = "Leave Words as Spelled";
            this.spellLeaveWordsAsSpelledToolStripMenuItem.Click += new System.EventHandler(this.letterCaseLeaveWordsAsSpelledToolStripMenuItem_Click);
            // 
            // spellMakeAllWordsLowercaseToolStripMenuItem
            // 
            this.spellMakeAllWordsLowercaseToolStripMenuItem.Checked = true;
            this.spellMakeAllWordsLowercaseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.spellMakeAllWordsLowercaseToolStripMenuItem.Name = "spellMakeAllWordsLowercaseToolStripMenuItem";
            this.spellMakeAllWordsLowercaseToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.spellMakeAllWordsLowercaseToolStripMenuItem.Text = "make all words lower-case";
            this.spellMakeAllWordsLowercaseToolStripMenuItem.Click += new System.EventHandler(this.letterCaseMakeAllWordsLowercaseToolStripMenuItem_Click);
            // 
            // spellMAKEALLWORDSUPPERCASEToolStripMenuItem
            // 
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem.Name = "spellMAKEALLWORDSUPPERCASEToolStripMenuItem";
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem.Text = "MAKE ALL WORDS UPPER-CASE";
            this.spellMAKEALLWORDSUPPERCASEToolStripMenuItem.Click += new System.EventHandler(this.letterCaseMAKEALLWORDSUPPERCASEToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(315, 6);
            // 
            // removeCommonWordsToolStripMenuItem
            // 
            this.removeCommonWordsToolStripMenuItem.Checked = true;
            this.removeCommonWordsToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.removeCommonWordsToolStripMenuItem.Name = "removeCommonWordsToolStripMenuItem";
            this.removeCommonWordsToolStripMenuItem.Size = new System.Drawing.Size(318, 22);
            this.removeCommonWordsToolStripMenuItem.Text = "Remove common words";
            this.removeCommonWordsToolStripMenuItem.Click += new System.EventHandler(this.removeCommonWordsToolStripMenuItem_Click);
            // 
            // CommonWordLanguageToolStripComboBox
            // 
            this.CommonWordLanguageToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CommonWordLanguageToolStripComboBox.Name = "CommonWordLanguageToolStripComboBox";
            this.CommonWordLanguageToolStripComboBox.Size = new System.Drawing.Size(121, 23);
            this.CommonWordLanguageToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.CommonWordLanguageToolStripComboBox_SelectedIndexChanged);
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeFontToolStripMenuItem,
            this.wordSizeToolStripMenuItem});
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.fontToolStripMenuItem.Text = "Font";
            // 
            // changeFontToolStripMenuItem
            // 
            this.changeFontToolStripMenuItem.Name = "changeFontToolStripMenuItem";
            this.changeFontToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.changeFontToolStripMenuItem.Text = "Change font";
            this.changeFontToolStripMenuItem.Click += new System.EventHandler(this.changeFontToolStripMenuItem_Click);
            // 
            // wordSizeToolStripMenuItem
            // 
            this.wordSizeToolStripMenuItem.Name = "wordSizeToolStripMenuItem";
            this.wordSizeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.wordSizeToolStripMenuItem.Text = "Change word sizes";
            this.wordSizeToolStripMenuItem.Click += new System.EventHandler(this.wordSizeToolStripMenuItem_Click);
            // 
            // layoutToolStripMenuItem
            // 
            this.layoutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.maximumWordsToolStripMenuItem,
            this.toolStripSeparator6,
            this.orientationAnyWhichWayToolStripMenuItem,
            this.orientationHorizontalToolStripMenuItem,
            this.orientationMostlyHorizontalToolStripMenuItem,
            this.orientationHalfAndHalfToolStripMenuItem,
            this.orientationMostlyVerticalToolStripMenuItem,
            this.orientationVerticalToolStripMenuItem});
            this.layoutToolStripMenuItem.Name = "layoutToolStripMenuItem";
            this.layoutToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.layoutToolStripMenuItem.Text = "Layout";
            // 
            // maximumWordsToolStripMenuItem
            // 
            this.maximumWordsToolStripMenuItem.Name = "maximumWordsToolStripMenuItem";
            this.maximumWordsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.maximumWordsToolStripMenuItem.Text = "Maximum words...";
            this.maximumWordsToolStripMenuItem.Click += new System.EventHandler(this.maximumWordsToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(169, 6);
            // 
            // orientationAnyWhichWayToolStripMenuItem
            // 
            this.orientationAnyWhichWayToolStripMenuItem.Name = "orientationAnyWhichWayToolStripMenuItem";
            this.orientationAnyWhichWayToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationAnyWhichWayToolStripMenuItem.Text = "Any which way";
            this.orientationAnyWhichWayToolStripMenuItem.Click += new System.EventHandler(this.orientationAnyWhichWayToolStripMenuItem_Click);
            // 
            // orientationHorizontalToolStripMenuItem
            // 
            this.orientationHorizontalToolStripMenuItem.Name = "orientationHorizontalToolStripMenuItem";
            this.orientationHorizontalToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationHorizontalToolStripMenuItem.Text = "Horizontal";
            this.orientationHorizontalToolStripMenuItem.Click += new System.EventHandler(this.orientationHorizontalToolStripMenuItem_Click);
            // 
            // orientationMostlyHorizontalToolStripMenuItem
            // 
            this.orientationMostlyHorizontalToolStripMenuItem.Name = "orientationMostlyHorizontalToolStripMenuItem";
            this.orientationMostlyHorizontalToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationMostlyHorizontalToolStripMenuItem.Text = "Mostly horizontal";
            this.orientationMostlyHorizontalToolStripMenuItem.Click += new System.EventHandler(this.orientationMostlyHorizontalToolStripMenuItem_Click);
            // 
            // orientationHalfAndHalfToolStripMenuItem
            // 
            this.orientationHalfAndHalfToolStripMenuItem.Name = "orientationHalfAndHalfToolStripMenuItem";
            this.orientationHalfAndHalfToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationHalfAndHalfToolStripMenuItem.Text = "Half and half";
            this.orientationHalfAndHalfToolStripMenuItem.Click += new System.EventHandler(this.orientationHalfAndHalfToolStripMenuItem_Click);
            // 
            // orientationMostlyVerticalToolStripMenuItem
            // 
            this.orientationMostlyVerticalToolStripMenuItem.Name = "orientationMostlyVerticalToolStripMenuItem";
            this.orientationMostlyVerticalToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationMostlyVerticalToolStripMenuItem.Text = "Mostly vertical";
            this.orientationMostlyVerticalToolStripMenuItem.Click += new System.EventHandler(this.orientationMostlyVerticalToolStripMenuItem_Click);
            // 
            // orientationVerticalToolStripMenuItem
            // 
            this.orientationVerticalToolStripMenuItem.Name = "orientationVerticalToolStripMenuItem";
            this.orientationVerticalToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.orientationVerticalToolStripMenuItem.Text = "Vertical";
            this.orientationVerticalToolStripMenuItem.Click += new System.EventHandler(this.VerticalToolStripMenuItem_Click);
            // 
            // colorToolStripMenuItem
            // 
            this.colorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.choosePaletteToolStripMenuItem,
            this.toolStripSeparator5,
            this.varianceExactPaletteColorsToolStripMenuItem,
            this.varianceALittleVarianceToolStripMenuItem,
            this.varianceSomeVarianceToolStripMenuItem,
            this.varianceLotsOfVarianceToolStripMenuItem,
            this.varianceWildVarianceToolStripMenuItem});
            this.colorToolStripMenuItem.Name = "colorToolStripMenuItem";
            this.colorToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.colorToolStripMenuItem.Text = "Color";
            // 
            // choosePaletteToolStripMenuItem
            // 
            this.choosePaletteToolStripMenuItem.Name = "choosePaletteToolStripMenuItem";
            this.choosePaletteToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.choosePaletteToolStripMenuItem.Text = "Choose palette";
            this.choosePaletteToolStripMenuItem.Click += new System.EventHandler(this.choosePaletteToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(172, 6);
            // 
            // varianceExactPaletteColorsToolStripMenuItem
            // 
            this.varianceExactPaletteColorsToolStripMenuItem.Name = "varianceExactPaletteColorsToolStripMenuItem";
            this.varianceExactPaletteColorsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.varianceExactPaletteColorsToolStripMenuItem.Text = "Exact palette colors";
            this.varianceExactPaletteColorsToolStripMenuItem.Click += new System.EventHandler(this.varianceExactPaletteColorsToolStripMenuItem_Click);
            // 
            // varianceALittleVarianceToolStripMenuItem
            // 
            this.varianceALittleVarianceToolStripMenuItem.Name = "varianceALittleVarianceToolStripMenuItem";
            this.varianceALittleVarianceToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.varianceALittleVarianceToolStripMenuItem.Text = "A little variance";
            this.varianceALittleVarianceToolStripMenuItem.Click += new System.EventHandler(this.varianceALittleVarianceToolStripMenuItem_Click);
            // 
            // varianceSomeVarianceToolStripMenuItem
            // 
            this.varianceSomeVarianceToolStripMenuItem.Name = "varianceSomeVarianceToolStripMenuItem";
            this.varianceSomeVarianceToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.varianceSomeVarianceToolStripMenuItem.Text = "Some variance";
            this.varianceSomeVarianceToolStripMenuItem.Click += new System.EventHandler(this.varianceSomeVarianceToolStripMenuItem_Click);
            // 
            // varianceLotsOfVarianceToolStripMenuItem
            // 
            this.varianceLotsOfVarianceToolStripMenuItem.Name = "varianceLotsOfVarianceToolStripMenuItem";
            this.varianceLotsOfVarianceToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.varianceLotsOfVarianceToolStripMenuItem.Text = "Lots of variance";
            this.varianceLotsOfVarianceToolStripMenuItem.Click += new System.EventHandler(this.varianceLotsOfVarianceToolStripMenuItem_Click);
            // 
            // varianceWildVarianceToolStripMenuItem
            // 
            this.varianceWildVarianceToolStripMenuItem.Name = "varianceWildVarianceToolStripMenuItem";
            this.varianceWildVarianceToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.varianceWildVarianceToolStripMenuItem.Text = "Wild variance";
            this.varianceWildVarianceToolStripMenuItem.Click += new System.EventHandler(this.varianceWildVarianceToolStripMenuItem_Click);
            // 
            // reLayoutButton
            // 
            this.reLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.reLayoutButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.reLayoutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.reLayoutButton.Location = new System.Drawing.Point(704, 533);
            this.reLayoutButton.Name = "reLayoutButton";
            this.reLayoutButton.Size = new System.Drawing.Size(75, 23);
            this.reLayoutButton.TabIndex = 5;
            this.reLayoutButton.Text = "Re-Layout";
            this.reLayoutButton.UseVisualStyleBackColor = true;
            this.reLayoutButton.Click += new System.EventHandler(this.reLayoutButton_Click);
            // 
            // unpinAllButton
            // 
            this.unpinAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.unpinAllButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.unpinAllButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.unpinAllButton.Location = new System.Drawing.Point(623, 533);
            this.unpinAllButton.Name = "unpinAllButton";
            this.unpinAllButton.Size = new System.Drawing.Size(75, 23);
            this.unpinAllButton.TabIndex = 4;
            this.unpinAllButton.Text = "Unpin All";
            this.unpinAllButton.UseVisualStyleBackColor = true;
            this.unpinAllButton.Click += new System.EventHandler(this.unpinAllButton_Click);
            // 
            // reColorButton
            // 
            this.reColorButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.reColorButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.reColorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.reColorButton.Location = new System.Drawing.Point(542, 533);
            this.reColorButton.Name = "reColorButton";
            this.reColorButton.Size = new System.Drawing.Size(75, 23);
            this.reColorButton.TabIndex = 3;
            this.reColorButton.Text = "Re-Color";
            this.reColorButton.UseVisualStyleBackColor = true;
            this.reColorButton.Click += new System.EventHandler(this.reColorButton_Click);
            // 
            // randomizeButton
            // 
            this.randomizeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.randomizeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gray;
            this.randomizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.randomizeButton.Location = new System.Drawing.Point(461, 533);
            this.randomizeButton.Name = "randomizeButton";
            this.randomizeButton.Size = new System.Drawing.Size(75, 23);
            this.randomizeButton.TabIndex = 2;
            this.randomizeButton.Text = "Randomize";
            this.randomizeButton.UseVisualStyleBackColor = true;
            this.randomizeButton.Click += new System.EventHandler(this.randomizeButton_Click);
            // 
            // backgroundContextMenuStrip
            // 
            this.backgroundContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chengeBackgroundColorToolStripMenuItem});
            this.backgroundContextMenuStrip.Name = "BackgroundContextMenuStrip";
            this.backgroundContextMenuStrip.Size = new System.Drawing.Size(215, 26);
            this.backgroundContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.backgroundContextMenuStrip_Closed);
            // 
            // chengeBackgroundColorToolStripMenuItem
            // 
            this.chengeBackgroundColorToolStripMenuItem.Name = "chengeBackgroundColorToolStripMenuItem";
            this.chengeBackgroundColorToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.chengeBackgroundColorToolStripMenuItem.Text = "Chenge Background Color";
            this.chengeBackgroundColorToolStripMenuItem.Click += new System.EventHandler(this.chengeBackgroundColorToolStripMenuItem_Click);
            // 
            // wordContextMenuStrip
            // 
            this.wordContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.unPinThisWordToolStripMenuItem,
            this.toolStripSeparator8,
            this.changeColorToolStripMenuItem,
            this.changeWordFontToolStripMenuItem,
            this.rotate90CounterClockwiseToolStripMenuItem,
            this.rotate90ClockwiseToolStripMenuItem,
            this.rotateCustomDegreeToolStripMenuItem,
            this.toolStripSeparator9,
            this.removeThisWordToolStripMenuItem});
            this.wordContextMenuStrip.Name = "wordContextMenuStrip";
            this.wordContextMenuStrip.Size = new System.Drawing.Size(231, 170);
            this.wordContextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.wordContextMenuStrip_Closed);
            // 
            // unPinThisWordToolStripMenuItem
            // 
            this.unPinThisWordToolStripMenuItem.Name = "unPinThisWordToolStripMenuItem";
            this.unPinThisWordToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.unPinThisWordToolStripMenuItem.Text = "UnPin this word";
            this.unPinThisWordToolStripMenuItem.Click += new System.EventHandler(this.unPinThisWordToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(227, 6);
            // 
            // changeColorToolStripMenuItem
            // 
            this.changeColorToolStripMenuItem.Name = "changeColorToolStripMenuItem";
            this.changeColorToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.changeColorToolStripMenuItem.Text = "Change Color";
            this.changeColorToolStripMenuItem.Click += new System.EventHandler(this.changeColorToolStripMenuItem_Click);
            // 
            // changeWordFontToolStripMenuItem
            // 
            this.changeWordFontToolStripMenuItem.Name = "changeWordFontToolStripMenuItem";
            this.changeWordFontToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.changeWordFontToolStripMenuItem.Text = "Change Font";
            this.changeWordFontToolStripMenuItem.Click += new System.EventHandler(this.changeWordFontToolStripMenuItem_Click);
            // 
            // rotate90CounterClockwiseToolStripMenuItem
            // 
            this.rotate90CounterClockwiseToolStripMenuItem.Name = "rotate90CounterClockwiseToolStripMenuItem";
            this.rotate90CounterClockwiseToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.rotate90CounterClockwiseToolStripMenuItem.Text = "Rotate 90\' Counter-Clockwise";
            this.rotate90CounterClockwiseToolStripMenuItem.Click += new System.EventHandler(this.rotate90CounterClockwiseToolStripMenuItem_Click);
            // 
            // rotate90ClockwiseToolStripMenuItem
            // 
            this.rotate90ClockwiseToolStripMenuItem.Name = "rotate90ClockwiseToolStripMenuItem";
            this.rotate90ClockwiseToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.rotate90ClockwiseToolStripMenuItem.Text = "Rotate 90\' Clockwise";
            this.rotate90ClockwiseToolStripMenuItem.Click += new System.EventHandler(this.rotate90ClockwiseToolStripMenuItem_Click);
            // 
            // rotateCustomDegreeToolStripMenuItem
            // 
            this.rotateCustomDegreeToolStripMenuItem.Name = "rotateCustomDegreeToolStripMenuItem";
            this.rotateCustomDegreeToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.rotateCustomDegreeToolStripMenuItem.Text = "Rotate Custom Degree";
            this.rotateCustomDegreeToolStripMenuItem.Click += new System.EventHandler(this.rotateCustomDegreeToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(227, 6);
            // 
            // removeThisWordToolStripMenuItem
            // 
            this.removeThisWordToolStripMenuItem.Name = "removeThisWordToolStripMenuItem";
            this.removeThisWordToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.removeThisWordToolStripMenuItem.Text = "Remove this word";
            this.removeThisWordToolStripMenuItem.Click += new System.EventHandler(this.removeThisWordToolStripMenuItem_Click);
            // 
            // undoButton
            // 
            this.undoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.undoButton.Enabled = false;
            this.undoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.undoButton.Location = new System.Drawing.Point(12, 533);
            this.undoButton.Name = "undoButton";
            this.undoButton.Size = new System.Drawing.Size(75, 23);
            this.undoButton.TabIndex = 6;
            this.undoButton.Text = "Undo";
            this.undoButton.UseVisualStyleBackColor = true;
            this.undoButton.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // redoButton
            // 
            this.redoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.redoButton.Enabled = false;
            this.redoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.redoButton.Location = new System.Drawing.Point(93, 533);
            this.redoButton.Name = "redoButton";
            this.redoButton.Size = new System.Drawing.Size(75, 23);
            this.redoButton.TabIndex = 6;
            this.redoButton.Text = "Redo";
            this.redoButton.UseVisualStyleBackColor = true;
            this.redoButton.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // MainMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.randomizeButton);
            this.Controls.Add(this.reColorButton);
            this.Controls.Add(this.undoButton);
            this.Controls.Add(this.unpinAllButton);
            this.Controls.Add(this.XNARenderBox);
            this.Controls.Add(this.redoButton);
            this.Controls.Add(this.reLayoutButton);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "MainMenuForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ManiWordle 2";
            ((System.ComponentModel.ISupportInitialize)(this.XNARenderBox)).EndInit();
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.backgroundContextMenuStrip.ResumeLayout(false);
            this.wordContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem undoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem redoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeNumbersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem removeWordsThatAreShorterThanToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem spellLeaveWordsAsSpelledToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spellMakeAllWordsLowercaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spellMAKEALLWORDSUPPERCASEToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem removeCommonWordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem choosePaletteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem varianceExactPaletteColorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem varianceALittleVarianceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem varianceSomeVarianceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem varianceLotsOfVarianceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem varianceWildVarianceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem maximumWordsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem orientationAnyWhichWayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orientationHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orientationMostlyHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orientationHalfAndHalfToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orientationMostlyVerticalToolStripMenuItem;
        public System.Windows.Forms.PictureBox XNARenderBox;
        private System.Windows.Forms.ToolStripMenuItem orientationVerticalToolStripMenuItem;
        public System.Windows.Forms.ToolStripComboBox CommonWordLanguageToolStripComboBox;
        private System.Windows.Forms.Button reLayoutButton;
        private System.Windows.Forms.Button unpinAllButton;
        private System.Windows.Forms.Button reColorButton;
        private System.Windows.Forms.Button randomizeButton;
        private System.Windows.Forms.ToolStripMenuItem chengeBackgroundColorToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip wordContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem unPinThisWordToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem changeColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeWordFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotate90CounterClockwiseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotate90ClockwiseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rotateCustomDegreeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem removeThisWordToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip backgroundContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createNewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeFontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wordSizeToolStripMenuItem;
        private System.Windows.Forms.Button undoButton;
        private System.Windows.Forms.Button redoButton;
        private System.Windows.Forms.ToolStripMenuItem saveScreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
