/*
 * Dialog that reads a rotation angle in degrees for one word and returns it in radians. The
 * constructor wraps the word's current rotation into -π..π, passes it back to the word and shows
 * it in degrees. Enter or OK parses the box, stores the wrapped radian value in
 * RotationAngleInRadian and closes with DialogResult.OK. The form does not rotate the word itself,
 * so the caller reads the field after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace EvveRel
{
    public class DegreeOfRotationForm : Form
    {
        public ManiWordleWord selectedWord;

        /// <summary>
        /// Set only when the typed text parses; otherwise it keeps the float default of 0.
        /// </summary>
        public float RotationAngleInRadian;

        private System.ComponentModel.IContainer components;
        private TextBox degreeTextBox;
        private Button okButton;

        public DegreeOfRotationForm( ManiWordleWord selectedWord )
            : base()
        {
            InitializeComponent();

            # region make round

            // Wrapping first keeps the shown value within -180..180 degrees, e.g. a stored 7.0 rad
            // shows as about 41.1 rather than 401.1.
            float oldRotation = MathHelper.WrapAngle( selectedWord.Rotation );
            selectedWord.SetRotation( oldRotation );
            selectedWord.SetDisplayPositionAndRotationImmediately();

            #endregion

            this.degreeTextBox.Text = MathHelper.ToDegrees( oldRotation ).ToString();
            this.degreeTextBox.KeyDown += new KeyEventHandler( HandlePressedEnterInDegreeBox );

            this.selectedWord = selectedWord;
        }

        void HandlePressedEnterInDegreeBox( object sender, KeyEventArgs e )
        {
            if ( e.KeyCode == Keys.Enter )
            {
                okButton_Click( sender, EventArgs.Empty );
            }
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            float degreeF;

            if ( float.TryParse( this.degreeTextBox.Text, out degreeF ) )
            {
                // E.g. 270 becomes about 4.712 rad, which WrapAngle below turns into about -1.571
                // (-90 degrees).
                RotationAngleInRadian = MathHelper.ToRadians( degreeF );
                #region make round

                RotationAngleInRadian = MathHelper.WrapAngle( RotationAngleInRadian );

                #endregion

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                // A failed parse leaves the dialog open and replaces the bad text with the word's
                // current rotation.
                this.degreeTextBox.Text = MathHelper.ToDegrees( selectedWord.Rotation ).ToString();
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
            this.degreeTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // degreeTextBox
            // 
            this.degreeTextBox.Location = new System.Drawing.Point( 13, 13 );
            this.degreeTextBox.Name = "degreeTextBox";
            this.degreeTextBox.Size = new System.Drawing.Size( 193, 20 );
            this.degreeTextBox.TabIndex = 0;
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
            // DegreeOfRotationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 299, 44 );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.degreeTextBox );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DegreeOfRotationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rotation Angle (in Degree)";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
    }
}
