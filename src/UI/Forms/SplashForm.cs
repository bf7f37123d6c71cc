/*
 * Borderless splash screen that advances a progress bar one step per timer tick, updates the
 * status text at set values and closes itself at the maximum.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FastFoodSystem.UI.Forms
{
    public partial class SplashForm : Form
    {
        private System.Windows.Forms.Timer timer = null!;
        private ProgressBar progressBar = null!;
        private Label lblStatus = null!;

        public SplashForm()
        {
            InitializeComponent();
            InitializeTimer();
        }

        private void InitializeComponent()
        {
            this.Text = "FastFood System";
            this.Size = new Size(450, 320);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.None;
            this.ControlBox = false;
            this.BackColor = Color.FromArgb(41, 41, 41);

            var lblTitle = new Label
            {
                Text = "FASTFOOD SYSTEM",
                Location = new Point(0, 70),
                Size = new Size(450, 50),
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 20, FontStyle.Bold),
                ForeColor = Color.FromArgb(52, 152, 219)
            };

            var lblSubtitle = new Label
            {
                Text = "Professional Management Solution",
                Location = new Point(0, 120),
                Size = new Size(450, 25),
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 10),
                ForeColor = Color.FromArgb(189, 195, 199)
            };

            this.progressBar = new ProgressBar
            {
                Location = new Point(50, 180),
                Size = new Size(350, 8),
                Style = ProgressBarStyle.Continuous,
                Maximum = 100
            };

            this.lblStatus = new Label
            {
                Text = "Initializing System...",
                Location = new Point(0, 200),
                Size = new Size(450, 25),
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 9),
                ForeColor = Color.FromArgb(149, 165, 166)
            };

            var lblCopyright = new Label
            {
                Text = "© 2025 All Rights Reserved | FastFood System",
                Location = new Point(0, 280),
                Size = new Size(450, 25),
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 8, FontStyle.Regular),
                ForeColor = Color.FromArgb(127, 140, 141)
            };

            this.Controls.Add(lblTitle);
            this.Controls.Add(lblSubtitle);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(lblCopyright);

            // Add developer info at bottom
            var lblDevInfo = new Label
            {
                Text = "Developed by: Eng. Sam Carter\r\nVersion 1.0.7\r\n2026-03-28",
                Location = new Point(0, 250),
                Size = new Size(450, 60),
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 9),
                ForeColor = Color.FromArgb(189, 195, 199)
            };
            this.Controls.Add(lblDevInfo);
        }

        private void InitializeTimer()
        {
            this.timer = new System.Windows.Forms.Timer();
            // At 60 ms per step and 100 steps, the splash stays up for about six seconds.
            this.timer.Interval = 60;
            this.timer.Tick += (sender, e) => Timer_Tick(sender, e);
            this.timer.Start();
            // Disposing the timer when the form closes stops any further ticks.
            this.FormClosed += (sender, e) => this.timer.Dispose();
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                progressBar.Value += 1;
                
                // The bar grows by exactly 1 per tick, so each value below is hit once: text
                // changes at 20, 45, 70 and 90, and 100 closes the form.
                if (progressBar.Value == 20)
                    lblStatus.Text = "Loading Resources...";
                else if (progressBar.Value == 45)
                    lblStatus.Text = "Connecting Database...";
                else if (progressBar.Value == 70)
                    lblStatus.Text = "Preparing Interface...";
                else if (progressBar.Value == 90)
                    lblStatus.Text = "Almost Ready...";
                else if (progressBar.Value >= progressBar.Maximum)
                    this.Close();
            }
        }
    }
}
