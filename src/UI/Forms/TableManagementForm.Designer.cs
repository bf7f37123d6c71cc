/*
 * Sets the form's base window properties (right-to-left layout, centered start, maximized) and
 * creates the components container, which Dispose later releases; the constructor calls
 * InitializeComponent before building the screen's controls.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace FastFoodSystem.UI.Forms
{
    public partial class TableManagementForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null until InitializeComponent runs, so this check avoids a null
            // dereference if the form is disposed first.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Name = "TableManagementForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "إدارة الطاولات";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
        }
    }
}
