/*
 * Runs the customer screen. On load it checks the view permission and binds the customer grid,
 * with phone, address, balance and loyalty points. Clicking a row copies that customer into the
 * fields and stores its id in _selectedId, which Edit needs and Add ignores. The balance field is
 * the opening balance of a new customer: editing keeps the stored balance and points, as
 * CustomerRepository.UpdateCustomer does, so the field is locked while a customer is loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class CustomerForm : Form
    {
        private readonly CustomerRepository _customerRepo;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlDetails;
        private TextBox txtName;
        private TextBox txtPhone;
        private TextBox txtAddress;
        private TextBox txtBalance;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnClear;
        private DataGridView dgvCustomers;
        /// <summary>
        /// Id of the customer loaded from the grid; -1 means none, and Edit refuses to run while
        /// it is -1.
        /// </summary>
        private int _selectedId = -1;

        public CustomerForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _customerRepo = new CustomerRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewCustomers"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                dgvCustomers.DataSource = _customerRepo.GetAllCustomers();
                StyleHelper.ApplyGridStyle(dgvCustomers);
                dgvCustomers.Columns["CustomerId"].Visible = false;
                dgvCustomers.Columns["Name"].HeaderText = "الاسم";
                dgvCustomers.Columns["Phone"].HeaderText = "الهاتف";
                dgvCustomers.Columns["Address"].HeaderText = "العنوان";
                dgvCustomers.Columns["Balance"].HeaderText = "الرصيد";
                dgvCustomers.Columns["Balance"].DefaultCellStyle.Format = "C2";
                dgvCustomers.Columns["Points"].HeaderText = "النقاط";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateForm()) return;
            try
            {
                // An empty or malformed balance is taken as 0, like ProductForm's prices.
                decimal.TryParse(txtBalance.Text, out decimal balance);
                _customerRepo.AddCustomer(new Customer
                {
                    Name = txtName.Text.Trim(),
                    Phone = txtPhone.Text.Trim(),
                    Address = txtAddress.Text.Trim(),
                    Balance = balance,
                    Points = 0
                });
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر عميلاً للتعديل"); return; }
            if (!ValidateForm()) return;
            try
            {
                _customerRepo.UpdateCustomer(new Customer
                {
                    CustomerId = _selectedId,
                    Name = txtName.Text.Trim(),
                    Phone = txtPhone.Text.Trim(),
                    Address = txtAddress.Text.Trim()
                });
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            _selectedId = -1;
            txtName.Text = ""; txtPhone.Text = ""; txtAddress.Text = ""; txtBalance.Text = "0";
            txtBalance.Enabled = true;
            dgvCustomers.ClearSelection();
        }

        private void dgvCustomers_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var row = dgvCustomers.Rows[e.RowIndex];
            _selectedId = Convert.ToInt32(row.Cells["CustomerId"].Value);
            txtName.Text = row.Cells["Name"].Value?.ToString();
            txtPhone.Text = row.Cells["Phone"].Value?.ToString();
            txtAddress.Text = row.Cells["Address"].Value?.ToString();
            txtBalance.Text = row.Cells["Balance"].Value?.ToString();
            txtBalance.Enabled = false;
        }

        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text)) { MessageBox.Show("اسم العميل مطلوب"); return false; }
            return true;
        }

        private static TextBox NewTextBox(string name, int x, int y, int width, string text = "") =>
            new TextBox { Name = name, Text = text, Location = new Point(x, y), Size = new Size(width, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        private static Label NewLabel(string text, int x, int y) =>
            new Label { Text = text, AutoSize = true, Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        private Button NewButton(string name, string text, int x, Color back, EventHandler click)
        {
            var btn = new Button { Name = name, Text = text, Location = new Point(x, 100), Size = new Size(100, 40), BackColor = back, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Top | AnchorStyles.Right, UseVisualStyleBackColor = false };
            btn.Click += click;
            return btn;
        }

        /// <summary>
        /// Controls are added in reverse, as in ProductForm, so pnlTop and pnlDetails dock at the
        /// top and the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(900, 600);
            this.pnlTop = new Panel { Name = "pnlTop", Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke };
            this.lblTitle = new Label { Name = "lblTitle", Text = "إدارة العملاء", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.pnlDetails = new Panel { Name = "pnlDetails", Dock = DockStyle.Top, Size = new Size(900, 150) };
            this.txtName = NewTextBox("txtName", 570, 17, 200);
            this.txtPhone = NewTextBox("txtPhone", 290, 17, 150);
            this.txtAddress = NewTextBox("txtAddress", 240, 57, 530);
            this.txtBalance = NewTextBox("txtBalance", 110, 17, 100, "0");
            this.btnAdd = NewButton("btnAdd", "إضافة", 670, Color.FromArgb(40, 167, 69), btnAdd_Click);
            this.btnEdit = NewButton("btnEdit", "تعديل", 560, Color.FromArgb(0, 123, 255), btnEdit_Click);
            this.btnClear = NewButton("btnClear", "جديد", 450, Color.Gray, btnClear_Click);
            this.dgvCustomers = new DataGridView
            {
                Name = "dgvCustomers", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White, MultiSelect = false,
                ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            this.dgvCustomers.RowTemplate.Height = 35;
            this.dgvCustomers.CellClick += dgvCustomers_CellClick;

            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlDetails.Controls.AddRange(new Control[]
            {
                NewLabel("الاسم", 800, 20), txtName, NewLabel("الهاتف", 460, 20), txtPhone,
                NewLabel("الرصيد", 220, 20), txtBalance, NewLabel("العنوان", 800, 60), txtAddress,
                btnAdd, btnEdit, btnClear
            });
            this.Controls.Add(this.dgvCustomers);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlTop);
            this.Name = "CustomerForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "إدارة العملاء";
            this.ResumeLayout(false);
        }
    }
}
