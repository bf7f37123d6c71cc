/*
 * Shows the delivery drivers from DeliveryRepository in a read-only grid and lets staff add, edit,
 * toggle the availability of, or delete the selected one. The constructor builds the window and
 * its controls first, then LoadDrivers fills both _driversList and the grid from the repository.
 * Every successful change calls LoadDrivers again, so the cache and the rows stay in step. Grid
 * rows hold only display text, so the action methods go through GetSelectedDriver, which maps the
 * selected row's id back to the cached DeliveryDriver object. Adding and editing share one modal
 * dialog built in ShowDriverDialog, which writes through the repository only after that dialog
 * closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using FastFoodSystem.Models;
using FastFoodSystem.DAL.Repositories;

namespace FastFoodSystem.UI.Forms
{
    public class DriverManagementForm : Form
    {
        private readonly DeliveryRepository _deliveryRepo;
        /// <summary>
        /// Assigned in InitializeControls, which the constructor calls before anything reads it;
        /// the null-forgiving initializer only satisfies nullable checks.
        /// </summary>
        private DataGridView _dgvDrivers = null!;
        /// <summary>
        /// Holds the result of the last repository load and is replaced whole on each LoadDrivers
        /// call; each grid row's DriverId cell identifies an entry in it.
        /// </summary>
        private List<DeliveryDriver> _driversList;

        public DriverManagementForm()
        {
            _deliveryRepo = new DeliveryRepository();
            _driversList = new List<DeliveryDriver>();
            // The controls must exist before LoadDrivers runs, because it writes rows into
            // _dgvDrivers; the shared style helper is applied once they are in place.
            InitializeForm();
            InitializeControls();
            Helpers.StyleHelper.ApplyFormStyle(this);
            LoadDrivers();
        }

        private void InitializeForm()
        {
            this.Text = "إدارة السائقين";
            this.Size = new Size(950, 600);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = true;
            this.MinimizeBox = false;
            this.TopMost = true;
        }

        /// <summary>
        /// Sets TopMost again and activates the window once it is actually visible, so it comes up
        /// in front with focus.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeControls()
        {
            // ===== شريط العنوان العلوي =====
            var topPanel = new Panel { Dock = DockStyle.Top, Height = 65, BackColor = Helpers.StyleHelper.Colors.Primary };
            var lblTitle = new Label
            {
                Text = "إدارة سائقي التوصيل",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 16),
                AutoSize = true
            };
            topPanel.Controls.Add(lblTitle);
            this.Controls.Add(topPanel);

            // ===== شريط الإجراءات السفلي =====
            var actionPanel = new Panel { Dock = DockStyle.Bottom, Height = 65, BackColor = Color.FromArgb(241, 245, 249), Padding = new Padding(15, 12, 15, 12) };

            var btnAdd = new Button { Text = "+ إضافة سائق جديد", Location = new Point(760, 12), Size = new Size(160, 40), BackColor = Color.FromArgb(46, 204, 113), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
            btnAdd.Click += (s, e) => ShowDriverDialog(null);

            var btnEdit = new Button { Text = "تعديل بيانات السائق", Location = new Point(590, 12), Size = new Size(160, 40), BackColor = Color.FromArgb(0, 123, 255), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
            btnEdit.Click += (s, e) => EditSelectedDriver();

            var btnToggle = new Button { Text = "تبديل حالة الإتاحة", Location = new Point(420, 12), Size = new Size(160, 40), BackColor = Color.FromArgb(155, 89, 182), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
            btnToggle.Click += (s, e) => ToggleDriverAvailability();

            var btnDelete = new Button { Text = "حذف السائق", Location = new Point(280, 12), Size = new Size(130, 40), BackColor = Color.FromArgb(231, 76, 60), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
            btnDelete.Click += (s, e) => DeleteSelectedDriver();

            var btnClose = new Button { Text = "إغلاق", Location = new Point(20, 12), Size = new Size(110, 40), BackColor = Color.FromArgb(148, 163, 184), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), Cursor = Cursors.Hand };
            btnClose.Click += (s, e) => this.Close();

            actionPanel.Controls.AddRange(new Control[] { btnAdd, btnEdit, btnToggle, btnDelete, btnClose });
            this.Controls.Add(actionPanel);

            // ===== جدول البيانات =====
            _dgvDrivers = new DataGridView
            {
                Dock = DockStyle.Fill,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
                RowTemplate = { Height = 38 },
                Font = new Font("Segoe UI", 10)
            };

            // Column names double as cell keys, and GetSelectedDriver reads the DriverId cell by
            // this exact name, so renaming it breaks the selection lookup.
            _dgvDrivers.Columns.Add("DriverId", "المعرف");
            _dgvDrivers.Columns["DriverId"].Width = 70;
            _dgvDrivers.Columns.Add("DriverName", "اسم السائق");
            _dgvDrivers.Columns["DriverName"].Width = 200;
            _dgvDrivers.Columns.Add("Phone", "رقم الهاتف");
            _dgvDrivers.Columns["Phone"].Width = 140;
            _dgvDrivers.Columns.Add("VehicleType", "نوع المركبة");
            _dgvDrivers.Columns["VehicleType"].Width = 130;
            _dgvDrivers.Columns.Add("VehiclePlate", "رقم اللوحة");
            _dgvDrivers.Columns["VehiclePlate"].Width = 130;
            _dgvDrivers.Columns.Add("IsAvailable", "متاح حالياً");
            _dgvDrivers.Columns["IsAvailable"].Width = 110;
            _dgvDrivers.Columns.Add("IsActive", "الحالة");
            _dgvDrivers.Columns["IsActive"].Width = 90;

            // WinForms docks controls from the back of the z-order forward, and a newly added
            // control goes to the back. Without BringToFront the Fill grid would dock first and
            // take the whole client area, leaving the two panels on top of it; moved to the front,
            // it docks last and fills only the space between them.
            this.Controls.Add(_dgvDrivers);
            _dgvDrivers.BringToFront();
        }

        /// <summary>
        /// Rebuilds the grid from scratch: it fetches all drivers, clears every row, then adds one
        /// row per driver in repository order. Both the list and the rows are replaced together,
        /// which keeps GetSelectedDriver's id lookup valid.
        /// </summary>
        private void LoadDrivers()
        {
            try
            {
                // If the repository throws here, nothing has been cleared yet, so the previous
                // list and rows stay on screen. A null result is treated as an empty list, which
                // leaves an empty grid.
                _driversList = _deliveryRepo.GetAllDrivers() ?? new List<DeliveryDriver>();
                _dgvDrivers.Rows.Clear();
                foreach (var driver in _driversList)
                {
                    // Booleans are turned into display text, so the grid never holds the raw
                    // flags; only the DriverId cell keeps a value that code reads back.
                    string availText = driver.IsAvailable ? "نعم (متاح)" : "لا (في مهمة)";
                    string statusText = driver.IsActive ? "نشط" : "معطل";

                    int rowIdx = _dgvDrivers.Rows.Add(
                        driver.DriverId, driver.DriverName, driver.Phone,
                        driver.VehicleType, driver.VehiclePlate, availText, statusText
                    );

                    // Row tint follows availability only, not IsActive: a light green background
                    // for available drivers and a light red one otherwise.
                    if (driver.IsAvailable)
                        _dgvDrivers.Rows[rowIdx].DefaultCellStyle.BackColor = Color.FromArgb(240, 253, 244);
                    else
                        _dgvDrivers.Rows[rowIdx].DefaultCellStyle.BackColor = Color.FromArgb(254, 242, 242);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "خطأ في تحميل السائقين: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns null when no row is selected, or when the row's id is no longer in _driversList.
        /// The single-row, full-row selection mode means index 0 is the only selected row.
        /// </summary>
        private DeliveryDriver? GetSelectedDriver()
        {
            if (_dgvDrivers.SelectedRows.Count == 0) return null;
            // The cell holds the DriverId value added in LoadDrivers, so converting it back gives
            // the same int used to search the cache.
            int driverId = Convert.ToInt32(_dgvDrivers.SelectedRows[0].Cells["DriverId"].Value);
            return _driversList.FirstOrDefault(d => d.DriverId == driverId);
        }

        /// <summary>
        /// A null driver means add mode. Otherwise the form fields start from the driver's current
        /// values, and on save a copy of that cached object with the new values goes to
        /// UpdateDriver.
        /// </summary>
        private void ShowDriverDialog(DeliveryDriver? driver = null)
        {
            bool isEdit = driver != null;
            using var dialog = new Form
            {
                Text = isEdit ? "تعديل بيانات السائق" : "إضافة سائق جديد",
                Size = new Size(460, 360),
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                StartPosition = FormStartPosition.CenterScreen,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                TopMost = true
            };

            // Each row sits 45 pixels below the one before: 25, 70, 115 and 160 for the fields,
            // 205 for the checkbox and 250 for the button. Inputs are raised 4 pixels so they line
            // up with their labels.
            int y = 25;
            var lblName = new Label { Text = "اسم السائق *:", Location = new Point(300, y), AutoSize = true, Font = new Font("Segoe UI", 10, FontStyle.Bold) };
            var txtName = new TextBox { Location = new Point(30, y - 4), Width = 260, Font = new Font("Segoe UI", 10), Text = driver?.DriverName ?? "" };
            
            y += 45;
            var lblPhone = new Label { Text = "رقم الهاتف *:", Location = new Point(300, y), AutoSize = true, Font = new Font("Segoe UI", 10, FontStyle.Bold) };
            var txtPhone = new TextBox { Location = new Point(30, y - 4), Width = 260, Font = new Font("Segoe UI", 10), Text = driver?.Phone ?? "" };
            
            y += 45;
            var lblVType = new Label { Text = "نوع المركبة:", Location = new Point(300, y), AutoSize = true, Font = new Font("Segoe UI", 10, FontStyle.Bold) };
            var cmbVType = new ComboBox { Location = new Point(30, y - 4), Width = 260, Font = new Font("Segoe UI", 10), DropDownStyle = ComboBoxStyle.DropDownList };
            cmbVType.Items.AddRange(new string[] { "دراجة نارية (Motorcycle)", "سيارة (Car)", "شاحنة صغيرة (Van)", "أخرى" });
            cmbVType.SelectedIndex = 0;
            // Stored types are the text before the parenthesis, so each item is tested with
            // Contains. For example, a stored value of "سيارة" matches "سيارة (Car)" and selects
            // index 1. The loop does not stop at the first hit, so the last matching item wins.
            if (driver != null)
            {
                for (int i = 0; i < cmbVType.Items.Count; i++)
                {
                    if (cmbVType.Items[i].ToString()!.Contains(driver.VehicleType ?? ""))
                    {
                        cmbVType.SelectedIndex = i;
                    }
                }
            }

            y += 45;
            var lblPlate = new Label { Text = "رقم اللوحة:", Location = new Point(300, y), AutoSize = true, Font = new Font("Segoe UI", 10, FontStyle.Bold) };
            var txtPlate = new TextBox { Location = new Point(30, y - 4), Width = 260, Font = new Font("Segoe UI", 10), Text = driver?.VehiclePlate ?? "" };
            
            y += 45;
            // A new driver starts as available unless the box is cleared.
            var chkAvail = new CheckBox { Text = "متاح للتوصيل حالياً", Location = new Point(130, y), AutoSize = true, Font = new Font("Segoe UI", 10), Checked = driver?.IsAvailable ?? true };

            y += 45;
            // Setting DialogResult on the button closes the modal dialog with OK when it is
            // clicked. AcceptButton makes Enter do the same thing.
            var btnSave = new Button { Text = isEdit ? "حفظ التعديلات" : "إضافة", Location = new Point(160, y), Size = new Size(130, 38), BackColor = Color.FromArgb(46, 204, 113), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font("Segoe UI", 10, FontStyle.Bold), DialogResult = DialogResult.OK };

            dialog.Controls.AddRange(new Control[] { lblName, txtName, lblPhone, txtPhone, lblVType, cmbVType, lblPlate, txtPlate, chkAvail, btnSave });
            dialog.AcceptButton = btnSave;

            // Closing the dialog any other way returns a result other than OK, so nothing is saved
            // and the grid is left as it was.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // This check runs after the dialog has already closed. On a blank name nothing is
                // saved and the dialog is not reopened.
                if (string.IsNullOrWhiteSpace(txtName.Text))
                {
                    MessageBox.Show(this, "الرجاء إدخال اسم السائق", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Strips the English part in brackets. For example, "شاحنة صغيرة (Van)" becomes
                // "شاحنة صغيرة", while "أخرى" has no bracket and is stored whole. The "Motorcycle"
                // fallback only applies if no item is selected, which the DropDownList with index
                // 0 preselected normally prevents.
                string vt = cmbVType.SelectedItem?.ToString() ?? "Motorcycle";
                if (vt.Contains("(")) vt = vt.Substring(0, vt.IndexOf('(')).Trim();

                try
                {
                    if (isEdit)
                    {
                        // A copy carries the form values to UpdateDriver, so a failed save leaves
                        // the object held in _driversList as stored.
                        var edited = new DeliveryDriver { DriverId = driver!.DriverId };
                        edited.DriverName = txtName.Text.Trim();
                        edited.Phone = txtPhone.Text.Trim();
                        edited.VehicleType = vt;
                        edited.VehiclePlate = txtPlate.Text.Trim();
                        edited.IsAvailable = chkAvail.Checked;
                        _deliveryRepo.UpdateDriver(edited);
                        MessageBox.Show(this, "تم تحديث بيانات السائق بنجاح", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Only new drivers get IsActive set to true and JoinDate set to the
                        // current local time. No DriverId is set here.
                        var newDriver = new DeliveryDriver
                        {
                            DriverName = txtName.Text.Trim(),
                            Phone = txtPhone.Text.Trim(),
                            VehicleType = vt,
                            VehiclePlate = txtPlate.Text.Trim(),
                            IsAvailable = chkAvail.Checked,
                            IsActive = true,
                            JoinDate = DateTime.Now
                        };
                        _deliveryRepo.AddDriver(newDriver);
                        MessageBox.Show(this, "تمت إضافة السائق بنجاح", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // Reloading from the repository means the grid shows what was stored,
                    // including any id given to a new driver.
                    LoadDrivers();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "خطأ في الحفظ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void EditSelectedDriver()
        {
            var driver = GetSelectedDriver();
            if (driver == null)
            {
                MessageBox.Show(this, "الرجاء اختيار سائق من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ShowDriverDialog(driver);
        }

        private void ToggleDriverAvailability()
        {
            var driver = GetSelectedDriver();
            if (driver == null)
            {
                MessageBox.Show(this, "الرجاء اختيار سائق من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // Flips the flag on the cached object and saves it. The reload then redraws the
                // row text and its green or red tint; a failed save flips the flag back.
                driver.IsAvailable = !driver.IsAvailable;
                _deliveryRepo.UpdateDriver(driver);
                LoadDrivers();
            }
            catch (Exception ex)
            {
                driver.IsAvailable = !driver.IsAvailable;
                MessageBox.Show(this, "خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void DeleteSelectedDriver()
        {
            var driver = GetSelectedDriver();
            if (driver == null)
            {
                MessageBox.Show(this, "الرجاء اختيار سائق من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The repository is called only when the user answers Yes; choosing No leaves
            // everything unchanged.
            if (MessageBox.Show(this, $"هل أنت متأكد من حذف السائق '{driver.DriverName}'؟", "تأكيد الحذف", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    _deliveryRepo.DeleteDriver(driver.DriverId);
                    MessageBox.Show(this, "تم حذف السائق بنجاح", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // The success message is shown before the reload, so the deleted row stays
                    // visible until that message is dismissed.
                    LoadDrivers();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
