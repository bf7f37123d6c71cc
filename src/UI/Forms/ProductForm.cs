/*
 * Runs the product maintenance screen. On load it checks the view permission, fills both category
 * lists and binds the product grid, filtered by the chosen category. Clicking a grid row copies
 * that product into the edit fields and stores its id in _selectedId, which Edit and Delete need
 * and Add ignores. Add, Edit and Delete each go through ProductRepository, then clear the fields
 * and reload the grid. Browse copies a chosen picture into the Resources\Images folder under the
 * application's startup path and keeps only its file name for saving with the product.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class ProductForm : Form
    {
        private readonly ProductRepository _productRepo;
        private readonly CategoryRepository _categoryRepo;
        private System.ComponentModel.IContainer components;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlDetails;
        private Label label1;
        private TextBox txtNameAr;
        private Label label2;
        private TextBox txtNameEn;
        private Label label7;
        private ComboBox cmbCategory;
        private Label label3;
        private TextBox txtPrice;
        private Label label4;
        private TextBox txtCost;
        private Label label5;
        private TextBox txtStock;
        private Label labelBarcode;
        private TextBox txtBarcode;
        private Label label6;
        private PictureBox picProduct;
        private Button btnBrowse;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private Button btnClear;
        private Panel pnlFilter;
        private Label labelFilter;
        private ComboBox cmbFilterCategory;
        private DataGridView dgvProducts;
        /// <summary>
        /// Id of the product loaded from the grid. -1 means no row is chosen, and Edit and Delete
        /// refuse to run while it is -1.
        /// </summary>
        private int _selectedId = -1;
        /// <summary>
        /// Holds only a file name, relative to Resources\Images. It is empty when there is no
        /// picture, and Add and Edit save it as the product's ImagePath.
        /// </summary>
        private string _uploadedImagePath = "";

        public ProductForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _productRepo = new ProductRepository();
            _categoryRepo = new CategoryRepository();
        }
        
        protected override void OnLoad(EventArgs e)
        {
            // The check runs before base.OnLoad, so on a denied user the form closes without
            // raising Load or loading any data.
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewProducts"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            LoadCategories();
            LoadData();
        }

        private void LoadCategories()
        {
            var cats = _categoryRepo.GetAllCategories();
            
            // Binding each combo to its own list instance keeps the two from sharing one position
            // through the form's BindingContext. Otherwise, picking a filter would also move the
            // edit category.
            cmbCategory.DataSource = new List<Category>(cats); // Copy for editing
            cmbCategory.DisplayMember = "NameAr";
            cmbCategory.ValueMember = "CategoryId";

            var allCats = new List<Category>(cats);
            // The CategoryId 0 entry is the "all" choice at the top of the filter. LoadData reads
            // 0 as "no filter", so choosing it calls GetAllProducts instead of
            // GetProductsByCategory.
            allCats.Insert(0, new Category { CategoryId = 0, NameAr = "الكل" });
            cmbFilterCategory.DataSource = allCats;
            cmbFilterCategory.DisplayMember = "NameAr";
            cmbFilterCategory.ValueMember = "CategoryId";
        }

        private void LoadData()
        {
            try
            {
                int catId = 0;
                // Setting the filter DataSource can raise SelectedIndexChanged before ValueMember
                // is set. At that point SelectedValue is the Category object itself, so both the
                // int and the Category forms are read. Anything else stays 0 and lists all
                // products.
                object sel = cmbFilterCategory.SelectedValue;
                if (sel is int) catId = (int)sel;
                else if (sel is Category c) catId = c.CategoryId;

                List<Product> list;
                if (catId == 0)
                    list = _productRepo.GetAllProducts();
                else
                    list = _productRepo.GetProductsByCategory(catId);
                    
                dgvProducts.DataSource = list;
                StyleHelper.ApplyGridStyle(dgvProducts);
                // Each new DataSource regenerates the grid columns from Product's properties, so
                // the headers, hiding and formats must be set again after every reload.
                SetupGridColumns();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading data: " + ex.Message);
            }
        }

        private void SetupGridColumns()
        {
            // The hidden columns stay in the grid because CellClick still reads ProductId,
            // CategoryId and ImagePath from the row cells.
            if (dgvProducts.Columns["ProductId"] != null) dgvProducts.Columns["ProductId"].Visible = false;
            if (dgvProducts.Columns["CategoryId"] != null) dgvProducts.Columns["CategoryId"].Visible = false;
            if (dgvProducts.Columns["ImagePath"] != null) dgvProducts.Columns["ImagePath"].Visible = false;
            if (dgvProducts.Columns["IsActive"] != null) dgvProducts.Columns["IsActive"].Visible = false;

            dgvProducts.Columns["NameAr"].HeaderText = "الاسم العربي";
            dgvProducts.Columns["NameEn"].HeaderText = "الاسم الإنجليزي";
            dgvProducts.Columns["Price"].HeaderText = "السعر";
            // With "C2" a price of 12.5 shows as the current culture's currency with two decimals,
            // for example 12.50 plus the currency symbol.
            dgvProducts.Columns["Price"].DefaultCellStyle.Format = "C2";
            dgvProducts.Columns["Cost"].HeaderText = "التكلفة";
            dgvProducts.Columns["Cost"].DefaultCellStyle.Format = "C2";
            dgvProducts.Columns["StockQuantity"].HeaderText = "المخزون";
            if (dgvProducts.Columns["Barcode"] != null) dgvProducts.Columns["Barcode"].HeaderText = "الباركود";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Create Images folder if not exists
                    string dir = System.IO.Path.Combine(Application.StartupPath, "Resources", "Images");
                    if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);

                    // Copy file
                    string fileName = Guid.NewGuid().ToString() + System.IO.Path.GetExtension(ofd.FileName);
                    string dest = System.IO.Path.Combine(dir, fileName);
                    System.IO.File.Copy(ofd.FileName, dest);

                    _uploadedImagePath = fileName; // Save relative name
                    picProduct.ImageLocation = dest;
                }
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateForm()) return;
            try
            {
                Product p = new Product
                {
                    NameAr = txtNameAr.Text,
                    NameEn = txtNameEn.Text,
                    CategoryId = (int)cmbCategory.SelectedValue,
                    Price = ParseDecimal(txtPrice.Text),
                    Cost = ParseDecimal(txtCost.Text),
                    StockQuantity = ParseInt(txtStock.Text),
                    Barcode = txtBarcode.Text,
                    ImagePath = _uploadedImagePath
                };
                
                _productRepo.AddProduct(p);
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields();
                LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر صنفاً للتعديل"); return; }
            if (!ValidateForm()) return;

            try
            {
                Product p = new Product
                {
                    ProductId = _selectedId,
                    NameAr = txtNameAr.Text,
                    NameEn = txtNameEn.Text,
                    CategoryId = (int)cmbCategory.SelectedValue,
                    Price = ParseDecimal(txtPrice.Text),
                    Cost = ParseDecimal(txtCost.Text),
                    StockQuantity = ParseInt(txtStock.Text),
                    Barcode = txtBarcode.Text,
                    ImagePath = _uploadedImagePath
                };
                _productRepo.UpdateProduct(p);
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر صنفاً للحذف"); return; }
            // Deletion runs only after the user answers Yes. The fields and the grid are refreshed
            // only when DeleteProduct succeeds.
            if (MessageBox.Show("هل أنت متأكد من حذف هذا الصنف؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    _productRepo.DeleteProduct(_selectedId);
                    MessageBox.Show("تم الحذف بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ClearFields(); LoadData();
                }
                catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }
        
        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            // Resetting to -1 makes Edit and Delete refuse to run until another row is clicked, so
            // a later edit cannot overwrite the product just saved or deleted.
            _selectedId = -1;
            txtNameAr.Text = ""; txtNameEn.Text = ""; 
            txtPrice.Text = "0"; txtCost.Text = "0"; txtStock.Text = "0"; txtBarcode.Text = "";
            _uploadedImagePath = "";
            picProduct.Image = null;
            if (cmbCategory.Items.Count > 0) cmbCategory.SelectedIndex = 0;
            dgvProducts.ClearSelection();
        }

        private void dgvProducts_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a click on the column header, which loads nothing.
            if (e.RowIndex >= 0)
            {
                var row = dgvProducts.Rows[e.RowIndex];
                _selectedId = Convert.ToInt32(row.Cells["ProductId"].Value);
                txtNameAr.Text = row.Cells["NameAr"].Value?.ToString();
                txtNameEn.Text = row.Cells["NameEn"].Value?.ToString();
                txtPrice.Text = row.Cells["Price"].Value?.ToString();
                txtCost.Text = row.Cells["Cost"].Value?.ToString();
                txtStock.Text = row.Cells["StockQuantity"].Value?.ToString();
                txtBarcode.Text = row.Cells["Barcode"].Value?.ToString();
                
                var catVal = row.Cells["CategoryId"].Value;
                // A null or DBNull category clears the selection, so ValidateForm will reject an
                // edit until a category is chosen.
                if (catVal != null && catVal != DBNull.Value) cmbCategory.SelectedValue = catVal;
                else cmbCategory.SelectedIndex = -1;
                
                // Image
                string img = row.Cells["ImagePath"].Value?.ToString();
                _uploadedImagePath = img;
                if (!string.IsNullOrEmpty(img))
                {
                    // The full path is rebuilt from the stored file name in the same folder that
                    // btnBrowse_Click copies into. A missing file just blanks the picture.
                    string path = System.IO.Path.Combine(Application.StartupPath, "Resources", "Images", img);
                    if (System.IO.File.Exists(path)) picProduct.ImageLocation = path;
                    else picProduct.Image = null;
                }
                else
                {
                    picProduct.Image = null;
                }
            }
        }

        /// <summary>
        /// Changing the filter only rebinds the grid. The edit fields and _selectedId keep whatever
        /// was loaded before.
        /// </summary>
        private void cmbFilterCategory_SelectedIndexChanged(object sender, EventArgs e) => LoadData();
        
        /// <summary>
        /// Only the Arabic name and the category are required. Price, cost and stock are not
        /// checked here because the parse helpers turn bad input into 0.
        /// </summary>
        private bool ValidateForm()
        {
            if (String.IsNullOrWhiteSpace(txtNameAr.Text)) { MessageBox.Show("الاسم العربي مطلوب"); return false; }
            if (cmbCategory.SelectedIndex < 0) { MessageBox.Show("التصنيف مطلوب"); return false; }
            return true;
        }

        /// <summary>
        /// TryParse uses the current culture and sets v to 0 on failure, so an empty or malformed
        /// field yields 0 instead of an exception.
        /// </summary>
        private decimal ParseDecimal(string txt) { decimal.TryParse(txt, out decimal v); return v; }
        private int ParseInt(string txt) { int.TryParse(txt, out int v); return v; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added to the form in reverse. Docking lays out the last-added control
        /// first, so pnlTop sits at the very top, then pnlDetails and pnlFilter, and the Fill grid
        /// takes the space left over. The grid is read-only with single full-row selection, which
        /// matches the single _selectedId.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new Panel();
            this.lblTitle = new Label();
            this.pnlDetails = new Panel();
            this.btnBrowse = new Button();
            this.picProduct = new PictureBox();
            this.label6 = new Label();
            this.txtStock = new TextBox();
            this.label5 = new Label();
            this.txtCost = new TextBox();
            this.label4 = new Label();
            this.txtPrice = new TextBox();
            this.label3 = new Label();
            this.cmbCategory = new ComboBox();
            this.label7 = new Label();
            this.txtNameEn = new TextBox();
            this.label2 = new Label();
            this.txtNameAr = new TextBox();
            this.label1 = new Label();
            this.txtBarcode = new TextBox();
            this.labelBarcode = new Label();
            this.btnClear = new Button();
            this.btnDelete = new Button();
            this.btnEdit = new Button();
            this.btnAdd = new Button();
            this.dgvProducts = new DataGridView();
            this.pnlFilter = new Panel();
            this.cmbFilterCategory = new ComboBox();
            this.labelFilter = new Label();
            this.pnlTop.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picProduct).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvProducts).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.WhiteSmoke;
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(900, 50);
            this.pnlTop.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = false;
            this.lblTitle.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
            this.lblTitle.Location = new Point(500, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(380, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "إدارة الأصناف";
            this.lblTitle.TextAlign = ContentAlignment.MiddleRight;
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.btnBrowse);
            this.pnlDetails.Controls.Add(this.picProduct);
            this.pnlDetails.Controls.Add(this.label6);
            this.pnlDetails.Controls.Add(this.txtStock);
            this.pnlDetails.Controls.Add(this.label5);
            this.pnlDetails.Controls.Add(this.txtCost);
            this.pnlDetails.Controls.Add(this.label4);
            this.pnlDetails.Controls.Add(this.txtPrice);
            this.pnlDetails.Controls.Add(this.label3);
            this.pnlDetails.Controls.Add(this.cmbCategory);
            this.pnlDetails.Controls.Add(this.label7);
            this.pnlDetails.Controls.Add(this.txtNameEn);
            this.pnlDetails.Controls.Add(this.label2);
            this.pnlDetails.Controls.Add(this.txtNameAr);
            this.pnlDetails.Controls.Add(this.label1);
            this.pnlDetails.Controls.Add(this.txtBarcode);
            this.pnlDetails.Controls.Add(this.labelBarcode);
            this.pnlDetails.Controls.Add(this.btnClear);
            this.pnlDetails.Controls.Add(this.btnDelete);
            this.pnlDetails.Controls.Add(this.btnEdit);
            this.pnlDetails.Controls.Add(this.btnAdd);
            this.pnlDetails.Dock = DockStyle.Top;
            this.pnlDetails.Location = new Point(0, 50);
            this.pnlDetails.Name = "pnlDetails";
            this.pnlDetails.Size = new Size(900, 240);
            this.pnlDetails.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(780, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(71, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "الاسم (عربي)";
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtNameAr
            // 
            this.txtNameAr.Location = new Point(570, 17);
            this.txtNameAr.Name = "txtNameAr";
            this.txtNameAr.Size = new Size(200, 23);
            this.txtNameAr.TabIndex = 1;
            this.txtNameAr.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(450, 20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(74, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "الاسم (English)";
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtNameEn
            // 
            this.txtNameEn.Location = new Point(240, 17);
            this.txtNameEn.Name = "txtNameEn";
            this.txtNameEn.Size = new Size(200, 23);
            this.txtNameEn.TabIndex = 3;
            this.txtNameEn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(800, 60);
            this.label7.Name = "label7";
            this.label7.Size = new Size(42, 15);
            this.label7.TabIndex = 4;
            this.label7.Text = "التصنيف";
            this.label7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // cmbCategory
            // 
            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCategory.FormattingEnabled = true;
            this.cmbCategory.Location = new Point(570, 57);
            this.cmbCategory.Name = "cmbCategory";
            this.cmbCategory.Size = new Size(200, 23);
            this.cmbCategory.TabIndex = 5;
            this.cmbCategory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(460, 60);
            this.label3.Name = "label3";
            this.label3.Size = new Size(63, 15);
            this.label3.TabIndex = 6;
            this.label3.Text = "سعر البيع";
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtPrice
            // 
            this.txtPrice.Location = new Point(340, 57);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(100, 23);
            this.txtPrice.TabIndex = 7;
            this.txtPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtPrice.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(280, 60);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 15);
            this.label4.TabIndex = 8;
            this.label4.Text = "التكلفة";
            this.label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtCost
            // 
            this.txtCost.Location = new Point(170, 57);
            this.txtCost.Name = "txtCost";
            this.txtCost.Size = new Size(100, 23);
            this.txtCost.TabIndex = 9;
            this.txtCost.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtCost.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(800, 100);
            this.label5.Name = "label5";
            this.label5.Size = new Size(42, 15);
            this.label5.TabIndex = 10;
            this.label5.Text = "الكمية";
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtStock
            // 
            this.txtStock.Location = new Point(670, 97);
            this.txtStock.Name = "txtStock";
            this.txtStock.Size = new Size(100, 23);
            this.txtStock.TabIndex = 11;
            this.txtStock.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtStock.Text = "0";
            // 
            // labelBarcode
            // 
            this.labelBarcode.AutoSize = true;
            this.labelBarcode.Location = new Point(600, 100);
            this.labelBarcode.Name = "labelBarcode";
            this.labelBarcode.Size = new Size(46, 15);
            this.labelBarcode.TabIndex = 12;
            this.labelBarcode.Text = "الباركود";
            this.labelBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new Point(470, 97);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new Size(120, 23);
            this.txtBarcode.TabIndex = 13;
            this.txtBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(120, 20);
            this.label6.Name = "label6";
            this.label6.Size = new Size(36, 15);
            this.label6.TabIndex = 14;
            this.label6.Text = "الصورة";
            // 
            // picProduct
            // 
            this.picProduct.BorderStyle = BorderStyle.FixedSingle;
            this.picProduct.Location = new Point(60, 40);
            this.picProduct.Name = "picProduct";
            this.picProduct.Size = new Size(100, 100);
            this.picProduct.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picProduct.TabIndex = 15;
            this.picProduct.TabStop = false;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = Color.FromArgb(0, 123, 255);
            this.btnBrowse.FlatStyle = FlatStyle.Flat;
            this.btnBrowse.ForeColor = Color.White;
            this.btnBrowse.Location = new Point(60, 145);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(100, 30);
            this.btnBrowse.TabIndex = 16;
            this.btnBrowse.Text = "اختيار...";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = Color.FromArgb(40, 167, 69);
            this.btnAdd.FlatStyle = FlatStyle.Flat;
            this.btnAdd.ForeColor = Color.White;
            this.btnAdd.Location = new Point(670, 180);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(100, 40);
            this.btnAdd.TabIndex = 17;
            this.btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnAdd.Text = "إضافة";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.BackColor = Color.FromArgb(0, 123, 255);
            this.btnEdit.FlatStyle = FlatStyle.Flat;
            this.btnEdit.ForeColor = Color.White;
            this.btnEdit.Location = new Point(560, 180);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(100, 40);
            this.btnEdit.TabIndex = 18;
            this.btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnEdit.Text = "تعديل";
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = Color.FromArgb(220, 53, 69);
            this.btnDelete.FlatStyle = FlatStyle.Flat;
            this.btnDelete.ForeColor = Color.White;
            this.btnDelete.Location = new Point(450, 180);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(100, 40);
            this.btnDelete.TabIndex = 19;
            this.btnDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDelete.Text = "حذف";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColor = Color.Gray;
            this.btnClear.FlatStyle = FlatStyle.Flat;
            this.btnClear.ForeColor = Color.White;
            this.btnClear.Location = new Point(340, 180);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(100, 40);
            this.btnClear.TabIndex = 20;
            this.btnClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClear.Text = "جديد";
            this.btnClear.UseVisualStyleBackColor = false;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // pnlFilter
            // 
            this.pnlFilter.BackColor = Color.WhiteSmoke;
            this.pnlFilter.Controls.Add(this.cmbFilterCategory);
            this.pnlFilter.Controls.Add(this.labelFilter);
            this.pnlFilter.Dock = DockStyle.Top;
            this.pnlFilter.Location = new Point(0, 290);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new Size(900, 40);
            this.pnlFilter.TabIndex = 2;
            // 
            // labelFilter
            // 
            this.labelFilter.AutoSize = true;
            this.labelFilter.Location = new Point(785, 12);
            this.labelFilter.Name = "labelFilter";
            this.labelFilter.Size = new Size(95, 15);
            this.labelFilter.TabIndex = 0;
            this.labelFilter.Text = "تصفية حسب:";
            this.labelFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // cmbFilterCategory
            // 
            this.cmbFilterCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFilterCategory.FormattingEnabled = true;
            this.cmbFilterCategory.Location = new Point(580, 9);
            this.cmbFilterCategory.Name = "cmbFilterCategory";
            this.cmbFilterCategory.Size = new Size(200, 23);
            this.cmbFilterCategory.TabIndex = 1;
            this.cmbFilterCategory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmbFilterCategory.SelectedIndexChanged += new EventHandler(this.cmbFilterCategory_SelectedIndexChanged);
            // 
            // dgvProducts
            // 
            this.dgvProducts.AllowUserToAddRows = false;
            this.dgvProducts.AllowUserToDeleteRows = false;
            this.dgvProducts.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvProducts.BackgroundColor = Color.White;
            this.dgvProducts.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProducts.Dock = DockStyle.Fill;
            this.dgvProducts.Location = new Point(0, 330);
            this.dgvProducts.MultiSelect = false;
            this.dgvProducts.Name = "dgvProducts";
            this.dgvProducts.ReadOnly = true;
            this.dgvProducts.RowTemplate.Height = 35;
            this.dgvProducts.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvProducts.Size = new Size(900, 270);
            this.dgvProducts.TabIndex = 3;
            this.dgvProducts.CellClick += new DataGridViewCellEventHandler(this.dgvProducts_CellClick);
            // 
            // ProductForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.dgvProducts);
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlTop);
            this.Name = "ProductForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "إدارة الأصناف";
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlDetails.ResumeLayout(false);
            this.pnlDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.picProduct).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvProducts).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
