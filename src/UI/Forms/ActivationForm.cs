/*
 * Shows a dialog that reports the machine's licence state and lets the user enter an activation
 * key, continue under a running trial, or exit the application. The constructor builds the
 * controls and applies the shared style. LoadData then asks LicenseManager for the hardware id,
 * status and remaining trial days, and enables, hides or relabels controls per status. The
 * activate and trial handlers both end by setting DialogResult to OK and closing the form, while
 * the exit handler calls Application.Exit instead.
 */
using FastFoodSystem.BLL.Managers;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class ActivationForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private Label label1;
        private TextBox txtHardwareId;
        private Label label2;
        private TextBox txtActivationKey;
        private Button btnActivate;
        private Button btnTrial;
        private Button btnExit;
        private Label lblStatus;
        /// <summary>
        /// The designer starts this checked, but every branch of LoadData that touches it unchecks
        /// it, so the user must tick it again before btnTrial_Click will act on it.
        /// </summary>
        private CheckBox chkStartTrial;

        public ActivationForm()
        {
            // InitializeComponent must run first, since the styling and LoadData both read and
            // write the controls it creates.
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            LoadData();
        }

        private void LoadData()
        {
            // حمل معرف الجهاز
            txtHardwareId.Text = LicenseManager.GetHardwareId();

            // تحقق من حالة الترخيص
            var status = LicenseManager.CheckLicense();
            // Read for every status, but only the TrialActive text shows it.
            var daysLeft = LicenseManager.GetTrialDaysLeft();

            // Valid keeps the new-trial checkbox visible but disabled, the two trial states hide
            // it, and only the default branch shows it enabled.
            switch (status)
            {
                case LicenseManager.LicenseStatus.Valid:
                    lblStatus.Text = "✅ البرنامج مفعل بشكل دائم";
                    lblStatus.ForeColor = Color.Green;
                    btnTrial.Enabled = true;
                    // In the Valid state btnTrial becomes the plain entry button, because its
                    // handler sends Valid straight to DialogResult OK.
                    btnTrial.Text = "دخول";
                    txtActivationKey.Enabled = false;
                    btnActivate.Enabled = false;
                    chkStartTrial.Enabled = false;
                    this.Text = "التفعيل - البرنامج مفعل";
                    break;

                case LicenseManager.LicenseStatus.TrialActive:
                    lblStatus.Text = $"⏳ فترة تجريبية نشطة: متبقي {daysLeft} أيام";
                    lblStatus.ForeColor = Color.Orange;
                    btnTrial.Enabled = true;
                    btnTrial.Text = "متابعة إلى البرنامج";
                    txtActivationKey.Enabled = true;
                    btnActivate.Enabled = true;
                    chkStartTrial.Visible = false; // تم بدء الفترة بالفعل
                    chkStartTrial.Checked = false;
                    this.Text = "التفعيل - فترة تجريبية";
                    break;

                case LicenseManager.LicenseStatus.TrialExpired:
                    lblStatus.Text = "❌ انتهت الفترة التجريبية - التفعيل إلزامي";
                    lblStatus.ForeColor = Color.Red;
                    btnTrial.Enabled = false;
                    txtActivationKey.Enabled = true;
                    btnActivate.Enabled = true;
                    chkStartTrial.Visible = false; // لا يمكن بدء فترة جديدة بعد الانتهاء
                    chkStartTrial.Checked = false;
                    this.Text = "التفعيل - إلزامي";
                    break;

                // Reached for any status other than Valid, TrialActive or TrialExpired. Like
                // TrialExpired, it disables btnTrial.
                default:
                    lblStatus.Text = "🔒 التفعيل إلزامي لتشغيل البرنامج";
                    lblStatus.ForeColor = Color.Red;
                    btnTrial.Enabled = false;
                    txtActivationKey.Enabled = true;
                    btnActivate.Enabled = true;
                    chkStartTrial.Visible = true; // يمكن بدء فترة جديدة
                    chkStartTrial.Checked = false;
                    this.Text = "التفعيل - إلزامي";
                    break;
            }

            // تغيير لون العنوان حسب الحالة
            if (status == LicenseManager.LicenseStatus.Valid ||
                status == LicenseManager.LicenseStatus.TrialActive)
            {
                lblTitle.ForeColor = Color.Green;
            }
            else
            {
                lblTitle.ForeColor = Color.Red;
            }
        }

        private void btnActivate_Click(object? sender, EventArgs? e)
        {
            // Trimming means a key made only of spaces counts as empty and is rejected below.
            var key = txtActivationKey.Text.Trim();

            if (string.IsNullOrEmpty(key))
            {
                MessageBox.Show("الرجاء إدخال كود التفعيل", "تنبيه",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                btnActivate.Text = "جاري التفعيل...";
                btnActivate.Enabled = false;
                // DoEvents lets the busy text and disabled state repaint before the synchronous
                // Activate call blocks the UI thread.
                Application.DoEvents();

                if (LicenseManager.Activate(key))
                {
                    MessageBox.Show("✅ تم التفعيل بنجاح!", "مبروك",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // OK is the result the form reports on success; a failed key leaves the dialog
                    // open for another try.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("❌ كود التفعيل غير صحيح أو منتهي الصلاحية", "خطأ",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ: " + ex.Message, "خطأ",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block also runs after a successful activation, so the button is
                // reset even while the form is closing.
                btnActivate.Text = "تفعيل";
                btnActivate.Enabled = true;
            }
        }

        private void btnTrial_Click(object? sender, EventArgs? e)
        {
            // Status is read again here rather than reusing LoadData's value, so a licence change
            // made after the form opened is honoured.
            var status = LicenseManager.CheckLicense();

            if (status == LicenseManager.LicenseStatus.Valid ||
                status == LicenseManager.LicenseStatus.TrialActive)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // إذا كان هناك خيار "بدء فترة جديدة" موجود
                if (chkStartTrial.Checked)
                {
                    try
                    {
                        // حذف ملفات الترخيص والتجريبية القديمة
                        if (File.Exists("app_license.dat"))
                        {
                            File.Delete("app_license.dat");
                        }
                        if (File.Exists("trial_info.dat"))
                        {
                            File.Delete("trial_info.dat");
                        }

                        // بدء فترة تجريبية جديدة
                        if (LicenseManager.CheckLicense() == LicenseManager.LicenseStatus.TrialActive)
                        {
                            var daysLeft = LicenseManager.GetTrialDaysLeft();
                            MessageBox.Show($"تم بدء فترة تجريبية جديدة\nمتبقي: {daysLeft} أيام", "الفترة التجريبية",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("خطأ في بدء الفترة التجريبية: " + ex.Message, "خطأ",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // On an error the method returns before setting DialogResult, so the form
                        // stays open.
                        return;
                    }
                }

                // السماح بالدخول بعد بدء الفترة
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btnExit_Click(object? sender, EventArgs? e)
        {
            if (MessageBox.Show("التفعيل إلزامي لتشغيل البرنامج. هل تريد الخروج؟", "تأكيد الخروج",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Declining the prompt leaves the dialog open. Application.Exit shuts down the
                // whole application, not just this form.
                Application.Exit();
            }
        }

        /// <summary>
        /// Copies a key from LicenseManager.GenerateActivationKey to the clipboard and shows it.
        /// Any exception, including a clipboard failure, is reported in a message box instead of
        /// being thrown.
        /// </summary>
        private void btnGenerateKey_Click(object? sender, EventArgs? e)
        {
            try
            {
                var key = LicenseManager.GenerateActivationKey();
                Clipboard.SetText(key);

                MessageBox.Show($"تم إنشاء كود التفعيل:\n{key}\n\nتم النسخ إلى الحافظة", "كود التفعيل",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في إنشاء الكود: " + ex.Message, "خطأ",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so in practice only the base disposal runs
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the three button handlers. RightToLeft mirrors
        /// text direction only; RightToLeftLayout is not set, so control coordinates stay as
        /// written. The red title colour and checked checkbox set here are overwritten by LoadData.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitle = new Label();
            label1 = new Label();
            txtHardwareId = new TextBox();
            label2 = new Label();
            txtActivationKey = new TextBox();
            btnActivate = new Button();
            btnTrial = new Button();
            btnExit = new Button();
            lblStatus = new Label();
            chkStartTrial = new CheckBox();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
            lblTitle.ForeColor = Color.Red;
            lblTitle.Location = new Point(130, 20);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(165, 30);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "تفعيل البرنامج";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(300, 80);
            label1.Name = "label1";
            label1.Size = new Size(82, 15);
            label1.TabIndex = 1;
            label1.Text = "معرف الجهاز:";
            // 
            // txtHardwareId
            // 
            txtHardwareId.Location = new Point(50, 77);
            txtHardwareId.Name = "txtHardwareId";
            txtHardwareId.ReadOnly = true;
            txtHardwareId.Size = new Size(240, 23);
            txtHardwareId.TabIndex = 2;
            txtHardwareId.TextAlign = HorizontalAlignment.Center;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(300, 130);
            label2.Name = "label2";
            label2.Size = new Size(89, 15);
            label2.TabIndex = 3;
            label2.Text = "مفتاح التفعيل:";
            // 
            // txtActivationKey
            // 
            txtActivationKey.Location = new Point(50, 127);
            txtActivationKey.Name = "txtActivationKey";
            txtActivationKey.Size = new Size(240, 23);
            txtActivationKey.TabIndex = 4;
            txtActivationKey.TextAlign = HorizontalAlignment.Center;
            // 
            // btnActivate
            // 
            btnActivate.BackColor = Color.Blue;
            btnActivate.FlatStyle = FlatStyle.Flat;
            btnActivate.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            btnActivate.ForeColor = Color.White;
            btnActivate.Location = new Point(220, 180);
            btnActivate.Name = "btnActivate";
            btnActivate.Size = new Size(140, 40);
            btnActivate.TabIndex = 5;
            btnActivate.Text = "تفعيل الآن";
            btnActivate.UseVisualStyleBackColor = false;
            btnActivate.Click += btnActivate_Click;
            // 
            // btnTrial
            // 
            btnTrial.BackColor = Color.Orange;
            btnTrial.FlatStyle = FlatStyle.Flat;
            btnTrial.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            btnTrial.ForeColor = Color.White;
            btnTrial.Location = new Point(60, 180);
            btnTrial.Name = "btnTrial";
            btnTrial.Size = new Size(140, 40);
            btnTrial.TabIndex = 6;
            btnTrial.Text = "فترة تجريبية";
            btnTrial.UseVisualStyleBackColor = false;
            btnTrial.Click += btnTrial_Click;
            // 
            // btnExit
            // 
            btnExit.BackColor = Color.Gray;
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.ForeColor = Color.White;
            btnExit.Location = new Point(170, 240);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(80, 30);
            btnExit.TabIndex = 8;
            btnExit.Text = "خروج";
            btnExit.UseVisualStyleBackColor = false;
            btnExit.Click += btnExit_Click;
            // 
            // lblStatus
            // 
            lblStatus.AutoSize = true;
            lblStatus.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            lblStatus.Location = new Point(50, 280);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(0, 19);
            lblStatus.TabIndex = 7;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // chkStartTrial
            // 
            chkStartTrial.AutoSize = true;
            chkStartTrial.Checked = true;
            chkStartTrial.CheckState = CheckState.Checked;
            chkStartTrial.Location = new Point(270, 245);
            chkStartTrial.Name = "chkStartTrial";
            chkStartTrial.Size = new Size(130, 19);
            chkStartTrial.TabIndex = 9;
            chkStartTrial.Text = "بدء فترة تجريبية (5 أيام)";
            chkStartTrial.UseVisualStyleBackColor = true;
            // 
            // ActivationForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(430, 320);
            Controls.Add(chkStartTrial);
            Controls.Add(lblStatus);
            Controls.Add(btnExit);
            Controls.Add(btnTrial);
            Controls.Add(btnActivate);
            Controls.Add(txtActivationKey);
            Controls.Add(label2);
            Controls.Add(txtHardwareId);
            Controls.Add(label1);
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ActivationForm";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "التفعيل";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
