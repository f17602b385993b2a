/*
 * Lets the user edit a pair of float sizes, prefilled from the MinWordSize and MaxWordSize
 * settings. Enter in either box or a click on OK parses both boxes. Only when both parse are
 * MinSize and MaxSize replaced together and the dialog closed with DialogResult.OK. When either
 * fails, neither field changes, and only the box that failed is refilled from the stored setting,
 * so a valid edit in the other box stays on screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvveRel
{
    public class WordSizeForm : Form
    {
        public float MinSize;
        public float MaxSize;

        private System.ComponentModel.IContainer components;
        private Label minSizeLabel;
        private TextBox minSizeTextBox;
        private Label maxSizeLabel;
        private TextBox maxSizeTextBox;
        private Button okButton;

        public WordSizeForm()
            : base()
        {
            InitializeComponent();

            MinSize = UserSettings.RequestUserSettingsObject().MinWordSize;
            MaxSize = UserSettings.RequestUserSettingsObject().MaxWordSize;
            this.minSizeTextBox.Text = MinSize.ToString();
            this.maxSizeTextBox.Text = MaxSize.ToString();
            this.minSizeTextBox.KeyDown += new KeyEventHandler( HandlePressedEnterInSizeBox );
            // Both boxes share one handler, and the sender it passes on is the text box, which
            // okButton_Click does not read.
            this.maxSizeTextBox.KeyDown += new KeyEventHandler( HandlePressedEnterInSizeBox );
        }

        void HandlePressedEnterInSizeBox( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Enter )
            {
                // Enter behaves like the OK button.
                okButton_Click( sender, EventArgs.Empty );
            }
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            float minSize;
            float maxSize;
            // Both boxes are parsed before anything is decided, so each failure is known
            // separately. No order between the two values is checked: for example, 40 as smallest
            // and 10 as largest are stored as given.
            bool minSizeParsed = float.TryParse( this.minSizeTextBox.Text, out minSize );
            bool maxSizeParsed = float.TryParse( this.maxSizeTextBox.Text, out maxSize );

            // On failure the dialog stays open and each box that didn't parse is reset to the
            // current setting.
            if ( minSizeParsed && maxSizeParsed )
            {
                MinSize = minSize;
                MaxSize = maxSize;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
                return;
            }
            if ( !minSizeParsed )
            {
                this.minSizeTextBox.Text = UserSettings.RequestUserSettingsObject().MinWordSize.ToString();
            }
            if ( !maxSizeParsed )
            {
                this.maxSizeTextBox.Text = UserSettings.RequestUserSettingsObject().MaxWordSize.ToString();
            }
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.minSizeLabel = new System.Windows.Forms.Label();
            this.minSizeTextBox = new System.Windows.Forms.TextBox();
            this.maxSizeLabel = new System.Windows.Forms.Label();
            this.maxSizeTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // minSizeLabel
            // 
            this.minSizeLabel.Location = new System.Drawing.Point( 13, 16 );
            this.minSizeLabel.Name = "minSizeLabel";
            this.minSizeLabel.Size = new System.Drawing.Size( 60, 13 );
            this.minSizeLabel.Text = "Smallest";
            // 
            // minSizeTextBox
            // 
            this.minSizeTextBox.Location = new System.Drawing.Point( 79, 13 );
            this.minSizeTextBox.Name = "minSizeTextBox";
            this.minSizeTextBox.Size = new System.Drawing.Size( 127, 20 );
            this.minSizeTextBox.TabIndex = 0;
            // 
            // maxSizeLabel
            // 
            this.maxSizeLabel.Location = new System.Drawing.Point( 13, 42 );
            this.maxSizeLabel.Name = "maxSizeLabel";
            this.maxSizeLabel.Size = new System.Drawing.Size( 60, 13 );
            this.maxSizeLabel.Text = "Largest";
            // 
            // maxSizeTextBox
            // 
            this.maxSizeTextBox.Location = new System.Drawing.Point( 79, 39 );
            this.maxSizeTextBox.Name = "maxSizeTextBox";
            this.maxSizeTextBox.Size = new System.Drawing.Size( 127, 20 );
            this.maxSizeTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point( 212, 37 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 75, 23 );
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler( this.okButton_Click );
            // 
            // WordSizeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 299, 72 );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.maxSizeTextBox );
            this.Controls.Add( this.maxSizeLabel );
            this.Controls.Add( this.minSizeTextBox );
            this.Controls.Add( this.minSizeLabel );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WordSizeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Word Sizes";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
