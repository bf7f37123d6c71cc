/*
 * Builds the about dialog's contents once at construction and handles its two buttons. The
 * constructor styles the form, creates the settings repository, then calls LoadInfo, which reads
 * the company name from settings and asks LicenseManager for the licence status, days left and
 * hardware id. The update button awaits UpdateService's check and either opens UpdateForm modally
 * or shows an error or up-to-date message. LoadInfo reads _settingsRepo and the designer's labels,
 * so it must run after both exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;

namespace FastFoodSystem.UI.Forms
{
    public partial class AboutForm : Form
    {
        /// <summary>
        /// Created in the constructor and read only by LoadInfo, for the company name.
        /// </summary>
        private readonly SettingsRepository _settingsRepo;

        public AboutForm()
        {
            InitializeComponent();
            Helpers.StyleHelper.ApplyFormStyle(this);
            // Set after the shared styling, so this colour replaces any back colour that style
            // gave the button.
            btnClose.BackColor = System.Drawing.Color.FromArgb(52, 58, 64); // Dark Gray
            _settingsRepo = new SettingsRepository();
            // Called last because it needs both the labels from InitializeComponent and
            // _settingsRepo.
            LoadInfo();
        }

        private void LoadInfo()
        {
            try
            {
                // License Info
                string comp = _settingsRepo.GetSetting("CompanyName");
                // A null or empty setting falls back to placeholder text instead of leaving the
                // label blank.
                if (string.IsNullOrEmpty(comp)) comp = "غير محدد";
                // Each label is written only if it exists, so a missing label skips its text
                // instead of throwing.
                if (lblLicensedTo != null) lblLicensedTo.Text = "الشركة: " + comp;

                if (lblActivationStatus != null)
                {
                    // Check License Status with LicenseManager
                    var status = BLL.Managers.LicenseManager.CheckLicense(false);
                    switch (status)
                    {
                        case BLL.Managers.LicenseManager.LicenseStatus.Valid:
                            var info = BLL.Managers.LicenseManager.GetLicenseInfo();
                            // Item1 is compared as the licence type and Item2 used as days left.
                            // For example, "Annual" with 30 shows 30 days in blue, while 0 or less
                            // shows the annual-expired text in red even though the status is
                            // Valid.
                            if (info.Item1 == "Annual")
                            {
                                if (info.Item2 > 0)
                                {
                                    lblActivationStatus.Text = $"✅ التفعيل: نشط - تفعيل سنوي ({info.Item2} أيام متبقية)";
                                    lblActivationStatus.ForeColor = Color.Blue;
                                }
                                else
                                {
                                    lblActivationStatus.Text = "❌ التفعيل: انتهى التفعيل السنوي";
                                    lblActivationStatus.ForeColor = Color.Red;
                                }
                            }
                            else if (info.Item1 == "Permanent")
                            {
                                lblActivationStatus.Text = "✅ التفعيل: نشط - تفعيل دائم";
                                lblActivationStatus.ForeColor = Color.Green;
                            }
                            else
                            {
                                lblActivationStatus.Text = "✅ التفعيل: نشط - تفعيل دائم";
                                lblActivationStatus.ForeColor = Color.Green;
                            }
                            break;

                        case BLL.Managers.LicenseManager.LicenseStatus.TrialActive:
                            int daysLeft = BLL.Managers.LicenseManager.GetTrialDaysLeft();
                            lblActivationStatus.Text = $"⏳ التفعيل: فترة تجريبية ({daysLeft} أيام متبقية)";
                            lblActivationStatus.ForeColor = Color.Orange;
                            break;

                        case BLL.Managers.LicenseManager.LicenseStatus.TrialExpired:
                            lblActivationStatus.Text = "❌ التفعيل: انتهت الفترة التجريبية";
                            lblActivationStatus.ForeColor = Color.Red;
                            break;

                        case BLL.Managers.LicenseManager.LicenseStatus.Invalid:
                            lblActivationStatus.Text = "❌ التفعيل: غير مفعل";
                            lblActivationStatus.ForeColor = Color.Red;
                            break;

                        // Catches any status value not listed above, shown in gray.
                        default:
                            lblActivationStatus.Text = "⚠️ التفعيل: حالة غير معروفة";
                            lblActivationStatus.ForeColor = Color.Gray;
                            break;
                    }
                }

                // The version comes from Application.ProductVersion at run time, not from
                // lblVersion's fixed designer text.
                if (lblVersionInfo != null) lblVersionInfo.Text = "الإصدار: " + Application.ProductVersion + " | معرف الجهاز: " + BLL.Managers.LicenseManager.GetHardwareId();
            }
            catch (Exception ex)
            {
                // One exception stops all later steps, so labels not yet reached keep their
                // designer text.
                MessageBox.Show("خطأ في تحميل المعلومات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private async void btnCheckUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button stops a second click from starting another check while this
                // one is awaited.
                btnCheckUpdate.Enabled = false;
                btnCheckUpdate.Text = "جاري الفحص... ⏳";
                
                // The default token means the check cannot be cancelled from here.
                var updateInfo = await BLL.Services.UpdateService.CheckForUpdateAsync(default(System.Threading.CancellationToken));
                
                if (updateInfo.IsUpdateAvailable)
                {
                    using (var updateForm = new UpdateForm(updateInfo))
                    {
                        updateForm.ShowDialog(this);
                    }
                }
                else
                {
                    // No update plus a non-empty ErrorMessage counts as a failed check; an empty
                    // one means the current version is the newest.
                    if (!string.IsNullOrEmpty(updateInfo.ErrorMessage))
                    {
                        MessageBox.Show($"تعذر التحقق من التحديثات:\n{updateInfo.ErrorMessage}\n\nيرجى التأكد من توفر اتصال بالإنترنت.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show($"أنت تستخدم أحدث إصدار من البرنامج ({updateInfo.CurrentVersion}).\nلا توجد تحديثات جديدة حالياً.", "التحقق من التحديثات", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so this catch keeps exceptions from escaping to the
                // UI thread.
                MessageBox.Show($"حدث خطأ أثناء فحص التحديثات: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                btnCheckUpdate.Enabled = true;
                // Restores the designer's original caption; keep both texts the same.
                btnCheckUpdate.Text = "التحقق من التحديثات 🔄";
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
