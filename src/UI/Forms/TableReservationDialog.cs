/*
 * Books one table for a guest and, when the guest is not already saved, adds them as a customer.
 * The constructor builds every control before LoadTables and LoadCustomers run, because selecting
 * a table fires a handler that reads the guest counter. Picking a saved customer, or typing a
 * known phone, fills the name and phone boxes from the cached customer list. Confirm validates the
 * input, saves the reservation, and marks the table reserved only when the booking is for today.
 * It then exposes the saved object through CreatedReservation and closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class TableReservationDialog : Form
    {
        private readonly TableRepository _tableRepo;
        private readonly CustomerRepository _customerRepo;
        /// <summary>
        /// Table passed in by the caller. When set, it is preselected, it caps the starting guest
        /// count and it names the header.
        /// </summary>
        private readonly RestaurantTable? _presetTable;
        /// <summary>
        /// Full customer list from the last load, including the excluded name. Both the customer
        /// combo and the phone lookup read from it, and it stays null if loading fails.
        /// </summary>
        private List<Customer>? _customersList;

        /// <summary>
        /// Each control is created in InitializeControls, which the constructor calls before
        /// anything reads them.
        /// </summary>
        private ComboBox _cmbTables = null!;
        private ComboBox _cmbCustomers = null!;
        private TextBox _txtCustomerName = null!;
        private TextBox _txtCustomerPhone = null!;
        private NumericUpDown _numGuests = null!;
        private DateTimePicker _dtpDate = null!;
        private DateTimePicker _dtpTime = null!;
        private TextBox _txtNotes = null!;
        private Button _btnConfirm = null!;
        private Button _btnCancel = null!;

        /// <summary>
        /// Set only after the reservation is saved. It stays null when the dialog is cancelled or
        /// saving fails.
        /// </summary>
        public TableReservation? CreatedReservation { get; private set; }

        public TableReservationDialog(RestaurantTable? presetTable = null)
        {
            _tableRepo = new TableRepository();
            _customerRepo = new CustomerRepository();
            _presetTable = presetTable;
            
            InitializeForm();
            InitializeControls();
            StyleHelper.ApplyFormStyle(this);
            // Must follow InitializeControls. Selecting the first table fires the table handler,
            // which reads _numGuests.
            LoadTables();
            LoadCustomers();
        }

        private void InitializeForm()
        {
            this.Text = "حجز طاولة";
            this.Size = new Size(580, 620);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // Keeps the dialog above other windows. OnShown sets it again and activates the form
            // once it is visible.
            this.TopMost = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeControls()
        {
            // Header
            var pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 65,
                BackColor = StyleHelper.Colors.Primary
            };

            var lblHeader = new Label
            {
                Text = _presetTable != null
                    ? $"حجز طاولة {_presetTable.TableNumber}"
                    : "تسجيل حجز طاولة جديد",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 18),
                AutoSize = true
            };
            pnlHeader.Controls.Add(lblHeader);
            Controls.Add(pnlHeader);

            // Rows are stacked by this running offset, 45 pixels apart, with 75 pixels after the
            // taller notes box. Inputs sit 4 pixels above their labels so the text lines up.
            int yPos = 85;

            // Table select
            CreateLabel("الطاولة *:", 25, yPos);
            _cmbTables = new ComboBox
            {
                Location = new Point(140, yPos - 4),
                Size = new Size(380, 28),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            _cmbTables.SelectedIndexChanged += (s, e) => {
                if (_cmbTables.SelectedItem is RestaurantTable t) {
                    // The maximum never falls below 20 and rises to the capacity for larger
                    // tables, and the count is then clipped to the capacity. For a 4-seat table
                    // with 6 guests entered, the maximum becomes 20 and the value 4. For a 25-seat
                    // table the maximum becomes 25.
                    _numGuests.Maximum = Math.Max(t.Capacity, 20);
                    _numGuests.Value = Math.Min(_numGuests.Value, t.Capacity);
                }
            };
            Controls.Add(_cmbTables);
            yPos += 45;

            // Registered customer selection
            CreateLabel("عميل مسجل:", 25, yPos);
            _cmbCustomers = new ComboBox
            {
                Location = new Point(140, yPos - 4),
                Size = new Size(380, 28),
                Font = new Font("Segoe UI", 10),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            _cmbCustomers.SelectedIndexChanged += CmbCustomers_SelectedIndexChanged;
            Controls.Add(_cmbCustomers);
            yPos += 45;

            // Customer Name
            CreateLabel("اسم العميل *:", 25, yPos);
            _txtCustomerName = CreateTextBox(140, yPos - 4, 380);
            yPos += 45;

            // Customer Phone
            CreateLabel("رقم الهاتف *:", 25, yPos);
            _txtCustomerPhone = CreateTextBox(140, yPos - 4, 380);
            _txtCustomerPhone.TextChanged += TxtCustomerPhone_TextChanged;
            yPos += 45;

            // Guests Count
            CreateLabel("عدد الأشخاص:", 25, yPos);
            // Starts at 2, or at the preset table's capacity when that is smaller, before any
            // table selection adjusts it.
            _numGuests = new NumericUpDown
            {
                Location = new Point(140, yPos - 4),
                Size = new Size(120, 28),
                Font = new Font("Segoe UI", 10),
                Minimum = 1,
                Maximum = 30,
                Value = _presetTable != null ? Math.Min(2, _presetTable.Capacity) : 2
            };
            Controls.Add(_numGuests);
            yPos += 45;

            // Date
            CreateLabel("تاريخ الحجز:", 25, yPos);
            // A MinDate of today blocks past dates, and only the date part of this picker is
            // saved. It starts on the day of the default time below, an hour from now.
            _dtpDate = new DateTimePicker
            {
                Location = new Point(140, yPos - 4),
                Size = new Size(160, 28),
                Font = new Font("Segoe UI", 10),
                Format = DateTimePickerFormat.Short,
                Value = DateTime.Now.AddHours(1).Date,
                MinDate = DateTime.Today
            };
            Controls.Add(_dtpDate);

            // Time
            var lblTime = new Label
            {
                Text = "الوقت:",
                Location = new Point(320, yPos),
                AutoSize = true,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            Controls.Add(lblTime);

            // Only the TimeOfDay of this picker is saved, paired with the day from the date
            // picker. The default is an hour from now, so at 23:30 it shows 00:30 and the date
            // picker tomorrow.
            _dtpTime = new DateTimePicker
            {
                Location = new Point(370, yPos - 4),
                Size = new Size(150, 28),
                Font = new Font("Segoe UI", 10),
                Format = DateTimePickerFormat.Time,
                ShowUpDown = true,
                Value = DateTime.Now.AddHours(1)
            };
            Controls.Add(_dtpTime);
            yPos += 45;

            // Notes
            CreateLabel("ملاحظات:", 25, yPos);
            _txtNotes = new TextBox
            {
                Location = new Point(140, yPos - 4),
                Size = new Size(380, 60),
                Font = new Font("Segoe UI", 10),
                Multiline = true
            };
            Controls.Add(_txtNotes);
            yPos += 75;

            // Confirm button
            _btnConfirm = new Button
            {
                Text = "تأكيد الحجز",
                Location = new Point(380, yPos),
                Size = new Size(140, 42),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            _btnConfirm.Click += BtnConfirm_Click;
            Controls.Add(_btnConfirm);

            // Cancel button
            _btnCancel = new Button
            {
                Text = "إلغاء",
                Location = new Point(230, yPos),
                Size = new Size(130, 42),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            // Setting DialogResult on a modal form closes it, so no explicit Close is needed.
            _btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; };
            Controls.Add(_btnCancel);
        }

        /// <summary>
        /// Adds a bold, auto-sized label straight to the form. The caller keeps no reference to it.
        /// </summary>
        private void CreateLabel(string text, int x, int y)
        {
            var lbl = new Label
            {
                Text = text,
                Location = new Point(x, y),
                AutoSize = true,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            Controls.Add(lbl);
        }

        /// <summary>
        /// Adds a single-line box to the form and returns it, so the caller can store it and wire
        /// its events.
        /// </summary>
        private TextBox CreateTextBox(int x, int y, int width)
        {
            var txt = new TextBox
            {
                Location = new Point(x, y),
                Size = new Size(width, 26),
                Font = new Font("Segoe UI", 10)
            };
            Controls.Add(txt);
            return txt;
        }

        private void LoadTables()
        {
            try
            {
                var tables = _tableRepo.GetAllTables();
                // Clearing first lets this run again without duplicate entries.
                _cmbTables.Items.Clear();
                foreach (var t in tables)
                {
                    _cmbTables.Items.Add(t);
                }
                // Items are RestaurantTable objects, so the list shows their TableNumber property,
                // and BtnConfirm_Click casts SelectedItem back to that type.
                _cmbTables.DisplayMember = "TableNumber";
                _cmbTables.ValueMember = "TableId";

                if (_presetTable != null)
                {
                    // Selects the loaded object that has the preset's TableId, not the preset
                    // instance itself. If no loaded table has that id, nothing is selected and
                    // Confirm asks for a table.
                    var match = tables.FirstOrDefault(t => t.TableId == _presetTable.TableId);
                    if (match != null)
                    {
                        _cmbTables.SelectedItem = match;
                    }
                }
                else if (_cmbTables.Items.Count > 0)
                {
                    // Without a preset, the first Available table is chosen, falling back to the
                    // first table in the list.
                    var available = tables.FirstOrDefault(t => t.Status == TableStatus.Available);
                    _cmbTables.SelectedItem = available ?? tables[0];
                }
            }
            catch (Exception ex)
            {
                // After a failed load the combo can be empty, in which case Confirm stops at the
                // table check.
                MessageBox.Show(this, "خطأ في تحميل الطاولات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoadCustomers()
        {
            try
            {
                // A null result is treated as an empty list, so the loop below needs no null
                // check.
                _customersList = _customerRepo.GetAllCustomers() ?? new List<Customer>();
                _cmbCustomers.Items.Clear();
                // Index 0 is a placeholder. Every later index i maps to position i minus one among
                // the customers that are not excluded.
                _cmbCustomers.Items.Add("-- اختر عميل مسجل لتعبئة البيانات --");
                foreach (var c in _customersList)
                {
                    // This name is skipped here, in the selection handler and in the phone lookup.
                    // All three filters must stay identical or the index mapping breaks.
                    if (string.Equals(c.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase))
                        continue;
                    
                    string display = string.IsNullOrWhiteSpace(c.Phone) ? c.Name : $"{c.Name} - {c.Phone}";
                    _cmbCustomers.Items.Add(display);
                }
                // Selecting the placeholder fires the handler, which ignores index 0, so nothing
                // is filled.
                _cmbCustomers.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                // The list stays as it was, so Confirm adds no customer while it was never loaded.
                MessageBox.Show(this, "خطأ في تحميل العملاء: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CmbCustomers_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_cmbCustomers.SelectedIndex > 0)
            {
                // Rebuilds the same filtered order that was used to fill the combo. With customers
                // [A, excluded, B], the combo shows placeholder, A, B, and index 2 gives idx 1,
                // which is B.
                var visibleCustomers = _customersList!.Where(c => !string.Equals(c.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase)).ToList();
                int idx = _cmbCustomers.SelectedIndex - 1;
                if (idx >= 0 && idx < visibleCustomers.Count)
                {
                    var selected = visibleCustomers[idx];
                    _txtCustomerName.Text = selected.Name;
                    // Overwrites whatever was typed in both boxes, and a null phone becomes an
                    // empty box.
                    _txtCustomerPhone.Text = selected.Phone ?? "";
                }
            }
        }

        private void TxtCustomerPhone_TextChanged(object? sender, EventArgs e)
        {
            string phone = _txtCustomerPhone.Text.Trim();
            // The lookup starts at eight trimmed characters and matches a stored phone exactly
            // after trimming it. It fills the name only while the name box is empty, so a typed
            // name is never replaced.
            if (phone.Length >= 8 && _customersList != null)
            {
                var existing = _customersList.FirstOrDefault(c => 
                    !string.IsNullOrEmpty(c.Phone) && 
                    c.Phone.Trim() == phone &&
                    !string.Equals(c.Name, "عميل نقدي", StringComparison.OrdinalIgnoreCase));
                
                if (existing != null && string.IsNullOrWhiteSpace(_txtCustomerName.Text))
                {
                    _txtCustomerName.Text = existing.Name;
                }
            }
        }

        private void BtnConfirm_Click(object? sender, EventArgs e)
        {
            // Checks run in the order table, name, phone and stop at the first failure, focusing
            // the name or phone box when that is the empty one.
            if (_cmbTables.SelectedItem == null)
            {
                MessageBox.Show(this, "الرجاء اختيار الطاولة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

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

            // Items only ever hold RestaurantTable objects, so this cast matches what LoadTables
            // added.
            var table = (RestaurantTable)_cmbTables.SelectedItem;

            // Build reservation
            var reservation = new TableReservation
            {
                TableId = table.TableId,
                CustomerName = _txtCustomerName.Text.Trim(),
                CustomerPhone = _txtCustomerPhone.Text.Trim(),
                NumberOfGuests = (int)_numGuests.Value,
                ReservationDate = _dtpDate.Value.Date,
                ReservationTime = _dtpTime.Value.TimeOfDay,
                Notes = _txtNotes.Text.Trim(),
                IsConfirmed = false,
                CreatedAt = DateTime.Now
            };

            try
            {
                string name = _txtCustomerName.Text.Trim();
                string phone = _txtCustomerPhone.Text.Trim();

                // A guest counts as known if any saved customer has the same phone, both trimmed,
                // or the same name ignoring case, or if the customers could not be loaded. Only
                // unknown guests are added, with an empty address and zero balance and points.
                bool customerExists = _customersList == null || _customersList.Any(c => 
                    (!string.IsNullOrEmpty(phone) && c.Phone?.Trim() == phone) || 
                    c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

                if (!customerExists && !string.IsNullOrWhiteSpace(name))
                {
                    _customerRepo.AddCustomer(new Customer
                    {
                        Name = name,
                        Phone = phone,
                        Address = "",
                        Balance = 0,
                        Points = 0
                    });
                    // Reloaded so that a second confirm after a failed save finds this customer.
                    LoadCustomers();
                }

                // Save
                _tableRepo.AddReservation(reservation);

                // Set status if it's for today
                if (reservation.ReservationDate.Date == DateTime.Today && table.Status != TableStatus.Occupied)
                {
                    // Only same-day bookings change the table status. A booking for a later date,
                    // or on a table now occupied with its open order, leaves the status as it is.
                    _tableRepo.UpdateTableStatus(table.TableId, TableStatus.Reserved);
                }

                // Published before closing, so the caller can read it once ShowDialog returns OK.
                CreatedReservation = reservation;
                MessageBox.Show(this, $"تم تأكيد حجز طاولة {table.TableNumber} للعميل {reservation.CustomerName} بنجاح!", "تم الحجز", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // The dialog stays open on failure so the user can try again, and
                // CreatedReservation remains null.
                MessageBox.Show(this, "حدث خطأ أثناء حفظ الحجز: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
