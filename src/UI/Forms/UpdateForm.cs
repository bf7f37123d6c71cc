/*
 * Shows a release that UpdateService.CheckForUpdateAsync found newer than this program: the
 * current and latest versions, the release title and notes, and the asset to download with its
 * size. "Update now" hands the release to UpdateService.DownloadAndApplyUpdateAsync with a progress
 * bar; for a zip or exe asset that call ends the program once the updater is started, so the
 * dialog only comes back when there was nothing to download (the releases page is opened instead)
 * or the download failed. "Later" closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class UpdateForm : Form
    {
        private readonly UpdateInfo _updateInfo;

        private Label lblHeader, lblCurrentVersion, lblLatestVersion, lblTitle, lblAsset, lblStatus;
        private TextBox txtNotes;
        private ProgressBar progressBar;
        private Button btnUpdateNow, btnLater;

        public UpdateForm(UpdateInfo updateInfo)
        {
            _updateInfo = updateInfo;
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            StyleHelper.ApplyTextBoxStyle(txtNotes);
            // Set after the shared styling, which leaves these buttons with the form's colour.
            btnUpdateNow.BackColor = StyleHelper.Colors.Success;
            btnLater.BackColor = StyleHelper.Colors.Secondary;
            ActiveControl = btnUpdateNow;
        }

        private void InitializeComponent()
        {
            this.Text = "تحديث البرنامج";
            this.Size = new Size(560, 520);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void InitializeCustomComponents()
        {
            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = StyleHelper.Colors.Primary };
            lblHeader = new Label
            {
                Text = "🚀 يتوفر إصدار جديد من البرنامج",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 15),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblHeader);

            lblCurrentVersion = CreateLabel("الإصدار الحالي: " + _updateInfo.CurrentVersion, 75, false);
            lblLatestVersion = CreateLabel("الإصدار الجديد: " + _updateInfo.LatestVersion, 105, true);
            lblTitle = CreateLabel(_updateInfo.Title, 140, true);

            txtNotes = new TextBox
            {
                Text = _updateInfo.Description,
                Location = new Point(20, 175),
                Size = new Size(505, 150),
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical
            };

            // The size is given in megabytes, the way release pages show it.
            lblAsset = CreateLabel(string.IsNullOrEmpty(_updateInfo.AssetName)
                ? "لا يوجد ملف للتحميل، ستُفتح صفحة الإصدارات"
                : $"الملف: {_updateInfo.AssetName} ({_updateInfo.AssetSize / 1048576.0:0.00} ميجابايت)", 335, false);

            progressBar = new ProgressBar { Location = new Point(20, 370), Size = new Size(505, 22), Minimum = 0, Maximum = 100, Visible = false };
            lblStatus = CreateLabel("", 398, false);

            btnUpdateNow = new Button { Name = "btnUpdateNow", Text = "تحديث الآن", Location = new Point(385, 430), Size = new Size(140, 35), ForeColor = Color.White };
            btnUpdateNow.Click += BtnUpdateNow_Click;
            btnLater = new Button { Name = "btnLater", Text = "لاحقاً", Location = new Point(255, 430), Size = new Size(120, 35), ForeColor = Color.White };
            btnLater.Click += (s, e) => Close();

            this.Controls.AddRange(new Control[] { lblCurrentVersion, lblLatestVersion, lblTitle, txtNotes, lblAsset, progressBar, lblStatus, btnUpdateNow, btnLater, headerPanel });
        }

        private Label CreateLabel(string text, int y, bool bold)
        {
            return new Label
            {
                Text = text,
                Location = new Point(20, y),
                Size = new Size(505, 25),
                Font = new Font("Segoe UI", 10, bold ? FontStyle.Bold : FontStyle.Regular)
            };
        }

        private async void BtnUpdateNow_Click(object? sender, EventArgs e)
        {
            btnUpdateNow.Enabled = false;
            btnLater.Enabled = false;
            progressBar.Visible = true;
            lblStatus.Text = "جاري تحميل التحديث...";
            var progress = new Progress<int>(percent =>
            {
                progressBar.Value = percent;
                lblStatus.Text = $"جاري تحميل التحديث... {percent}%";
            });

            try
            {
                await UpdateService.DownloadAndApplyUpdateAsync(_updateInfo, progress);
                // Reached only when there was no asset and the releases page was opened.
                Close();
            }
            catch (Exception ex)
            {
                // async void: a failure must end here, not on the UI thread.
                MessageBox.Show("تعذر تحميل التحديث: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                progressBar.Visible = false;
                lblStatus.Text = "";
                btnUpdateNow.Enabled = true;
                btnLater.Enabled = true;
            }
        }
    }
}
