/*
 * Collects delivery details in a modal right-to-left dialog and hands them back through public
 * properties once the dialog closes with OK. The constructor builds every control first, then
 * loads customers, drivers and areas, so each loader can rely on its combo box already existing.
 * The customer list is cached once and read by both the picker and the phone lookup. The picker's
 * positions stay in step with that list minus the cash-customer entry. Confirming checks the
 * required fields, saves an unmatched customer, copies the chosen driver and returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class DriverSelectionForm : Form
    {
        private readonly DeliveryRepository _deliveryRepo;
        private readonly CustomerRepository _customerRepo;
        /// <summary>
        /// Cached result of the last customer load; the picker's item positions and the phone
        /// lookup both depend on this exact list and order.
        /// </summary>
        private List<Customer> _customersList;
        private ComboBox _cmbCustomerSearch;
        private TextBox _txtCustomerName;
        private TextBox _txtCustomerPhone;
        private TextBox _txtDeliveryAddress;
        private ComboBox _cmbAreas;
        private NumericUpDown _numDeliveryFee;
        private ComboBox _cmbDrivers;
        private Label _lblDeliveryFee;

        /// <summary>
        /// Null means no driver was chosen; it is set only when the dialog is confirmed.
        /// </summary>
        public int? SelectedDriverId { get; private set; }
        public string SelectedDriverName { get; private set; }
        /// <summary>
        /// These four properties read the controls at the moment of access and trim text, so they
        /// reflect whatever is in the boxes when the caller reads them.
        /// </summary>
        public string CustomerName => _txtCustomerName.Text.Trim();
        public string CustomerPhone => _txtCustomerPhone.Text.Trim();
        public string DeliveryAddress => _txtDeliveryAddress.Text.Trim();
        public decimal DeliveryFee => _numDeliveryFee.Value;

        public DriverSelectionForm()
        {
            _deliveryRepo = new DeliveryRepository();
            _customerRepo = new CustomerRepository();
            _customersList = new List<Customer>();

            // Order matters: the loaders below fill and select items in controls that only exist
            // after InitializeCustomComponents has run.
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            LoadCustomers();
            LoadDrivers();
            LoadAreas();
        }

        private void InitializeComponent()
        {
            this.Text = "اختيار السائق والتوصيل";
            this.Size = new Size(820, 680);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.TopMost = true;
        }

        /// <summary>
        /// TopMost is set again and the form is activated once shown, so the dialog comes up in
        /// front with input focus instead of behind the point-of-sale window.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeCustomComponents()
        {
            // Header Panel
            Panel headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 70,
                BackColor = StyleHelper.Colors.Primary
            };

            Label lblTitle = new Label
            {
                Text = "اختيار السائق وبيانات التوصيل",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 18),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblTitle);
            this.Controls.Add(headerPanel);

            // Running vertical position for the rows; most rows advance by 45 pixels, and the
            // address row by 65 because its multiline box is 55 pixels tall.
            int yPos = 90;

            // 1. Registered Customer Select
            CreateLabel("عميل مسجل:", 20, yPos);
            // DropDownList stops free typing, so SelectedIndex always points at a real item: 0 is
            // the placeholder and every later index maps to a customer.
            _cmbCustomerSearch = new ComboBox
            {
                Location = new Point(160, yPos - 4),
                Size = new Size(520, 28),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            _cmbCustomerSearch.SelectedIndexChanged += CmbCustomerSearch_SelectedIndexChanged;

            yPos += 45;

            // 2. Name
            CreateLabel("اسم العميل *:", 20, yPos);
            _txtCustomerName = CreateTextBox(160, yPos - 4, 300);

            yPos += 45;

            // 3. Phone
            CreateLabel("رقم الهاتف *:", 20, yPos);
            _txtCustomerPhone = CreateTextBox(160, yPos - 4, 300);
            // Typing a phone number can fill in the name and address of a known customer; see
            // TxtCustomerPhone_TextChanged.
            _txtCustomerPhone.TextChanged += TxtCustomerPhone_TextChanged;

            yPos += 45;

            // 4. Address
            CreateLabel("عنوان التوصيل *:", 20, yPos);
            _txtDeliveryAddress = new TextBox
            {
                Location = new Point(160, yPos - 4),
                Size = new Size(520, 55),
                Font = new Font("Segoe UI", 10),
                Multiline = true
            };

            yPos += 65;

            // 5. Delivery Area
            CreateLabel("المنطقة:", 20, yPos);
            _cmbAreas = new ComboBox
            {
                Location = new Point(160, yPos - 4),
                Size = new Size(250, 28),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            _cmbAreas.SelectedIndexChanged += CmbAreas_SelectedIndexChanged;

            Button btnEditAreas = new Button
            {
                Text = "🗺️ تعديل وإدارة المناطق",
                Location = new Point(420, yPos - 5),
                Size = new Size(160, 30),
                BackColor = Color.FromArgb(52, 152, 219),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // After the area editor closes, the areas are reloaded so edits show at once; the
            // reload also reselects the first area and overwrites any fee typed by hand.
            btnEditAreas.Click += (s, e) => {
                using (var manageAreasForm = new DeliveryAreaManagementForm())
                {
                    manageAreasForm.ShowDialog(this);
                    LoadAreas();
                }
            };

            yPos += 45;

            // 6. Delivery Fee
            CreateLabel("رسوم التوصيل:", 20, yPos);
            _numDeliveryFee = new NumericUpDown
            {
                Location = new Point(160, yPos - 4),
                Size = new Size(150, 28),
                Font = new Font("Segoe UI", 10),
                DecimalPlaces = 2,
                Minimum = 0,
                Maximum = 10000,
                Value = 100
            };
            // Any fee change, whether typed or set from an area, refreshes the fee label.
            _numDeliveryFee.ValueChanged += (s, e) => UpdateFeeDisplay();

            yPos += 45;

            // 7. Driver Select
            CreateLabel("السائق المكلف:", 20, yPos);
            _cmbDrivers = new ComboBox
            {
                Location = new Point(160, yPos - 4),
                Size = new Size(350, 28),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };

            Button btnManageDrivers = new Button
            {
                Text = "🚴 إدارة السائقين",
                Location = new Point(520, yPos - 5),
                Size = new Size(130, 30),
                BackColor = Color.FromArgb(52, 73, 94),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // Drivers are reloaded after the management dialog closes, which resets the selection
            // to the first available driver.
            btnManageDrivers.Click += (s, e) => {
                using (var manageForm = new DriverManagementForm())
                {
                    manageForm.ShowDialog(this);
                    LoadDrivers();
                }
            };

            yPos += 55;

            // Fee Display
            _lblDeliveryFee = new Label
            {
                Text = "رسوم التوصيل: 100.00 دج",
                Location = new Point(20, yPos),
                Size = new Size(350, 30),
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                ForeColor = StyleHelper.Colors.Primary
            };

            // Buttons
            Button btnConfirm = new Button
            {
                Text = "تأكيد الطلب",
                Location = new Point(560, yPos),
                Size = new Size(130, 40),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnConfirm.Click += BtnConfirm_Click;

            Button btnCancel = new Button
            {
                Text = "إلغاء",
                Location = new Point(420, yPos),
                Size = new Size(120, 40),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnCancel.Click += (s, e) =>
            {
                // With ShowDialog, setting DialogResult closes the dialog, so no explicit Close is
                // needed here.
                this.DialogResult = DialogResult.Cancel;
            };

            this.Controls.AddRange(new Control[] { _cmbCustomerSearch, _txtCustomerName, _txtCustomerPhone, _txtDeliveryAddress, _cmbAreas, btnEditAreas, _numDeliveryFee, _cmbDrivers, btnManageDrivers, _lblDeliveryFee, btnConfirm, btnCancel });
        }

        /// <summary>
        /// Creates a bold auto-sized label and adds it straight to the form; the caller keeps no
        /// reference because labels never change.
        /// </summary>
        private void CreateLabel(string text, int x, int y)
        {
            Label lbl = new Label
            {
                Text = text,
                Location = new Point(x, y),
                AutoSize = true,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            this.Controls.Add(lbl);
        }

        /// <summary>
        /// Builds a 26-pixel-high text box at the given spot, adds it to the form and returns it so
        /// the caller can keep it in a field.
        /// </summary>
        private TextBox CreateTextBox(int x, int y, int width)
        {
            TextBox txt = new TextBox
            {
                Location = new Point(x, y),
                Size = new Size(width, 26),
                Font = new Font("Segoe UI", 10)
            };
            this.Controls.Add(txt);
            return txt;
        }

        private void LoadCustomers()
        {
            try
            {
                // A null result from the repository becomes an empty list, so later lookups never
                // have to test for null.
                _customersList = _customerRepo.GetAllCustomers() ?? new List<Customer>();
                _cmbCustomerSearch.Items.Clear();
                // Index 0 is a placeholder, so every customer item sits one position after its
                // place in the filtered list.
                _cmbCustomerSearch.Items.Add("-- اختر عميل مسجل لتعبئة البيانات تلقائياً --");

                foreach (var cust in _customersList)
                {
                    // The cash-customer entry is skipped here.
                    // CmbCustomerSearch_SelectedIndexChanged and the phone lookup apply the same
                    // name test, which keeps positions aligned.
                    if (!string.Equals(cust.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase))
                    {
                        // The label shows the name, adds the phone when present, then the address
                        // in brackets, for example "Ali - 0555123456 (Main St)".
                        string display = string.IsNullOrWhiteSpace(cust.Phone) ? cust.Name : $"{cust.Name} - {cust.Phone}";
                        if (!string.IsNullOrWhiteSpace(cust.Address))
                        {
                            display += $" ({cust.Address})";
                        }
                        _cmbCustomerSearch.Items.Add(display);
                    }
                }
                _cmbCustomerSearch.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, $"خطأ في تحميل العملاء: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CmbCustomerSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the placeholder, and choosing it leaves the fields untouched.
            if (_cmbCustomerSearch.SelectedIndex > 0)
            {
                // The filter is rebuilt with the same name test as LoadCustomers so positions
                // match. For a cached list [A, cash, B], the picker shows [placeholder, A, B], and
                // picking index 2 gives filtered[1], which is B.
                var filteredList = _customersList.Where(c => !string.Equals(c.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase)).ToList();
                int index = _cmbCustomerSearch.SelectedIndex - 1;
                if (index >= 0 && index < filteredList.Count)
                {
                    var selectedCust = filteredList[index];
                    _txtCustomerName.Text = selectedCust.Name;
                    // Setting the phone fires TxtCustomerPhone_TextChanged; since the name is
                    // already filled, that handler leaves it alone.
                    _txtCustomerPhone.Text = selectedCust.Phone ?? "";
                    _txtDeliveryAddress.Text = selectedCust.Address ?? "";
                }
            }
        }

        private void TxtCustomerPhone_TextChanged(object sender, EventArgs e)
        {
            string phone = _txtCustomerPhone.Text.Trim();
            // The lookup waits until at least eight trimmed characters are typed, so short partial
            // numbers do not match anyone.
            if (phone.Length >= 8 && _customersList != null)
            {
                // Stored phones are trimmed before comparing and the match is exact, so "0555 123"
                // will not match "0555123".
                var existing = _customersList.FirstOrDefault(c => !string.IsNullOrEmpty(c.Phone) && c.Phone.Trim() == phone && !string.Equals(c.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase));
                if (existing != null)
                {
                    // Only empty fields are filled, so a name or address the user already typed is
                    // never overwritten.
                    if (string.IsNullOrWhiteSpace(_txtCustomerName.Text))
                    {
                        _txtCustomerName.Text = existing.Name;
                    }
                    if (string.IsNullOrWhiteSpace(_txtDeliveryAddress.Text) && !string.IsNullOrWhiteSpace(existing.Address))
                    {
                        _txtDeliveryAddress.Text = existing.Address;
                    }
                }
            }
        }

        private void LoadDrivers()
        {
            try
            {
                var drivers = _deliveryRepo.GetAvailableDrivers();
                // The data source is cleared first because Windows Forms does not allow Items to
                // be changed while a DataSource is bound.
                _cmbDrivers.DataSource = null;
                _cmbDrivers.Items.Clear();
                // DisplayMember and ValueMember name the DeliveryDriver properties;
                // BtnConfirm_Click reads the selected item back as a DeliveryDriver.
                _cmbDrivers.DisplayMember = "DriverName";
                _cmbDrivers.ValueMember = "DriverId";
                _cmbDrivers.DataSource = drivers;

                // With no drivers, the combo stays empty and confirming records no driver instead
                // of blocking the order.
                if (drivers.Count > 0)
                {
                    _cmbDrivers.SelectedIndex = 0;
                }
                else
                {
                    MessageBox.Show(this, "لا يوجد سائقون متاحون حالياً. يمكنك تعيين السائق لاحقاً من شاشة إدارة التوصيل.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, $"خطأ في تحميل السائقين: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoadAreas()
        {
            try
            {
                var areas = _deliveryRepo.GetActiveAreas();
                // Unbinding before Items.Clear follows the same binding rule as in LoadDrivers.
                _cmbAreas.DataSource = null;
                _cmbAreas.Items.Clear();
                _cmbAreas.DisplayMember = "AreaName";
                _cmbAreas.ValueMember = "AreaId";
                _cmbAreas.DataSource = areas;

                if (areas.Count > 0)
                {
                    _cmbAreas.SelectedIndex = 0;
                    // The fee is set from the first area explicitly as well as through the
                    // selection event. Setting Value throws if an area's fee lies outside 0–10000,
                    // and the catch below reports it.
                    _numDeliveryFee.Value = areas[0].DeliveryFee;
                }
                // Runs even when there are no areas, so the label matches the current fee.
                UpdateFeeDisplay();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, $"خطأ في تحميل المناطق: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CmbAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The pattern test ignores the event during rebinding, when SelectedItem may be null.
            if (_cmbAreas.SelectedItem is DeliveryArea area)
            {
                _numDeliveryFee.Value = area.DeliveryFee;
                UpdateFeeDisplay();
            }
        }

        private void UpdateFeeDisplay()
        {
            // F2 always shows two decimals, so a fee of 150 reads as 150.00.
            _lblDeliveryFee.Text = $"رسوم التوصيل: {_numDeliveryFee.Value:F2} دج";
        }

        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            // Fields are checked in form order, and the first empty one gets focus so the user
            // lands on what is missing.
            if (string.IsNullOrWhiteSpace(_txtCustomerName.Text))
            {
                MessageBox.Show(this, "الرجاء إدخال اسم العميل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtCustomerName.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(_txtCustomerPhone.Text))
            {
                MessageBox.Show(this, "الرجاء إدخال رقم الهاتف", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtCustomerPhone.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(_txtDeliveryAddress.Text))
            {
                MessageBox.Show(this, "الرجاء إدخال عنوان التوصيل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtDeliveryAddress.Focus();
                return;
            }

            // حفظ العميل الجديد تلقائياً في جدول customers بقاعدة البيانات
            try
            {
                string name = _txtCustomerName.Text.Trim();
                string phone = _txtCustomerPhone.Text.Trim();
                string address = _txtDeliveryAddress.Text.Trim();

                // A customer counts as known if either the phone matches exactly or the name
                // matches ignoring case. A new phone under an existing name is therefore not
                // saved, and neither is a new name with an existing phone.
                bool isRegistered = _customersList != null && _customersList.Any(c =>
                    (!string.IsNullOrEmpty(phone) && c.Phone == phone) ||
                    c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

                // The name was already checked as non-empty above, so in practice only the
                // isRegistered result decides here.
                if (!isRegistered && !string.IsNullOrWhiteSpace(name))
                {
                    // عميل جديد: نضيفه إلى قاعدة البيانات
                    var newCustomer = new Customer
                    {
                        Name = name,
                        Phone = phone,
                        Address = address,
                        Balance = 0,
                        Points = 0
                    };
                    // The cached list is not updated after saving, so a second confirm in the same
                    // dialog would try to add this customer again.
                    _customerRepo.AddCustomer(newCustomer);
                }
            }
            catch
            {
                // في حال فشل الحفظ لا نعطل مسار إتمام التوصيل
            }

            // SelectedItem is null when no drivers were loaded, which leads to the no-driver
            // branch.
            var selectedDriver = _cmbDrivers.SelectedItem as DeliveryDriver;
            if (selectedDriver != null)
            {
                SelectedDriverId = selectedDriver.DriverId;
                SelectedDriverName = selectedDriver.DriverName;
            }
            else
            {
                SelectedDriverId = null;
                // The caller gets a null id plus a display name for the unassigned case, so it can
                // show something without checking the id.
                SelectedDriverName = "بدون سائق";
            }

            // The caller should test for OK before reading the properties, because a cancelled
            // dialog leaves the driver properties unset.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
