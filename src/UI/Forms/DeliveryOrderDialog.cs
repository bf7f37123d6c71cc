/*
 * Shows a dialog window where staff fill in or change one delivery order and write it through the
 * delivery repository. The constructor builds every control, then loads customers, active areas
 * and drivers into three lists and their matching combo boxes, and only then, in edit mode, copies
 * the given order into the controls. Picking a customer, typing a known phone number or choosing
 * an area fills other fields through event handlers. Every amount change refreshes the total
 * label. Saving checks the three required text fields and adds the customer when the phone is not
 * on record. It then updates the passed-in order or inserts a new one.
 */
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FastFoodSystem.UI.Forms
{
    /// <summary>
    /// One instance serves both create and edit, fixed by whether an order was passed to the
    /// constructor; the caller can read DialogResult.OK after a successful save.
    /// </summary>
    public class DeliveryOrderDialog : Form
    {
        private readonly DeliveryRepository _deliveryRepo;
        private readonly CustomerRepository _customerRepo;
        /// <summary>
        /// The caller's order object; in edit mode the save handler writes the form values straight
        /// into it before calling UpdateDeliveryOrder, so the caller's instance changes even if
        /// that update then throws.
        /// </summary>
        private readonly DeliveryOrder _existingOrder;
        /// <summary>
        /// Set in the constructor before any control is built, because the window title, header
        /// text and save button label all read it.
        /// </summary>
        private readonly bool _isEdit;

        /// <summary>
        /// Index 0 is a placeholder; any other index i shows _allCustomers[i - 1], so the items
        /// must be rebuilt whenever that list changes.
        /// </summary>
        private ComboBox _cmbCustomerSearch;
        private TextBox _txtName, _txtPhone, _txtAddress;
        private ComboBox _cmbArea, _cmbDriver;
        private NumericUpDown _numOrderAmount, _numDeliveryFee;
        private Label _lblTotalValue;
        private ComboBox _cmbStatus, _cmbPaymentMethod;
        private CheckBox _chkIsPaid;
        private TextBox _txtNotes;

        /// <summary>
        /// Each list holds the rows behind one combo box in the same order, shifted by one for the
        /// placeholder item; a list stays null if LoadData fails before reaching it, which is why
        /// the handlers check for null.
        /// </summary>
        private System.Collections.Generic.List<Customer> _allCustomers;
        private System.Collections.Generic.List<DeliveryArea> _areas;
        private System.Collections.Generic.List<DeliveryDriver> _drivers;

        /// <summary>
        /// Passing null opens a blank create form; passing an order opens edit mode. The call order
        /// matters: controls must exist before LoadData fills them, and PopulateExistingOrder needs
        /// the area and driver lists that LoadData builds.
        /// </summary>
        public DeliveryOrderDialog(DeliveryOrder existingOrder = null)
        {
            _existingOrder = existingOrder;
            _isEdit = existingOrder != null;
            _deliveryRepo = new DeliveryRepository();
            _customerRepo = new CustomerRepository();

            InitializeForm();
            InitializeControls();
            StyleHelper.ApplyFormStyle(this);
            LoadData();

            if (_isEdit)
            {
                PopulateExistingOrder();
            }
        }

        /// <summary>
        /// Sets window properties only; no child controls exist yet when this runs.
        /// </summary>
        private void InitializeForm()
        {
            Text = _isEdit ? $"تعديل طلب التوصيل #{_existingOrder.DeliveryOrderId}" : "إنشاء طلب توصيل جديد";
            Size = new Size(650, 720);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = Color.White;
            TopMost = true;
        }

        /// <summary>
        /// Runs when the window first becomes visible; it sets TopMost again and asks for
        /// activation so the dialog comes up in front and focused.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            TopMost = true;
            BringToFront();
            Activate();
        }

        /// <summary>
        /// Builds a docked header, a scrolling body and a docked button bar. Body controls are
        /// placed at absolute coordinates with y as a running cursor; each row adds its height plus
        /// a gap to y, so a row inserted at some point pushes every later row down by whatever it
        /// adds.
        /// </summary>
        private void InitializeControls()
        {
            Panel pnlHeader = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = StyleHelper.Colors.Primary };
            Label lblTitle = new Label
            {
                Text = _isEdit ? $"✏️  تعديل طلب التوصيل #{_existingOrder.DeliveryOrderId}" : "🚚  طلب توصيل جديد",
                Font = new Font("Segoe UI", 15F, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 15),
                AutoSize = true
            };
            pnlHeader.Controls.Add(lblTitle);
            Controls.Add(pnlHeader);

            Panel pnlBody = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(25, 15, 25, 15) };
            int y = 15;

            // Half-width fields use this width; a pair at x = 25 and x = 325 fills the 570-pixel
            // row with a 30-pixel gap, since 25 + 270 = 295 and 325 + 270 = 595 = 25 + 570.
            int cardW = 270;

            // 1. Pre-populate/Search Section
            Label lblSearchTitle = new Label
            {
                Text = "🔍 بحث واختيار عميل مسجل (اختياري لتعبئة سريعة):",
                Location = new Point(25, y),
                Size = new Size(570, 22),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(41, 128, 185)
            };
            pnlBody.Controls.Add(lblSearchTitle);
            y += 24;

            _cmbCustomerSearch = new ComboBox
            {
                Location = new Point(25, y),
                Size = new Size(570, 32),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            _cmbCustomerSearch.SelectedIndexChanged += CmbCustomerSearch_SelectedIndexChanged;
            pnlBody.Controls.Add(_cmbCustomerSearch);
            y += 38;

            // 2. Name and Phone
            Label lblNameTitle = new Label { Text = "اسم العميل *:", Location = new Point(25, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            Label lblPhoneTitle = new Label { Text = "رقم الهاتف *:", Location = new Point(325, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblNameTitle);
            pnlBody.Controls.Add(lblPhoneTitle);
            y += 22;

            _txtName = new TextBox { Location = new Point(25, y), Size = new Size(cardW, 32), Font = new Font("Segoe UI", 10F) };
            _txtPhone = new TextBox { Location = new Point(325, y), Size = new Size(cardW, 32), Font = new Font("Segoe UI", 10F) };
            // Typing a phone can fill the name and address from a known customer; see
            // TxtPhone_TextChanged.
            _txtPhone.TextChanged += TxtPhone_TextChanged;
            pnlBody.Controls.Add(_txtName);
            pnlBody.Controls.Add(_txtPhone);
            y += 38;

            // 3. Address
            Label lblAddressTitle = new Label { Text = "عنوان التوصيل التفصيلي *:", Location = new Point(25, y), Size = new Size(570, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblAddressTitle);
            y += 22;

            _txtAddress = new TextBox { Location = new Point(25, y), Size = new Size(570, 32), Font = new Font("Segoe UI", 10F) };
            pnlBody.Controls.Add(_txtAddress);
            y += 38;

            // 4. Area and Driver
            Label lblAreaTitle = new Label { Text = "منطقة التوصيل:", Location = new Point(325, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            Label lblDriverTitle = new Label { Text = "السائق المكلّف:", Location = new Point(25, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblAreaTitle);
            pnlBody.Controls.Add(lblDriverTitle);
            y += 22;

            _cmbArea = new ComboBox
            {
                Location = new Point(325, y),
                Size = new Size(cardW, 32),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            // Choosing an area copies its fee into the fee field, replacing whatever value was
            // there.
            _cmbArea.SelectedIndexChanged += CmbArea_SelectedIndexChanged;

            _cmbDriver = new ComboBox
            {
                Location = new Point(25, y),
                Size = new Size(cardW, 32),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            pnlBody.Controls.Add(_cmbArea);
            pnlBody.Controls.Add(_cmbDriver);
            y += 38;

            // 5. Pricing
            Label lblAmountTitle = new Label { Text = "قيمة الطلب (د.ج) *:", Location = new Point(325, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            Label lblFeeTitle = new Label { Text = "رسوم التوصيل (د.ج):", Location = new Point(25, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblAmountTitle);
            pnlBody.Controls.Add(lblFeeTitle);
            y += 22;

            // Minimum stays at the default of 0; assigning Value from code outside 0 to Maximum
            // throws ArgumentOutOfRangeException, which applies to PopulateExistingOrder and the
            // area handler.
            _numOrderAmount = new NumericUpDown
            {
                Location = new Point(325, y),
                Size = new Size(cardW, 32),
                Font = new Font("Segoe UI", 10F),
                DecimalPlaces = 2,
                Maximum = 1000000,
                Value = 0
            };
            _numOrderAmount.ValueChanged += (s, e) => UpdateTotalDisplay();

            _numDeliveryFee = new NumericUpDown
            {
                Location = new Point(25, y),
                Size = new Size(cardW, 32),
                Font = new Font("Segoe UI", 10F),
                DecimalPlaces = 2,
                Maximum = 100000,
                Value = 0
            };
            _numDeliveryFee.ValueChanged += (s, e) => UpdateTotalDisplay();

            pnlBody.Controls.Add(_numOrderAmount);
            pnlBody.Controls.Add(_numDeliveryFee);
            y += 40;

            Panel pnlTotalBox = new Panel
            {
                Location = new Point(25, y),
                Size = new Size(570, 45),
                BackColor = Color.FromArgb(240, 253, 244),
                BorderStyle = BorderStyle.FixedSingle
            };
            Label lblTotalLabel = new Label
            {
                Text = "الإجمالي المستحق:",
                Location = new Point(410, 10),
                Size = new Size(140, 25),
                Font = new Font("Segoe UI", 11F, FontStyle.Bold),
                ForeColor = Color.FromArgb(22, 101, 52)
            };
            // Starts at zero and changes only through UpdateTotalDisplay.
            _lblTotalValue = new Label
            {
                Text = "0.00 د.ج",
                Location = new Point(15, 8),
                Size = new Size(380, 28),
                Font = new Font("Segoe UI", 13F, FontStyle.Bold),
                ForeColor = Color.FromArgb(22, 101, 52),
                TextAlign = ContentAlignment.MiddleLeft
            };
            pnlTotalBox.Controls.Add(lblTotalLabel);
            pnlTotalBox.Controls.Add(_lblTotalValue);
            pnlBody.Controls.Add(pnlTotalBox);
            y += 55;

            // 6. Status and Payment Method
            Label lblStatusTitle = new Label { Text = "حالة الطلب:", Location = new Point(325, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            Label lblPaymentTitle = new Label { Text = "طريقة الدفع:", Location = new Point(25, y), Size = new Size(cardW, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblStatusTitle);
            pnlBody.Controls.Add(lblPaymentTitle);
            y += 22;

            _cmbStatus = new ComboBox
            {
                Location = new Point(325, y),
                Size = new Size(cardW, 32),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            // The item positions are the status values: the save handler casts SelectedIndex to
            // DeliveryStatus and PopulateExistingOrder casts back, so these six entries must stay
            // in the enum's numeric order.
            _cmbStatus.Items.AddRange(new object[] { "في الانتظار (Pending)", "قيد التحضير (Preparing)", "جاهز للتوصيل (Ready)", "في الطريق (OutForDelivery)", "تم التوصيل (Delivered)", "ملغي (Cancelled)" });
            _cmbStatus.SelectedIndex = 0;

            _cmbPaymentMethod = new ComboBox
            {
                Location = new Point(25, y),
                Size = new Size(cardW, 32),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            // Positions 0, 1 and 2 stand for the stored strings Cash, Card and Online, both in
            // PopulateExistingOrder and in the save switch.
            _cmbPaymentMethod.Items.AddRange(new object[] { "نقداً (Cash)", "بطاقة بنكية (Card)", "دفع إلكتروني (Online)" });
            _cmbPaymentMethod.SelectedIndex = 0;
            pnlBody.Controls.Add(_cmbStatus);
            pnlBody.Controls.Add(_cmbPaymentMethod);
            y += 38;

            // 7. Is Paid
            _chkIsPaid = new CheckBox
            {
                Text = "تم استلام المبلغ (مدفوع)",
                Location = new Point(325, y),
                Size = new Size(cardW, 25),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(46, 117, 89)
            };
            pnlBody.Controls.Add(_chkIsPaid);
            y += 32;

            // 8. Notes
            Label lblNotesTitle = new Label { Text = "ملاحظات إضافية:", Location = new Point(25, y), Size = new Size(570, 20), Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            pnlBody.Controls.Add(lblNotesTitle);
            y += 22;

            _txtNotes = new TextBox
            {
                Location = new Point(25, y),
                Size = new Size(570, 50),
                Multiline = true,
                Font = new Font("Segoe UI", 10F)
            };
            pnlBody.Controls.Add(_txtNotes);
            y += 60;

            Controls.Add(pnlBody);
            pnlBody.BringToFront(); // docked after the header, so the header does not cover its top

            // Buttons Panel
            Panel pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 65, BackColor = Color.FromArgb(241, 245, 249), Padding = new Padding(20, 12, 20, 12) };
            Button btnSave = new Button
            {
                Text = _isEdit ? "حفظ التعديلات" : "إنشاء الطلب",
                Location = new Point(440, 12),
                Size = new Size(170, 40),
                BackColor = StyleHelper.Colors.Primary,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnSave.Click += BtnSave_Click;

            Button btnCancel = new Button
            {
                Text = "إلغاء",
                Location = new Point(25, 12),
                Size = new Size(110, 40),
                BackColor = Color.FromArgb(149, 165, 166),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F),
                Cursor = Cursors.Hand
            };
            // Closes without setting DialogResult to OK; only the successful save path does that.
            btnCancel.Click += (s, e) => Close();

            pnlButtons.Controls.Add(btnSave);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(pnlButtons);
        }

        /// <summary>
        /// Fills each list from its repository, treating a null result as empty, and mirrors it
        /// into its combo after a placeholder at index 0. Setting SelectedIndex to 0 raises the
        /// combo handlers, but index 0 makes them skip their lookups. One try covers all three
        /// loads, so a failure shows one message, leaves the later lists null and their combos
        /// empty, and the form stays open.
        /// </summary>
        private void LoadData()
        {
            try
            {
                _allCustomers = _customerRepo.GetAllCustomers() ?? new System.Collections.Generic.List<Customer>();
                _cmbCustomerSearch.Items.Clear();
                _cmbCustomerSearch.Items.Add("-- اختر عميلاً مسجلاً أو أدخل بيانات جديدة بالأسفل --");
                foreach (var c in _allCustomers)
                {
                    _cmbCustomerSearch.Items.Add($"{c.Name} - {c.Phone}");
                }
                _cmbCustomerSearch.SelectedIndex = 0;

                _areas = _deliveryRepo.GetActiveAreas() ?? new System.Collections.Generic.List<DeliveryArea>();
                _cmbArea.Items.Clear();
                _cmbArea.Items.Add("بدون منطقة محددة");
                foreach (var a in _areas)
                {
                    // N0 rounds the fee only in the item text; the fee field still receives the
                    // exact decimal from the area object.
                    _cmbArea.Items.Add($"{a.AreaName} ({a.DeliveryFee:N0} د.ج)");
                }
                _cmbArea.SelectedIndex = 0;

                _drivers = _deliveryRepo.GetAllDrivers() ?? new System.Collections.Generic.List<DeliveryDriver>();
                _cmbDriver.Items.Clear();
                _cmbDriver.Items.Add("بدون سائق (تعيين لاحقاً)");
                foreach (var d in _drivers)
                {
                    // Availability only changes the item text; unavailable drivers remain
                    // selectable and savable.
                    string avail = d.IsAvailable ? "متاح" : "غير متاح";
                    _cmbDriver.Items.Add($"{d.DriverName} ({d.Phone}) - {avail}");
                }
                _cmbDriver.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات الأساسية: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the order into the controls. Setting the phone raises TxtPhone_TextChanged, but
        /// the name is already set and the address is assigned right after, so the stored values
        /// win.
        /// </summary>
        private void PopulateExistingOrder()
        {
            _txtName.Text = _existingOrder.CustomerName;
            _txtPhone.Text = _existingOrder.CustomerPhone;
            _txtAddress.Text = _existingOrder.DeliveryAddress;
            // An amount below 0 or above the control's Maximum throws here, and the exception
            // leaves the constructor.
            _numOrderAmount.Value = _existingOrder.OrderAmount;
            _chkIsPaid.Checked = _existingOrder.IsPaid;
            _txtNotes.Text = _existingOrder.Notes;

            // Area matching
            if (!string.IsNullOrEmpty(_existingOrder.Area))
            {
                // Matches by name against active areas only; starting at 1 skips the placeholder
                // so item i pairs with _areas[i - 1]. With no match the combo stays on the
                // placeholder and a later save writes an empty area. A match raises
                // CmbArea_SelectedIndexChanged, which sets the fee field to that area's current
                // fee; the stored fee is assigned after it below.
                for (int i = 1; i < _cmbArea.Items.Count; i++)
                {
                    if (i - 1 < _areas.Count && _areas[i - 1].AreaName == _existingOrder.Area)
                    {
                        _cmbArea.SelectedIndex = i;
                        break;
                    }
                }
            }
            _numDeliveryFee.Value = _existingOrder.DeliveryFee;

            // Driver matching
            if (_existingOrder.DriverId.HasValue)
            {
                // Matches by driver id with the same offset; an id not in the list leaves the
                // placeholder, and saving then stores a null driver id and name.
                for (int i = 1; i < _cmbDriver.Items.Count; i++)
                {
                    if (i - 1 < _drivers.Count && _drivers[i - 1].DriverId == _existingOrder.DriverId.Value)
                    {
                        _cmbDriver.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Status matching
            // The enum value is used directly as the item index, so a value outside 0 to 5 throws
            // ArgumentOutOfRangeException.
            _cmbStatus.SelectedIndex = (int)_existingOrder.Status;

            // Payment method matching
            if (_existingOrder.PaymentMethod?.ToLower() == "card") _cmbPaymentMethod.SelectedIndex = 1;
            else if (_existingOrder.PaymentMethod?.ToLower() == "online") _cmbPaymentMethod.SelectedIndex = 2;
            else _cmbPaymentMethod.SelectedIndex = 0;

            // ValueChanged fires only when a value actually changes, so an order with both amounts
            // at 0 would raise no event; this call refreshes the label either way.
            UpdateTotalDisplay();
        }

        /// <summary>
        /// Index i above 0 maps to _allCustomers[i - 1]. Name and phone are always overwritten, the
        /// address only when the customer has one, so a typed address survives choosing a customer
        /// without one. Setting the phone also raises TxtPhone_TextChanged, which at most fills a
        /// still-empty address.
        /// </summary>
        private void CmbCustomerSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cmbCustomerSearch.SelectedIndex > 0 && _allCustomers != null)
            {
                var selectedCustomer = _allCustomers[_cmbCustomerSearch.SelectedIndex - 1];
                _txtName.Text = selectedCustomer.Name;
                _txtPhone.Text = selectedCustomer.Phone;
                if (!string.IsNullOrWhiteSpace(selectedCustomer.Address))
                {
                    _txtAddress.Text = selectedCustomer.Address;
                }
            }
        }

        /// <summary>
        /// Looks up a customer only once the trimmed phone has at least 8 characters, compares it
        /// exactly with each stored phone and takes the first match. It fills name and address only
        /// while those boxes are empty, so typed text is kept: a blank form gets both filled, while
        /// a name typed first stays.
        /// </summary>
        private void TxtPhone_TextChanged(object sender, EventArgs e)
        {
            string phone = _txtPhone.Text.Trim();
            if (phone.Length >= 8 && _allCustomers != null)
            {
                var match = _allCustomers.FirstOrDefault(c => c.Phone == phone);
                if (match != null)
                {
                    if (string.IsNullOrWhiteSpace(_txtName.Text))
                    {
                        _txtName.Text = match.Name;
                    }
                    if (string.IsNullOrWhiteSpace(_txtAddress.Text) && !string.IsNullOrWhiteSpace(match.Address))
                    {
                        _txtAddress.Text = match.Address;
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 leaves the fee unchanged; any other index sets it to _areas[index -
        /// 1].DeliveryFee. The explicit refresh also covers a fee that was already equal, where
        /// ValueChanged does not fire.
        /// </summary>
        private void CmbArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_cmbArea.SelectedIndex > 0 && _areas != null)
            {
                var area = _areas[_cmbArea.SelectedIndex - 1];
                _numDeliveryFee.Value = area.DeliveryFee;
            }
            UpdateTotalDisplay();
        }

        /// <summary>
        /// Adds the two numeric fields and formats with two decimals and the current culture's
        /// separators; for example 1500 and 250 show as 1,750.00 under an English culture. The
        /// saved TotalAmount is recomputed from the controls, not read from this label.
        /// </summary>
        private void UpdateTotalDisplay()
        {
            decimal total = _numOrderAmount.Value + _numDeliveryFee.Value;
            _lblTotalValue.Text = $"{total:N2} د.ج";
        }

        /// <summary>
        /// Checks name, phone and address in that order, stopping at the first blank one and
        /// focusing it; the other inputs always hold a value or are guarded below.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(_txtName.Text))
            {
                MessageBox.Show("الرجاء إدخال اسم العميل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtName.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(_txtPhone.Text))
            {
                MessageBox.Show("الرجاء إدخال رقم هاتف العميل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtPhone.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(_txtAddress.Text))
            {
                MessageBox.Show("الرجاء إدخال عنوان التوصيل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _txtAddress.Focus();
                return;
            }

            // No area saves an empty string, while no driver saves null for both id and name; the
            // index - 1 lookups rely on the placeholder offset built in LoadData.
            string selectedArea = "";
            if (_cmbArea.SelectedIndex > 0 && _areas != null)
            {
                selectedArea = _areas[_cmbArea.SelectedIndex - 1].AreaName;
            }

            int? selectedDriverId = null;
            string selectedDriverName = null;
            if (_cmbDriver.SelectedIndex > 0 && _drivers != null)
            {
                var driver = _drivers[_cmbDriver.SelectedIndex - 1];
                selectedDriverId = driver.DriverId;
                selectedDriverName = driver.DriverName;
            }

            // Relies on the status items staying in enum order.
            DeliveryStatus status = (DeliveryStatus)_cmbStatus.SelectedIndex;
            // Any index outside 0 to 2 falls back to Cash.
            string paymentMethod = _cmbPaymentMethod.SelectedIndex switch
            {
                0 => "Cash",
                1 => "Card",
                2 => "Online",
                _ => "Cash"
            };

            try
            {
                // Save the customer if no customer with this phone exists yet
                try
                {
                    // Adds a customer only when no record has this trimmed phone; an existing
                    // customer keeps its stored name and address. The empty catch means a failed
                    // lookup or insert never blocks saving the order.
                    var existingCust = _customerRepo.GetCustomerByPhone(_txtPhone.Text.Trim());
                    if (existingCust == null)
                    {
                        _customerRepo.AddCustomer(new Customer
                        {
                            Name = _txtName.Text.Trim(),
                            Phone = _txtPhone.Text.Trim(),
                            Address = _txtAddress.Text.Trim()
                        });
                    }
                }
                catch { }

                if (_isEdit)
                {
                    // Writes into the caller's object; fields this dialog never touches, such as
                    // OrderDate and the order id, keep their values.
                    _existingOrder.CustomerName = _txtName.Text.Trim();
                    _existingOrder.CustomerPhone = _txtPhone.Text.Trim();
                    _existingOrder.DeliveryAddress = _txtAddress.Text.Trim();
                    _existingOrder.Area = selectedArea;
                    _existingOrder.OrderAmount = _numOrderAmount.Value;
                    _existingOrder.DeliveryFee = _numDeliveryFee.Value;
                    _existingOrder.TotalAmount = _numOrderAmount.Value + _numDeliveryFee.Value;
                    _existingOrder.Status = status;
                    _existingOrder.DriverId = selectedDriverId;
                    _existingOrder.DriverName = selectedDriverName;
                    _existingOrder.PaymentMethod = paymentMethod;
                    _existingOrder.IsPaid = _chkIsPaid.Checked;
                    _existingOrder.Notes = _txtNotes.Text.Trim();

                    _deliveryRepo.UpdateDeliveryOrder(_existingOrder);
                    MessageBox.Show("تم تحديث طلب التوصيل بنجاح", "تم الحفظ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // OrderDate is stamped with local time only when creating; editing keeps the
                    // original date.
                    var order = new DeliveryOrder
                    {
                        CustomerName = _txtName.Text.Trim(),
                        CustomerPhone = _txtPhone.Text.Trim(),
                        DeliveryAddress = _txtAddress.Text.Trim(),
                        Area = selectedArea,
                        OrderAmount = _numOrderAmount.Value,
                        DeliveryFee = _numDeliveryFee.Value,
                        TotalAmount = _numOrderAmount.Value + _numDeliveryFee.Value,
                        Status = status,
                        DriverId = selectedDriverId,
                        DriverName = selectedDriverName,
                        OrderDate = DateTime.Now,
                        PaymentMethod = paymentMethod,
                        IsPaid = _chkIsPaid.Checked,
                        Notes = _txtNotes.Text.Trim()
                    };

                    _deliveryRepo.AddDeliveryOrder(order);
                    MessageBox.Show("تم إنشاء طلب التوصيل بنجاح", "تم الإنشاء", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // Reached only when the repository call returned without throwing; on an exception
                // the dialog stays open with the entered values so the save can be retried.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ أثناء حفظ الطلب: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
