/*
 * Lets the user edit one integer, starting from the MaximumWords value that
 * UserSettings.RequestUserSettingsObject() returns. Pressing Enter in the box and clicking OK take
 * the same path: the text is parsed, and only a successful parse stores it in MaxWordCount and
 * closes the dialog with DialogResult.OK. The form never writes the settings itself, so the value
 * takes effect only if the caller reads MaxWordCount after the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvveRel
{
    public class MaxWordCountForm : Form
    {
        public int MaxWordCount;

        private System.ComponentModel.IContainer components;
        private TextBox maxWordCountTextBox;
        private Button okButton;

        public MaxWordCountForm()
            : base()
        {
            InitializeComponent();

            MaxWordCount = UserSettings.RequestUserSettingsObject().MaximumWords;
            this.maxWordCountTextBox.Text = MaxWordCount.ToString();
            this.maxWordCountTextBox.KeyDown += new KeyEventHandler( HandlePressedEnterInMaxWordCountBox );
        }

        void HandlePressedEnterInMaxWordCountBox( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Enter )
            {
                // Enter behaves like the OK button.
                okButton_Click( sender, EventArgs.Empty );
            }
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            // int.TryParse allows surrounding spaces and a sign, so " 12 " gives 12 and "-5" gives
            // -5, while "12.5" or a value past int.MaxValue fails.
            int maxWordCount;

            // On failure the dialog stays open and the box is reset to the current setting.
            if ( int.TryParse( this.maxWordCountTextBox.Text, out maxWordCount ) )
            {
                MaxWordCount = maxWordCount;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                this.maxWordCountTextBox.Text = UserSettings.RequestUserSettingsObject().MaximumWords.ToString();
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
            this.maxWordCountTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // maxWordCountTextBox
            // 
            this.maxWordCountTextBox.Location = new System.Drawing.Point( 13, 13 );
            this.maxWordCountTextBox.Name = "maxWordCountTextBox";
            this.maxWordCountTextBox.Size = new System.Drawing.Size( 193, 20 );
            this.maxWordCountTextBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point( 212, 11 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 75, 23 );
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler( this.okButton_Click );
            // 
            // MaxWordCountForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 299, 44 );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.maxWordCountTextBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaxWordCountForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Maximum Words";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
