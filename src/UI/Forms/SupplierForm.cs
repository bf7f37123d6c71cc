/*
 * Runs the supplier screen. On load it checks the view permission and binds the supplier grid.
 * Clicking a row copies that supplier into the fields and keeps its id in _selectedId for Edit and
 * Delete. Add saves the typed opening balance; Edit leaves the balance alone, as
 * SupplierRepository.UpdateSupplier does. A supplier with purchases cannot be deleted, because
 * purchases refers to it and the database refuses the delete.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;
using MySql.Data.MySqlClient;

namespace FastFoodSystem.UI.Forms
{
    /// <summary>
    /// Edits one supplier at a time through the fields panel, and _selectedId decides whether Edit
    /// and Delete have a target. Every successful change clears the fields and rebinds the grid.
    /// </summary>
    public class SupplierForm : Form
    {
        private readonly SupplierRepository _supplierRepo;
        private TextBox txtName;
        private TextBox txtPhone;
        private TextBox txtCompany;
        private TextBox txtBalance;
        private DataGridView dgvSuppliers;
        /// <summary>Id of the supplier loaded from the grid; -1 while none is chosen.</summary>
        private int _selectedId = -1;

        /// <summary>
        /// InitializeComponent runs first so the shared styling and the handlers find the controls
        /// already built.
        /// </summary>
        public SupplierForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _supplierRepo = new SupplierRepository();
        }

        /// <summary>
        /// Returning before base.OnLoad keeps the Load event from firing and leaves the grid
        /// unbound for a user without ViewSuppliers.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewSuppliers"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            LoadData();
        }

        /// <summary>
        /// There is no catch here, so a failure while binding propagates to the caller. After Add,
        /// Edit or Delete it lands in their catch, after the success message has already shown.
        /// </summary>
        private void LoadData()
        {
            dgvSuppliers.DataSource = _supplierRepo.GetAllSuppliers();
            StyleHelper.ApplyGridStyle(dgvSuppliers);
            // The columns are regenerated on every rebind, so the headers are set each time.
            dgvSuppliers.Columns["SupplierId"].Visible = false;
            dgvSuppliers.Columns["Name"].HeaderText = "الاسم";
            dgvSuppliers.Columns["Phone"].HeaderText = "الهاتف";
            dgvSuppliers.Columns["CompanyName"].HeaderText = "الشركة";
            dgvSuppliers.Columns["Balance"].HeaderText = "الرصيد";
            // C2 formats the balance as currency with two decimals in the current culture.
            dgvSuppliers.Columns["Balance"].DefaultCellStyle.Format = "C2";
            dgvSuppliers.Columns["CreatedAt"].HeaderText = "تاريخ الإضافة";
        }

        private Supplier ReadFields()
        {
            // A balance that does not parse becomes zero instead of an error: "abc" or an empty
            // box saves 0, while "150.5" saves 150.5. The name is trimmed, phone and company are
            // kept as typed, and SupplierId carries _selectedId so Edit targets the loaded row.
            decimal.TryParse(txtBalance.Text, out decimal balance);
            return new Supplier { SupplierId = _selectedId, Name = txtName.Text.Trim(), Phone = txtPhone.Text, CompanyName = txtCompany.Text, Balance = balance };
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only the name is required, and the other fields may be empty.
            if (string.IsNullOrWhiteSpace(txtName.Text)) { MessageBox.Show("اسم المورد مطلوب"); return; }
            try
            {
                _supplierRepo.AddSupplier(ReadFields());
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Edit needs a row picked from the grid. The balance box is read-only then, so it
            // still shows the loaded balance.
            if (_selectedId == -1) { MessageBox.Show("اختر مورداً للتعديل"); return; }
            if (string.IsNullOrWhiteSpace(txtName.Text)) { MessageBox.Show("اسم المورد مطلوب"); return; }
            try
            {
                _supplierRepo.UpdateSupplier(ReadFields());
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر مورداً للحذف"); return; }
            // Anything other than Yes in the confirmation leaves the supplier untouched.
            if (MessageBox.Show("هل أنت متأكد من حذف هذا المورد؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                _supplierRepo.DeleteSupplier(_selectedId);
                MessageBox.Show("تم الحذف بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            // 1451: a purchases row still refers to this supplier.
            catch (MySqlException ex) when (ex.Number == 1451)
            {
                // Only error 1451 reaches this message. Any other MySqlException is passed over by
                // the filter and shown raw by the general catch below.
                MessageBox.Show("لا يمكن حذف هذا المورد لأن له فواتير شراء", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            // Resets the form to add mode: there is no target for Edit or Delete, the balance is
            // back to 0 and writable again, and no row is highlighted.
            _selectedId = -1;
            txtName.Text = ""; txtPhone.Text = ""; txtCompany.Text = ""; txtBalance.Text = "0";
            txtBalance.ReadOnly = false;
            dgvSuppliers.ClearSelection();
        }

        private void dgvSuppliers_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row and is ignored.
            if (e.RowIndex < 0) return;
            var row = dgvSuppliers.Rows[e.RowIndex];
            _selectedId = Convert.ToInt32(row.Cells["SupplierId"].Value);
            txtName.Text = row.Cells["Name"].Value?.ToString();
            txtPhone.Text = row.Cells["Phone"].Value?.ToString();
            txtCompany.Text = row.Cells["CompanyName"].Value?.ToString();
            // The balance is copied from the raw cell value, not its C2 display text, so it reads
            // as a plain number.
            txtBalance.Text = row.Cells["Balance"].Value?.ToString();
            // The balance is only set when the supplier is added.
            txtBalance.ReadOnly = true;
        }

        /// <summary>
        /// Returns the same control so it can be placed inline inside an initializer or array. Only
        /// the width is set, and the height stays the control's own.
        /// </summary>
        private static T Place<T>(T c, int x, int y, int width) where T : Control
        {
            c.Location = new Point(x, y);
            c.Width = width;
            c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            return c;
        }

        private static Label NewLabel(string text, int x, int y) =>
            new Label { Text = text, AutoSize = true, Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        /// <summary>
        /// Buttons are 100 wide and 40 high with white text. The handler is attached here, so each
        /// button is wired as it is created.
        /// </summary>
        private static Button NewButton(string name, string text, Color color, int x, int y, EventHandler click)
        {
            var b = Place(new Button { Name = name, Text = text, BackColor = color, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Height = 40 }, x, y, 100);
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Same layout as ProductForm: title strip, fields panel, and the grid filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            var pnlTop = new Panel { Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke, Name = "pnlTop" };
            pnlTop.Controls.Add(new Label { Text = "إدارة الموردين", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right });

            var pnlDetails = new Panel { Dock = DockStyle.Top, Size = new Size(900, 160), Name = "pnlDetails" };
            txtName = Place(new TextBox { Name = "txtName" }, 570, 17, 200);
            txtPhone = Place(new TextBox { Name = "txtPhone" }, 240, 17, 200);
            txtCompany = Place(new TextBox { Name = "txtCompany" }, 570, 57, 200);
            txtBalance = Place(new TextBox { Name = "txtBalance", Text = "0" }, 340, 57, 100);
            pnlDetails.Controls.AddRange(new Control[]
            {
                NewLabel("اسم المورد", 780, 20), txtName, NewLabel("الهاتف", 450, 20), txtPhone,
                NewLabel("الشركة", 780, 60), txtCompany, NewLabel("الرصيد الافتتاحي", 450, 60), txtBalance,
                NewButton("btnAdd", "إضافة", Color.FromArgb(40, 167, 69), 670, 100, btnAdd_Click),
                NewButton("btnEdit", "تعديل", Color.FromArgb(0, 123, 255), 560, 100, btnEdit_Click),
                NewButton("btnDelete", "حذف", Color.FromArgb(220, 53, 69), 450, 100, btnDelete_Click),
                NewButton("btnClear", "جديد", Color.Gray, 340, 100, btnClear_Click)
            });

            dgvSuppliers = new DataGridView
            {
                Name = "dgvSuppliers", Dock = DockStyle.Fill, ReadOnly = true, MultiSelect = false,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, BackgroundColor = Color.White,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            dgvSuppliers.CellClick += dgvSuppliers_CellClick;

            ClientSize = new Size(900, 600);
            Controls.Add(dgvSuppliers);
            Controls.Add(pnlDetails);
            Controls.Add(pnlTop);
            Name = "SupplierForm";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Text = "إدارة الموردين";
        }
    }
}
