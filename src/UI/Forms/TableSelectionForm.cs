/*
 * Lets the user pick one free table and enter a guest's name and phone, then hands these back to
 * the caller through public properties. The constructor builds the controls and fills a flow panel
 * with one button per Available table. Clicking a button highlights it, records its id and number,
 * and enables Confirm. Confirm checks name, phone and table before closing with OK. Nothing is
 * saved here: the caller reads SelectedTableId, SelectedTableNumber, CustomerName and
 * CustomerPhone after the dialog closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class TableSelectionForm : Form
    {
        private readonly TableRepository _tableRepo;
        private FlowLayoutPanel _flowTables;
        private TextBox _txtCustomerName;
        private TextBox _txtCustomerPhone;
        private Button _btnConfirm;

        /// <summary>
        /// Both stay null until a table button is clicked.
        /// </summary>
        public int? SelectedTableId { get; private set; }
        public string? SelectedTableNumber { get; private set; }
        /// <summary>
        /// Return the raw box text without trimming, because validation only rejects blank values.
        /// </summary>
        public string CustomerName => _txtCustomerName.Text;
        public string CustomerPhone => _txtCustomerPhone.Text;

        public TableSelectionForm()
        {
            _tableRepo = new TableRepository();
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            // Runs after the controls exist, since it fills _flowTables.
            LoadAvailableTables();
        }

        private void InitializeComponent()
        {
            this.Text = "اختيار الطاولة";
            this.Size = new Size(900, 600);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.TopMost = true;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Sets the form topmost again and activates it once shown, so it appears in front of
            // other windows.
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeCustomComponents()
        {
            // Header
            var pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 80,
                BackColor = StyleHelper.Colors.Primary
            };

            var lblHeader = new Label
            {
                Text = "اختيار الطاولة",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 20),
                AutoSize = true
            };
            pnlHeader.Controls.Add(lblHeader);
            Controls.Add(pnlHeader);

            // Customer Info Panel
            var pnlCustomer = new GroupBox
            {
                Text = "معلومات العميل",
                Location = new Point(20, 100),
                Size = new Size(840, 100),
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };

            var lblCustomerName = new Label
            {
                Text = "اسم العميل:",
                Location = new Point(700, 30),
                AutoSize = true
            };
            _txtCustomerName = new TextBox
            {
                Location = new Point(500, 28),
                Size = new Size(180, 25),
                Font = new Font("Segoe UI", 10)
            };

            var lblCustomerPhone = new Label
            {
                Text = "رقم الهاتف:",
                Location = new Point(400, 30),
                AutoSize = true
            };
            _txtCustomerPhone = new TextBox
            {
                Location = new Point(200, 28),
                Size = new Size(180, 25),
                Font = new Font("Segoe UI", 10)
            };

            pnlCustomer.Controls.AddRange(new Control[] {
                lblCustomerName, _txtCustomerName,
                lblCustomerPhone, _txtCustomerPhone
            });
            Controls.Add(pnlCustomer);

            // Tables Panel
            var lblTables = new Label
            {
                Text = "الطاولات المتاحة:",
                Location = new Point(20, 220),
                AutoSize = true,
                Font = new Font("Segoe UI", 12, FontStyle.Bold)
            };
            Controls.Add(lblTables);

            // Holds the table buttons. AutoScroll adds a scrollbar when they overflow the 840 by
            // 250 area.
            _flowTables = new FlowLayoutPanel
            {
                Location = new Point(20, 250),
                Size = new Size(840, 250),
                AutoScroll = true,
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                Padding = new Padding(10)
            };
            Controls.Add(_flowTables);

            // Buttons
            _btnConfirm = new Button
            {
                Text = "تأكيد الاختيار",
                Location = new Point(680, 520),
                Size = new Size(120, 35),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Enabled = false
            };
            // Confirm starts disabled and is enabled only by SelectTable.
            _btnConfirm.Click += BtnConfirm_Click;

            var btnCancel = new Button
            {
                Text = "إلغاء",
                Location = new Point(550, 520),
                Size = new Size(120, 35),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            // Setting DialogResult closes the modal form with Cancel.
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; };

            Controls.AddRange(new Control[] { _btnConfirm, btnCancel });
        }

        private void LoadAvailableTables()
        {
            // Clears earlier buttons so a reload does not duplicate them.
            _flowTables.Controls.Clear();

            try
            {
                // Only Available tables are shown, sorted by TableNumber as text, so "10" comes
                // before "2".
                var tables = _tableRepo.GetAllTables()
                    .Where(t => t.Status == TableStatus.Available)
                    .OrderBy(t => t.TableNumber)
                    .ToList();

                foreach (var table in tables)
                {
                    var card = CreateTableButton(table);
                    _flowTables.Controls.Add(card);
                }

                if (tables.Count == 0)
                {
                    // The flow panel places this label itself, so its Location does not set its
                    // position.
                    var lblNoTables = new Label
                    {
                        Text = "لا توجد طاولات متاحة حالياً",
                        Font = new Font("Segoe UI", 12),
                        ForeColor = Color.Gray,
                        AutoSize = true,
                        Location = new Point(300, 100)
                    };
                    _flowTables.Controls.Add(lblNoTables);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "خطأ في تحميل الطاولات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private Button CreateTableButton(RestaurantTable table)
        {
            // Tag carries the table so SelectTable can find this button again. The button colour
            // comes from the table's StatusColor.
            var btn = new Button
            {
                Text = $"طاولة {table.TableNumber}\n{table.Capacity} أشخاص",
                Size = new Size(120, 80),
                Margin = new Padding(5),
                BackColor = table.StatusColor,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Tag = table
            };

            // The lambda captures this table, so each button selects its own table.
            btn.Click += (s, e) => SelectTable(table);

            return btn;
        }

        private void SelectTable(RestaurantTable table)
        {
            // Reset all buttons
            foreach (Control ctrl in _flowTables.Controls)
            {
                // Clears the border on every button so that only one highlight shows at a time.
                if (ctrl is Button btn)
                {
                    btn.FlatAppearance.BorderSize = 0;
                }
            }

            // Highlight selected button
            var selectedBtn = _flowTables.Controls.OfType<Button>()
                .FirstOrDefault(b => {
                    // Buttons are matched by the TableId stored in their Tag, not by reference to
                    // the table object.
                    if (b.Tag is RestaurantTable t) return t.TableId == table.TableId;
                    return false;
                });

            if (selectedBtn != null)
            {
                selectedBtn.FlatAppearance.BorderSize = 3;
                selectedBtn.FlatAppearance.BorderColor = Color.Yellow;
            }

            // Repeated clicks simply overwrite the recorded choice.
            SelectedTableId = table.TableId;
            SelectedTableNumber = table.TableNumber;
            _btnConfirm.Enabled = true;
        }

        private void BtnConfirm_Click(object? sender, EventArgs e)
        {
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

            // The table check comes last and covers a state that the disabled Confirm button
            // normally prevents.
            if (!SelectedTableId.HasValue)
            {
                MessageBox.Show(this, "الرجاء اختيار طاولة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Closes with OK without saving anything. The caller acts on the exposed values.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
