/*
 * Lets staff edit an InvoiceSettings object through a two-tab modal dialog and preview a sample
 * receipt with it. The constructor takes the caller's settings or the defaults and builds every
 * control. LoadSettings then copies the object's values into the controls. SaveSettings copies the
 * control values into a given object: the Save button into that same object, the test-print button
 * into a new one for the preview, so Cancel leaves the object as it was. Callers read the result
 * from Settings when the dialog ends with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class InvoiceSettingsForm : Form
    {
        /// <summary>
        /// The one settings object the dialog reads and writes. When the caller passes one in,
        /// Save changes that same instance; a test print does not.
        /// </summary>
        private InvoiceSettings _settings;

        private TabControl tabControl;
        private TabPage tabCompany;
        private TabPage tabPrint;

        // حقول الشركة
        private TextBox txtCompanyName, txtCompanyNameEn, txtAddress, txtPhone, txtEmail, txtTaxNumber, txtFooter;

        // حقول الطباعة
        private ComboBox cboPaperSize;
        private CheckBox chkShowLogo, chkShowBarcode, chkShowTaxDetails;

        private Button btnSave, btnCancel, btnTestPrint;

        /// <summary>
        /// Returns the same instance that was passed in or created, not a copy.
        /// </summary>
        public InvoiceSettings Settings => _settings;

        /// <summary>
        /// The order matters. The controls must exist before StyleHelper is applied to the form and
        /// before LoadSettings writes into them, or LoadSettings would reach null fields.
        /// </summary>
        public InvoiceSettingsForm(InvoiceSettings settings = null)
        {
            _settings = settings ?? InvoicePrinter.GetDefaultSettings();
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            LoadSettings();
        }

        /// <summary>
        /// Sets window properties only. RightToLeft together with RightToLeftLayout mirrors the
        /// layout so the Arabic captions read from the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "إعدادات الفاتورة";
            this.Size = new Size(700, 550);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        /// <summary>
        /// The tab pages are filled before they are added to the TabControl. The buttons sit at y
        /// 460, just below the tab control, which ends at 20 + 420 = 440.
        /// </summary>
        private void InitializeCustomComponents()
        {
            // ========== Tab Control ==========
            tabControl = new TabControl
            {
                Location = new Point(20, 20),
                Size = new Size(640, 420),
                Font = new Font("Segoe UI", 10)
            };

            // ========== تاب معلومات الشركة ==========
            tabCompany = new TabPage("معلومات الشركة") { AutoScroll = true };
            CreateCompanyTab();

            // ========== تاب إعدادات الطباعة ==========
            tabPrint = new TabPage("إعدادات الطباعة");
            CreatePrintTab();

            tabControl.TabPages.Add(tabCompany);
            tabControl.TabPages.Add(tabPrint);

            // ========== الأزرار ==========
            btnSave = new Button
            {
                Text = "حفظ",
                Location = new Point(550, 460),
                Size = new Size(100, 35),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.Click += BtnSave_Click;

            btnCancel = new Button
            {
                Text = "إلغاء",
                Location = new Point(440, 460),
                Size = new Size(100, 35),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnCancel.FlatAppearance.BorderSize = 0;
            // Closes without setting DialogResult. A form shown with ShowDialog that closes this
            // way reports Cancel, so a caller checking for OK skips reading Settings.
            btnCancel.Click += (s, e) => this.Close();

            btnTestPrint = new Button
            {
                Text = "طباعة تجريبية",
                Location = new Point(300, 460),
                Size = new Size(130, 35),
                BackColor = Color.FromArgb(52, 152, 219),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnTestPrint.FlatAppearance.BorderSize = 0;
            btnTestPrint.Click += BtnTestPrint_Click;

            this.Controls.AddRange(new Control[] { tabControl, btnSave, btnCancel, btnTestPrint });
        }

        /// <summary>
        /// Each row places a label at y and its text box 25 pixels lower, then moves y down by 70.
        /// This gives label rows at 20, 90, 160, 230, 300 and 370.
        /// </summary>
        private void CreateCompanyTab()
        {
            int y = 20;

            tabCompany.Controls.Add(CreateLabel("اسم الشركة (عربي):", 20, y));
            txtCompanyName = CreateTextBox(20, y + 25, 580);
            tabCompany.Controls.Add(txtCompanyName);

            y += 70;
            tabCompany.Controls.Add(CreateLabel("اسم الشركة (إنجليزي):", 20, y));
            txtCompanyNameEn = CreateTextBox(20, y + 25, 580);
            tabCompany.Controls.Add(txtCompanyNameEn);

            y += 70;
            tabCompany.Controls.Add(CreateLabel("العنوان:", 20, y));
            txtAddress = CreateTextBox(20, y + 25, 580);
            tabCompany.Controls.Add(txtAddress);

            y += 70;
            // Phone and email share one row. Two 280-wide boxes at x 20 and x 320 together span 20
            // to 600, the same extent as the 580-wide boxes.
            tabCompany.Controls.Add(CreateLabel("الهاتف:", 20, y));
            txtPhone = CreateTextBox(20, y + 25, 280);
            tabCompany.Controls.Add(txtPhone);

            tabCompany.Controls.Add(CreateLabel("البريد الإلكتروني:", 320, y));
            txtEmail = CreateTextBox(320, y + 25, 280);
            tabCompany.Controls.Add(txtEmail);

            y += 70;
            tabCompany.Controls.Add(CreateLabel("الرقم الضريبي:", 20, y));
            txtTaxNumber = CreateTextBox(20, y + 25, 580);
            tabCompany.Controls.Add(txtTaxNumber);

            y += 70;
            tabCompany.Controls.Add(CreateLabel("نص التذييل:", 20, y));
            txtFooter = CreateTextBox(20, y + 25, 580);
            // Multiline must be set before Height, because a single-line TextBox keeps a height
            // fixed by its font and ignores the assignment.
            txtFooter.Multiline = true;
            txtFooter.Height = 60;
            tabCompany.Controls.Add(txtFooter);
        }

        /// <summary>
        /// The combo's label is at y 20 and the combo at 45. The check boxes follow at 100, 140 and
        /// 180, and the note at 240.
        /// </summary>
        private void CreatePrintTab()
        {
            int y = 20;

            tabPrint.Controls.Add(CreateLabel("حجم الورق:", 20, y));
            cboPaperSize = new ComboBox
            {
                Location = new Point(20, y + 25),
                Size = new Size(300, 30),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            // The item order is the mapping to InvoiceSize. LoadSettings and SaveSettings cast
            // between the enum and SelectedIndex, so indexes 0, 1 and 2 must line up with the
            // enum's numeric values. Reordering or inserting items here changes which size gets
            // saved.
            cboPaperSize.Items.AddRange(new object[] { "A4 (210 x 297 mm)", "طابعة حرارية 80 مم", "طابعة حرارية 58 مم" });
            tabPrint.Controls.Add(cboPaperSize);

            y += 80;
            // The starting value Checked = true is always overwritten by LoadSettings during
            // construction.
            chkShowLogo = new CheckBox
            {
                Text = "إظهار الشعار",
                Location = new Point(20, y),
                Size = new Size(300, 30),
                Font = new Font("Segoe UI", 11),
                Checked = true
            };
            tabPrint.Controls.Add(chkShowLogo);

            y += 40;
            chkShowBarcode = new CheckBox
            {
                Text = "إظهار الباركود",
                Location = new Point(20, y),
                Size = new Size(300, 30),
                Font = new Font("Segoe UI", 11),
                Checked = true
            };
            tabPrint.Controls.Add(chkShowBarcode);

            y += 40;
            chkShowTaxDetails = new CheckBox
            {
                Text = "إظهار تفاصيل الضريبة",
                Location = new Point(20, y),
                Size = new Size(300, 30),
                Font = new Font("Segoe UI", 11),
                Checked = true
            };
            tabPrint.Controls.Add(chkShowTaxDetails);

            y += 60;
            var lblNote = new Label
            {
                Text = "💡 ملاحظة: يفضل استخدام الطابعة الحرارية 80 مم للفواتير اليومية",
                Location = new Point(20, y),
                Size = new Size(580, 60),
                Font = new Font("Segoe UI", 9),
                ForeColor = Color.FromArgb(100, 100, 100),
                TextAlign = ContentAlignment.TopRight
            };
            tabPrint.Controls.Add(lblNote);
        }

        /// <summary>
        /// Every label gets a fixed 250 by 20 box with text aligned to the right, matching the
        /// right-to-left form.
        /// </summary>
        private Label CreateLabel(string text, int x, int y)
        {
            return new Label
            {
                Text = text,
                Location = new Point(x, y),
                Size = new Size(250, 20),
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                TextAlign = ContentAlignment.TopRight
            };
        }

        /// <summary>
        /// Only the width varies per field. The height of 30 takes effect once Multiline is turned
        /// on, as it is for the footer box.
        /// </summary>
        private TextBox CreateTextBox(int x, int y, int width)
        {
            return new TextBox
            {
                Location = new Point(x, y),
                Size = new Size(width, 30),
                Font = new Font("Segoe UI", 10),
                RightToLeft = RightToLeft.Yes
            };
        }

        /// <summary>
        /// Runs once, from the constructor. If PaperSize has a numeric value below -1 or above 2,
        /// the SelectedIndex assignment throws ArgumentOutOfRangeException, because the combo holds
        /// only three items.
        /// </summary>
        private void LoadSettings()
        {
            // تحميل بيانات الشركة
            txtCompanyName.Text = _settings.CompanyName;
            txtCompanyNameEn.Text = _settings.CompanyNameEn;
            txtAddress.Text = _settings.Address;
            txtPhone.Text = _settings.Phone;
            txtEmail.Text = _settings.Email;
            txtTaxNumber.Text = _settings.TaxNumber;
            txtFooter.Text = _settings.Footer;

            // تحميل إعدادات الطباعة
            cboPaperSize.SelectedIndex = (int)_settings.PaperSize;
            chkShowLogo.Checked = _settings.ShowLogo;
            chkShowBarcode.Checked = _settings.ShowBarcode;
            chkShowTaxDetails.Checked = _settings.ShowTaxDetails;
        }

        /// <summary>
        /// Writes straight into settings and does no validation of its own. Only BtnSave_Click
        /// checks the company name first, so the test-print preview can have an empty name.
        /// </summary>
        private void SaveSettings(InvoiceSettings settings)
        {
            // حفظ بيانات الشركة
            settings.CompanyName = txtCompanyName.Text;
            settings.CompanyNameEn = txtCompanyNameEn.Text;
            settings.Address = txtAddress.Text;
            settings.Phone = txtPhone.Text;
            settings.Email = txtEmail.Text;
            settings.TaxNumber = txtTaxNumber.Text;
            settings.Footer = txtFooter.Text;

            // حفظ إعدادات الطباعة
            settings.PaperSize = (InvoiceSize)cboPaperSize.SelectedIndex;
            settings.ShowLogo = chkShowLogo.Checked;
            settings.ShowBarcode = chkShowBarcode.Checked;
            settings.ShowTaxDetails = chkShowTaxDetails.Checked;
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // Only the Arabic company name is required. If it is blank or whitespace only, the
            // dialog stays open and nothing is saved.
            if (string.IsNullOrWhiteSpace(txtCompanyName.Text))
            {
                MessageBox.Show("الرجاء إدخال اسم الشركة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SaveSettings(_settings);
            // DialogResult is set before Close so the caller sees OK and knows Settings holds the
            // saved values.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void BtnTestPrint_Click(object sender, EventArgs e)
        {
            // The preview uses the values currently on screen rather than the ones loaded when the
            // dialog opened, in its own object, so Cancel still discards them.
            var preview = new InvoiceSettings();
            SaveSettings(preview);

            // إنشاء فاتورة تجريبية
            var testSale = new Models.Sale
            {
                SaleId = 999,
                SaleDate = DateTime.Now,
                TotalAmount = 1500,
                Discount = 100,
                FinalAmount = 1400,
                PaymentMethod = "Cash"
            };

            var testItems = new System.Collections.Generic.List<Models.SaleItem>
            {
                new Models.SaleItem { ProductName = "برغر لحم", Quantity = 2, UnitPrice = 500, Subtotal = 1000 },
                new Models.SaleItem { ProductName = "بطاطا مقلية", Quantity = 1, UnitPrice = 250, Subtotal = 250 },
                new Models.SaleItem { ProductName = "عصير برتقال", Quantity = 1, UnitPrice = 250, Subtotal = 250 }
            };

            // استخدام قيم افتراضية لاسم المستخدم والعميل في المعاينة
            var printer = new InvoicePrinter(testSale, testItems, preview, "مستخدم تجريبي", "عميل تجريبي");
            // The sample sale and items are built only for this call and are not kept by this form
            // afterwards.
            printer.ShowPrintPreview();
        }
    }
}
