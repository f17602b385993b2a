/*
 * Collects free text: OK copies everything in the multiline box into UserText and closes the
 * dialog with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvveRel
{
    public class TextInputForm : Form
    {
        /// <summary>
        /// Null until OK is pressed, so it holds no text if the dialog is closed any other way.
        /// </summary>
        public string UserText;

        private System.ComponentModel.IContainer components;
        private TextBox userTextBox;
        private Button okButton;

        public TextInputForm()
            : base()
        {
            InitializeComponent();
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            UserText = this.userTextBox.Text;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// AcceptsReturn makes Enter insert a line break, so, unlike the other dialogs, Enter never
        /// confirms this one.
        /// </summary>
        private void InitializeComponent()
        {
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userTextBox
            // 
            this.userTextBox.AcceptsReturn = true;
            this.userTextBox.Location = new System.Drawing.Point( 13, 13 );
            this.userTextBox.MaxLength = 0;
            this.userTextBox.Multiline = true;
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.userTextBox.Size = new System.Drawing.Size( 574, 340 );
            this.userTextBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point( 512, 359 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 75, 23 );
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler( this.okButton_Click );
            // 
            // TextInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 599, 394 );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.userTextBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInputForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Paste Your Text";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
