/*
 * Runs the user screen. On load it checks the view permission, fills the role list from the
 * stored roles and binds the grid with every user, inactive ones too. Clicking a row copies that
 * user into the fields and stores its id in _selectedId, which Edit and Deactivate need and Add
 * ignores. Passwords are stored only as AuthenticationService hashes: Add needs one, while Edit
 * with an empty password sends no hash, so UserRepository.UpdateUser keeps the old one. The
 * barcode is what the login screen's barcode login looks up; an empty one is stored as NULL.
 * Deactivate is UserRepository.DeleteUser, which only clears is_active, so the user can no longer
 * log in but stays in the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class UserForm : Form
    {
        private readonly UserRepository _userRepo;
        private readonly PermissionRepository _permissionRepo;
        private readonly AuthenticationService _authService;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlDetails;
        private TextBox txtUsername;
        private TextBox txtFullName;
        private TextBox txtPassword;
        private ComboBox cmbRole;
        private TextBox txtBarcode;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private Button btnClear;
        private DataGridView dgvUsers;
        /// <summary>
        /// Id of the user loaded from the grid; -1 means none, and Edit and Deactivate refuse to
        /// run while it is -1.
        /// </summary>
        private int _selectedId = -1;
        /// <summary>
        /// The loaded user's active flag, sent back unchanged by Edit, which UpdateUser writes.
        /// </summary>
        private bool _selectedActive = true;

        public UserForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _userRepo = new UserRepository();
            _permissionRepo = new PermissionRepository();
            _authService = new AuthenticationService();
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewUsers"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            cmbRole.DataSource = _permissionRepo.GetAllRoles();
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                dgvUsers.DataSource = _userRepo.GetAllUsers();
                StyleHelper.ApplyGridStyle(dgvUsers);
                dgvUsers.Columns["UserId"].Visible = false;
                dgvUsers.Columns["PasswordHash"].Visible = false;
                dgvUsers.Columns["Username"].HeaderText = "اسم المستخدم";
                dgvUsers.Columns["FullName"].HeaderText = "الاسم الكامل";
                dgvUsers.Columns["Role"].HeaderText = "الدور";
                dgvUsers.Columns["IsActive"].HeaderText = "نشط";
                dgvUsers.Columns["Barcode"].HeaderText = "الباركود";
                dgvUsers.Columns["CreatedAt"].HeaderText = "تاريخ الإنشاء";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private User ReadFields()
        {
            return new User
            {
                UserId = _selectedId,
                Username = txtUsername.Text.Trim(),
                FullName = txtFullName.Text.Trim(),
                Role = cmbRole.SelectedItem.ToString(),
                Barcode = string.IsNullOrWhiteSpace(txtBarcode.Text) ? null : txtBarcode.Text.Trim(),
                // An empty password gives an empty hash, which UpdateUser reads as "keep the old".
                PasswordHash = txtPassword.Text == "" ? "" : _authService.HashPassword(txtPassword.Text)
            };
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateForm()) return;
            if (txtPassword.Text == "") { MessageBox.Show("كلمة المرور مطلوبة"); return; }
            try
            {
                var user = ReadFields();
                user.IsActive = true;
                _userRepo.AddUser(user);
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر مستخدماً للتعديل"); return; }
            if (!ValidateForm()) return;
            try
            {
                var user = ReadFields();
                user.IsActive = _selectedActive;
                _userRepo.UpdateUser(user);
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر مستخدماً لإيقافه"); return; }
            if (MessageBox.Show("هل أنت متأكد من إيقاف هذا المستخدم؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    _userRepo.DeleteUser(_selectedId);
                    MessageBox.Show("تم إيقاف المستخدم", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ClearFields(); LoadData();
                }
                catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            _selectedId = -1;
            _selectedActive = true;
            txtUsername.Text = ""; txtFullName.Text = ""; txtPassword.Text = ""; txtBarcode.Text = "";
            if (cmbRole.Items.Count > 0) cmbRole.SelectedIndex = 0;
            dgvUsers.ClearSelection();
        }

        private void dgvUsers_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var row = dgvUsers.Rows[e.RowIndex];
            _selectedId = Convert.ToInt32(row.Cells["UserId"].Value);
            _selectedActive = Convert.ToBoolean(row.Cells["IsActive"].Value);
            txtUsername.Text = row.Cells["Username"].Value?.ToString();
            txtFullName.Text = row.Cells["FullName"].Value?.ToString();
            txtBarcode.Text = row.Cells["Barcode"].Value?.ToString();
            // The password field is left empty: saving it so keeps the stored hash.
            txtPassword.Text = "";
            // A role with no stored permissions is not in the list, and then none is selected.
            cmbRole.SelectedIndex = cmbRole.Items.IndexOf(row.Cells["Role"].Value?.ToString());
        }

        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtUsername.Text)) { MessageBox.Show("اسم المستخدم مطلوب"); return false; }
            if (cmbRole.SelectedIndex < 0) { MessageBox.Show("الدور مطلوب"); return false; }
            return true;
        }

        private static TextBox NewTextBox(string name, int x, int y) =>
            new TextBox { Name = name, Location = new Point(x, y), Size = new Size(200, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        private static Label NewLabel(string text, int x, int y) =>
            new Label { Text = text, AutoSize = true, Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        private Button NewButton(string name, string text, int x, Color back, EventHandler click)
        {
            var btn = new Button { Name = name, Text = text, Location = new Point(x, 140), Size = new Size(100, 40), BackColor = back, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Top | AnchorStyles.Right, UseVisualStyleBackColor = false };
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
            this.lblTitle = new Label { Name = "lblTitle", Text = "إدارة المستخدمين", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.pnlDetails = new Panel { Name = "pnlDetails", Dock = DockStyle.Top, Size = new Size(900, 190) };
            this.txtUsername = NewTextBox("txtUsername", 570, 17);
            this.txtFullName = NewTextBox("txtFullName", 240, 17);
            this.txtPassword = NewTextBox("txtPassword", 570, 57);
            this.txtPassword.UseSystemPasswordChar = true;
            this.cmbRole = new ComboBox { Name = "cmbRole", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(240, 57), Size = new Size(200, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.txtBarcode = NewTextBox("txtBarcode", 570, 97);
            this.btnAdd = NewButton("btnAdd", "إضافة", 670, Color.FromArgb(40, 167, 69), btnAdd_Click);
            this.btnEdit = NewButton("btnEdit", "تعديل", 560, Color.FromArgb(0, 123, 255), btnEdit_Click);
            this.btnDelete = NewButton("btnDelete", "إيقاف", 450, Color.FromArgb(220, 53, 69), btnDelete_Click);
            this.btnClear = NewButton("btnClear", "جديد", 340, Color.Gray, btnClear_Click);
            this.dgvUsers = new DataGridView
            {
                Name = "dgvUsers", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White, MultiSelect = false,
                ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            this.dgvUsers.RowTemplate.Height = 35;
            this.dgvUsers.CellClick += dgvUsers_CellClick;

            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlDetails.Controls.AddRange(new Control[]
            {
                NewLabel("اسم المستخدم", 780, 20), txtUsername, NewLabel("الاسم الكامل", 450, 20), txtFullName,
                NewLabel("كلمة المرور", 780, 60), txtPassword, NewLabel("الدور", 450, 60), cmbRole,
                NewLabel("الباركود", 780, 100), txtBarcode, btnAdd, btnEdit, btnDelete, btnClear
            });
            this.Controls.Add(this.dgvUsers);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlTop);
            this.Name = "UserForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "إدارة المستخدمين";
            this.ResumeLayout(false);
        }
    }
}
