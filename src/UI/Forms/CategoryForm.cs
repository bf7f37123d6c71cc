/*
 * Runs the category maintenance screen, the only place categories are made. On load it checks the
 * view permission and binds the category grid. Clicking a row copies the category's name into the
 * edit field and stores its id in _selectedId, which Rename and Delete need and Add ignores. Each
 * action goes through CategoryRepository, then clears the field and reloads the grid. ProductForm
 * and the POS read the categories afresh when they open, so a change shows there next time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class CategoryForm : Form
    {
        private readonly CategoryRepository _categoryRepo;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlDetails;
        private Label lblName;
        private TextBox txtName;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private Button btnClear;
        private DataGridView dgvCategories;
        /// <summary>
        /// Id of the category loaded from the grid; -1 means none, and Rename and Delete refuse
        /// to run while it is -1.
        /// </summary>
        private int _selectedId = -1;

        public CategoryForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _categoryRepo = new CategoryRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Checked before base.OnLoad, as in ProductForm: a denied user gets the warning and
            // the form closes without loading anything.
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewCategories"))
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
                dgvCategories.DataSource = _categoryRepo.GetAllCategories();
                StyleHelper.ApplyGridStyle(dgvCategories);
                // CategoryId stays in the grid, hidden, because CellClick reads it.
                dgvCategories.Columns["CategoryId"].Visible = false;
                dgvCategories.Columns["NameAr"].HeaderText = "اسم التصنيف";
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
                _categoryRepo.AddCategory(new Category { NameAr = txtName.Text.Trim() });
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر تصنيفاً للتعديل"); return; }
            if (!ValidateForm()) return;
            try
            {
                _categoryRepo.UpdateCategory(new Category { CategoryId = _selectedId, NameAr = txtName.Text.Trim() });
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر تصنيفاً للحذف"); return; }
            // The category's products are kept, left without a category.
            if (MessageBox.Show("هل أنت متأكد من حذف هذا التصنيف؟ ستبقى أصنافه بدون تصنيف", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    _categoryRepo.DeleteCategory(_selectedId);
                    MessageBox.Show("تم الحذف بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ClearFields(); LoadData();
                }
                catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            _selectedId = -1;
            txtName.Text = "";
            dgvCategories.ClearSelection();
        }

        private void dgvCategories_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a click on the column header, which loads nothing.
            if (e.RowIndex < 0) return;
            var row = dgvCategories.Rows[e.RowIndex];
            _selectedId = Convert.ToInt32(row.Cells["CategoryId"].Value);
            txtName.Text = row.Cells["NameAr"].Value?.ToString();
        }

        private bool ValidateForm()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text)) { MessageBox.Show("اسم التصنيف مطلوب"); return false; }
            return true;
        }

        private Button NewButton(string name, string text, int x, Color back, EventHandler click)
        {
            var btn = new Button { Name = name, Text = text, Location = new Point(x, 60), Size = new Size(100, 40), BackColor = back, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Top | AnchorStyles.Right, UseVisualStyleBackColor = false };
            btn.Click += click;
            return btn;
        }

        /// <summary>
        /// As in ProductForm, controls are added in reverse so docking puts pnlTop at the top,
        /// then pnlDetails, and the Fill grid takes what is left.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(720, 500);
            this.pnlTop = new Panel { Name = "pnlTop", Dock = DockStyle.Top, Size = new Size(720, 50), BackColor = Color.WhiteSmoke };
            this.lblTitle = new Label { Name = "lblTitle", Text = "إدارة التصنيفات", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(320, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.pnlDetails = new Panel { Name = "pnlDetails", Dock = DockStyle.Top, Size = new Size(720, 120) };
            this.lblName = new Label { Name = "lblName", Text = "اسم التصنيف", AutoSize = true, Location = new Point(600, 20), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.txtName = new TextBox { Name = "txtName", Location = new Point(350, 17), Size = new Size(240, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.btnAdd = NewButton("btnAdd", "إضافة", 590, Color.FromArgb(40, 167, 69), btnAdd_Click);
            this.btnEdit = NewButton("btnEdit", "تعديل", 480, Color.FromArgb(0, 123, 255), btnEdit_Click);
            this.btnDelete = NewButton("btnDelete", "حذف", 370, Color.FromArgb(220, 53, 69), btnDelete_Click);
            this.btnClear = NewButton("btnClear", "جديد", 260, Color.Gray, btnClear_Click);
            this.dgvCategories = new DataGridView
            {
                Name = "dgvCategories", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White, MultiSelect = false,
                ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            this.dgvCategories.RowTemplate.Height = 35;
            this.dgvCategories.CellClick += dgvCategories_CellClick;

            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlDetails.Controls.AddRange(new Control[] { lblName, txtName, btnAdd, btnEdit, btnDelete, btnClear });
            this.Controls.Add(this.dgvCategories);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlTop);
            this.Name = "CategoryForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "إدارة التصنيفات";
            this.ResumeLayout(false);
        }
    }
}
