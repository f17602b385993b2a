/*
 * Lets the user edit the RemoveWordsShorterThan setting as a whole number of letters, with the box
 * prefilled from UserSettings.RequestUserSettingsObject(). Enter in the box and the OK button
 * share one path. Text that parses as an int is copied to RemoveWordsShoterThan and the dialog
 * closes with DialogResult.OK; any other text leaves it open. Nothing here saves the value, so the
 * caller must read the public field once the dialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvveRel
{
    public class RemoveWordsShoterThanForm : Form
    {
        public int RemoveWordsShoterThan;

        private System.ComponentModel.IContainer components;
        private TextBox removeWordsShoterThanTextBox;
        private Button okButton;

        public RemoveWordsShoterThanForm()
            : base()
        {
            InitializeComponent();

            RemoveWordsShoterThan = UserSettings.RequestUserSettingsObject().RemoveWordsShorterThan;
            this.removeWordsShoterThanTextBox.Text = RemoveWordsShoterThan.ToString();
            this.removeWordsShoterThanTextBox.KeyDown += new KeyEventHandler( HandlePressedEnterInRemoveWordsShoterThanBox );
        }

        void HandlePressedEnterInRemoveWordsShoterThanBox( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Enter )
            {
                // Enter behaves like the OK button.
                okButton_Click( sender, EventArgs.Empty );
            }
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            int removeWordsShoterThan;

            // On failure the dialog stays open and the box is reset to the current setting.
            if ( int.TryParse( this.removeWordsShoterThanTextBox.Text, out removeWordsShoterThan ) )
            {
                RemoveWordsShoterThan = removeWordsShoterThan;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                // The field is left alone on failure, so it still holds the last accepted or
                // loaded value while the box shows the stored setting again.
                this.removeWordsShoterThanTextBox.Text = UserSettings.RequestUserSettingsObject().RemoveWordsShorterThan.ToString();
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
            this.removeWordsShoterThanTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // removeWordsShoterThanTextBox
            // 
            this.removeWordsShoterThanTextBox.Location = new System.Drawing.Point( 13, 13 );
            this.removeWordsShoterThanTextBox.Name = "removeWordsShoterThanTextBox";
            this.removeWordsShoterThanTextBox.Size = new System.Drawing.Size( 193, 20 );
            this.removeWordsShoterThanTextBox.TabIndex = 0;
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
            // RemoveWordsShoterThanForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 299, 44 );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.removeWordsShoterThanTextBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoveWordsShoterThanForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Remove Words Shorter Than (Letters)";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
