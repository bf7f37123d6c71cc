/*
 * Lets a user with the "ViewSettings" permission view and edit the restaurant's stored settings,
 * reading and writing them key by key through a SettingsRepository. On load it fills the printer
 * and font lists first, then reads the stored values, because stored printer and font names are
 * selected only if they already appear in those lists. Flags are stored as the text "1" or "0" and
 * drive the checkboxes. Loyalty numbers are applied only when they parse and are positive;
 * otherwise the designer defaults stay. Saving writes every field, updates StyleHelper's font and
 * restyles this form alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.DAL;
using System.Drawing.Printing;
using System.IO;
using FastFoodSystem.UI.Helpers;
using FastFoodSystem.BLL;

namespace FastFoodSystem.UI.Forms
{
    public partial class SettingsForm : Form
    {
        private const string ConfigFile = "db_config.txt";
        /// <summary>
        /// Shared by the load and save paths and created once in the constructor.
        /// </summary>
        private readonly SettingsRepository _settingsRepo;

        public SettingsForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _settingsRepo = new SettingsRepository();
            btnBrowseLogo.BackColor = Color.BlueViolet;
            btnBrowseLogo.ForeColor = Color.White;
            btnAbout.BackColor = Color.Teal;
            btnAbout.ForeColor = Color.White;
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            using (var aboutForm = new AboutForm())
            {
                aboutForm.ShowDialog();
            }
        }

        private void btnThemeSelector_Click(object sender, EventArgs e)
        {
            using (var themeForm = new ThemeSelectorForm())
            {
                themeForm.ShowDialog();
            }
        }

        private void btnInvoiceSettings_Click(object sender, EventArgs e)
        {
            // The dialog starts from the stored settings (InvoicePrinter.GetDefaultSettings). An OK
            // result is stored: the company lines under the keys this form edits, whose boxes
            // follow, and the rest under Invoice* keys.
            using (var invoiceSettingsForm = new InvoiceSettingsForm(null))
            {
                if (invoiceSettingsForm.ShowDialog() == DialogResult.OK)
                {
                    var invoice = invoiceSettingsForm.Settings;
                    _settingsRepo.SaveSetting("CompanyName", txtCompanyName.Text = invoice.CompanyName);
                    _settingsRepo.SaveSetting("CompanyAddress", txtAddress.Text = invoice.Address);
                    _settingsRepo.SaveSetting("CompanyPhone", txtPhone.Text = invoice.Phone);
                    _settingsRepo.SaveSetting("ReceiptFooterNote", txtFooterNote.Text = invoice.Footer);
                    _settingsRepo.SaveSetting("InvoiceCompanyNameEn", invoice.CompanyNameEn);
                    _settingsRepo.SaveSetting("InvoiceEmail", invoice.Email);
                    _settingsRepo.SaveSetting("InvoiceTaxNumber", invoice.TaxNumber);
                    _settingsRepo.SaveSetting("InvoicePaperSize", ((int)invoice.PaperSize).ToString());
                    _settingsRepo.SaveSetting("InvoiceShowLogo", invoice.ShowLogo ? "1" : "0");
                    _settingsRepo.SaveSetting("InvoiceShowBarcode", invoice.ShowBarcode ? "1" : "0");
                    _settingsRepo.SaveSetting("InvoiceShowTaxDetails", invoice.ShowTaxDetails ? "1" : "0");
                    MessageBox.Show("تم حفظ إعدادات الفاتورة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // حماية الصفحة
            if (!PermissionManager.CanView("ViewSettings"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
                return;
            }
            base.OnLoad(e);
            // The order matters: LoadGeneralSettings selects a stored printer or font only when
            // that name is already in its list.
            LoadPrinters();
            LoadFonts();
            LoadGeneralSettings();
        }

        private void LoadFonts()
        {
            foreach (var family in System.Drawing.FontFamily.Families)
            {
                cmbFontName.Items.Add(family.Name);
            }
            
            // A font is selected whenever at least one family is installed: the default font if it
            // is listed, otherwise the first entry.
            if (cmbFontName.Items.Contains(StyleHelper.DefaultFontName))
            {
                cmbFontName.SelectedItem = StyleHelper.DefaultFontName;
            }
            else if (cmbFontName.Items.Count > 0)
            {
                cmbFontName.SelectedIndex = 0;
            }
        }

        private void LoadPrinters()
        {
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                cmbPrinters.Items.Add(printer);
            }
        }

        private void LoadGeneralSettings()
        {
            string error;
            // If the connection test fails, every control keeps its designer default and the error
            // text is not used.
            if (DatabaseHelper.TestConnection(out error))
            {
                txtCompanyName.Text = _settingsRepo.GetSetting("CompanyName");
                txtAddress.Text = _settingsRepo.GetSetting("CompanyAddress");
                txtPhone.Text = _settingsRepo.GetSetting("CompanyPhone");
                var logoPath = _settingsRepo.GetLogoPath();
                txtFooterNote.Text = _settingsRepo.GetSetting("ReceiptFooterNote");

                var selectedPrinter = _settingsRepo.GetSetting("PrinterName");
                // A stored printer that is not installed here leaves nothing selected, so a later
                // save writes whatever cmbPrinters.Text holds, which may be empty.
                if (!string.IsNullOrEmpty(selectedPrinter) && cmbPrinters.Items.Contains(selectedPrinter))
                {
                    cmbPrinters.SelectedItem = selectedPrinter;
                }

                var autoPrint = _settingsRepo.GetSetting("AutoPrint");
                // Any value other than exactly "1", null included, leaves the box unchecked.
                chkAutoPrint.Checked = (autoPrint == "1");

                if (!string.IsNullOrEmpty(logoPath) && System.IO.File.Exists(logoPath))
                {
                    try
                    {
                        // FileShare.ReadWrite lets the read go ahead even if another handle has
                        // the file open for writing.
                        using (var fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                        {
                            picLogo.Image = new Bitmap(fs);
                        }
                    }
                    catch
                    {
                        picLogo.ImageLocation = logoPath;
                    }
                    // ImageLocation is set on both outcomes, and btnSave_Click stores the logo
                    // path from ImageLocation.
                    picLogo.ImageLocation = logoPath;
                }

                // Load Loyalty Settings
                if (decimal.TryParse(_settingsRepo.GetSetting("LoyaltyRate"), out decimal rate) && rate > 0)
                {
                    numLoyaltyRate.Value = rate;
                }

                var loyaltyEnabled = _settingsRepo.GetSetting("LoyaltyEnabled");
                chkLoyaltyEnabled.Checked = (loyaltyEnabled == "1");

                if (decimal.TryParse(_settingsRepo.GetSetting("LoyaltyPointsValue"), out decimal ptsValue) && ptsValue > 0)
                {
                    numLoyaltyPointsValue.Value = ptsValue;
                }

                if (!string.IsNullOrEmpty(StyleHelper.DefaultFontName) && cmbFontName.Items.Contains(StyleHelper.DefaultFontName))
                {
                    cmbFontName.SelectedItem = StyleHelper.DefaultFontName;
                }
                // numFontSize accepts 6 to 24; a default size outside that range makes this
                // assignment throw.
                numFontSize.Value = (decimal)StyleHelper.DefaultFontSize;

                var requirePass = _settingsRepo.GetSetting("RequireCashierClosePassword");
                chkRequireCashierClosePassword.Checked = (requirePass == "1");
            }
        }

        private void btnBrowseLogo_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var logoDir = Path.Combine(Application.StartupPath, "Resources", "Images");
                    if (!Directory.Exists(logoDir))
                    {
                        Directory.CreateDirectory(logoDir);
                    }

                    // Ticks give each pick a new name that keeps the source extension, so logo.png
                    // becomes Logo_<ticks>.png under Resources\Images. Earlier copies are left in
                    // place.
                    var fileName = $"Logo_{DateTime.Now.Ticks}{Path.GetExtension(ofd.FileName)}";
                    var destPath = Path.Combine(logoDir, fileName);
                    
                    try
                    {
                        File.Copy(ofd.FileName, destPath, true);
                        // Only the preview changes here; nothing reaches the database until Save.
                        picLogo.ImageLocation = destPath;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("فشل تحميل الصورة: " + ex.Message);
                    }
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                _settingsRepo.SaveSetting("CompanyName", txtCompanyName.Text);
                _settingsRepo.SaveSetting("CompanyAddress", txtAddress.Text);
                _settingsRepo.SaveSetting("CompanyPhone", txtPhone.Text);
                // Text is used rather than SelectedItem, so a name typed into the editable combo
                // is saved exactly as typed.
                _settingsRepo.SaveSetting("PrinterName", cmbPrinters.Text);
                _settingsRepo.SaveSetting("AutoPrint", chkAutoPrint.Checked ? "1" : "0");
                _settingsRepo.SaveSetting("ReceiptFooterNote", txtFooterNote.Text);

                // Loyalty values are formatted and later parsed with the current culture, so under
                // a comma-decimal culture 0.5 is written as "0,5". AppFontSize below uses the
                // invariant culture.
                _settingsRepo.SaveSetting("LoyaltyRate", numLoyaltyRate.Value.ToString());
                _settingsRepo.SaveSetting("LoyaltyEnabled", chkLoyaltyEnabled.Checked ? "1" : "0");
                _settingsRepo.SaveSetting("LoyaltyPointsValue", numLoyaltyPointsValue.Value.ToString());

                _settingsRepo.SaveSetting("RequireCashierClosePassword", chkRequireCashierClosePassword.Checked ? "1" : "0");

                // When ImageLocation is null, the stored LogoPath is left unchanged.
                if (picLogo.ImageLocation != null)
                {
                    _settingsRepo.SaveSetting("LogoPath", picLogo.ImageLocation);
                }

                // If no font is selected, the null-conditional passes null to SaveSetting.
                _settingsRepo.SaveSetting("AppFontName", cmbFontName.SelectedItem?.ToString());
                _settingsRepo.SaveSetting("AppFontSize", numFontSize.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

                StyleHelper.DefaultFontName = cmbFontName.SelectedItem?.ToString();
                StyleHelper.DefaultFontSize = (float)numFontSize.Value;

                // Only this form is restyled; other open windows keep their fonts, which is why
                // the message asks for a restart.
                StyleHelper.ApplyFormStyle(this);
                this.Refresh();
                
                MessageBox.Show("تم حفظ الإعدادات بنجاح. يرجى إعادة تشغيل البرنامج لتطبيق التغييرات على كافة النوافذ.", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                
                // Setting DialogResult closes a modal form. An exception earlier keeps the form
                // open, and the keys saved before the failure stay saved.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
