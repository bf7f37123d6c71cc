/*
 * Runs the stock screen. On load it checks the view permission, lists the products with their
 * stock and the adjustments made today. Clicking a product row picks it for an adjustment. Saving
 * sends a signed quantity (positive adds, negative takes away) with its reason and notes to
 * StockAdjustmentRepository.AdjustStock, which both logs it and changes the product's stock, then
 * reloads both grids. The period pickers and Show list the adjustments of any range of days.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    /// <summary>
    /// Holds one pending adjustment at a time, made of the product picked in dgvProducts and the
    /// three text boxes, and keeps both grids in step with the database by reloading them after
    /// every save.
    /// </summary>
    public class StockForm : Form
    {
        private readonly ProductRepository _productRepo;
        private readonly StockAdjustmentRepository _adjustmentRepo;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlDetails;
        private Label lblProduct;
        private Label lblQuantity;
        private TextBox txtQuantity;
        private Label lblReason;
        private TextBox txtReason;
        private Label lblNotes;
        private TextBox txtNotes;
        private Button btnSave;
        private DataGridView dgvProducts;
        private Panel pnlHistory;
        private Label lblFrom;
        private DateTimePicker dtpFrom;
        private Label lblTo;
        private DateTimePicker dtpTo;
        private Button btnSearch;
        private DataGridView dgvAdjustments;
        /// <summary>
        /// Id of the product picked in the grid; -1 means none, and Save refuses to run while it
        /// is -1.
        /// </summary>
        private int _selectedId = -1;

        /// <summary>
        /// InitializeComponent must run first, because the styling call and every handler refer to
        /// the controls it creates.
        /// </summary>
        public StockForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _productRepo = new ProductRepository();
            _adjustmentRepo = new StockAdjustmentRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Returning before base.OnLoad means the Load event is never raised and neither grid
            // is filled when the user lacks the ViewStock permission.
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewStock"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            // Both pickers are set before LoadAdjustments reads them, so the first list covers
            // today only.
            dtpFrom.Value = DateTime.Today;
            dtpTo.Value = DateTime.Today;
            LoadProducts();
            LoadAdjustments();
        }

        private void LoadProducts()
        {
            try
            {
                // Rebinding regenerates the columns, so visibility and headers are applied again
                // on every load. If the data lacks one of the named columns, the name indexer
                // yields null and the resulting exception reaches the catch below as a message.
                dgvProducts.DataSource = _productRepo.GetAllProducts();
                StyleHelper.ApplyGridStyle(dgvProducts);
                // Only name, barcode and stock are shown; ProductId stays hidden for CellClick.
                foreach (DataGridViewColumn col in dgvProducts.Columns)
                    col.Visible = col.Name == "NameAr" || col.Name == "Barcode" || col.Name == "StockQuantity";
                dgvProducts.Columns["NameAr"].HeaderText = "الصنف";
                dgvProducts.Columns["Barcode"].HeaderText = "الباركود";
                dgvProducts.Columns["StockQuantity"].HeaderText = "المخزون";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoadAdjustments()
        {
            try
            {
                // The start is cut to midnight with Date, and the end is passed as the picker
                // holds it. The same call serves load, Show and the refresh after a save, so the
                // list follows the pickers' current range.
                dgvAdjustments.DataSource = _adjustmentRepo.GetAdjustmentsByDate(dtpFrom.Value.Date, dtpTo.Value);
                StyleHelper.ApplyGridStyle(dgvAdjustments);
                dgvAdjustments.Columns["AdjustmentId"].Visible = false;
                dgvAdjustments.Columns["ProductId"].Visible = false;
                dgvAdjustments.Columns["ProductName"].HeaderText = "الصنف";
                dgvAdjustments.Columns["Quantity"].HeaderText = "الكمية";
                dgvAdjustments.Columns["Reason"].HeaderText = "السبب";
                dgvAdjustments.Columns["AdjustmentDate"].HeaderText = "التاريخ";
                dgvAdjustments.Columns["Notes"].HeaderText = "ملاحظات";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل التعديلات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void dgvProducts_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, so clicks on it change nothing.
            if (e.RowIndex < 0) return;
            var row = dgvProducts.Rows[e.RowIndex];
            // The stock shown in the label is the value from the last LoadProducts, not a fresh
            // read.
            _selectedId = Convert.ToInt32(row.Cells["ProductId"].Value);
            lblProduct.Text = $"الصنف: {row.Cells["NameAr"].Value} (المخزون: {row.Cells["StockQuantity"].Value})";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Checks run in order (selection, quantity, reason), and the first failure shows a
            // message and stops. For example "-5" passes as a reduction of five, while "0", "2.5"
            // or an empty box is refused.
            if (_selectedId == -1) { MessageBox.Show("اختر صنفاً من القائمة"); return; }
            // The quantity is signed and must be a whole number other than zero.
            if (!int.TryParse(txtQuantity.Text.Trim(), out int qty) || qty == 0) { MessageBox.Show("أدخل كمية صحيحة (موجبة للزيادة، سالبة للنقص)"); return; }
            // A reason of only spaces is refused. An accepted one is stored trimmed, and blank
            // notes are stored as null.
            if (string.IsNullOrWhiteSpace(txtReason.Text)) { MessageBox.Show("السبب مطلوب"); return; }
            try
            {
                // The fields and selection are cleared only after AdjustStock returns. If it
                // throws, the catch shows the message and everything typed stays for another try.
                _adjustmentRepo.AdjustStock(new StockAdjustment
                {
                    ProductId = _selectedId,
                    Quantity = qty,
                    Reason = txtReason.Text.Trim(),
                    AdjustmentDate = DateTime.Now,
                    Notes = string.IsNullOrWhiteSpace(txtNotes.Text) ? null : txtNotes.Text.Trim()
                });
                MessageBox.Show("تم تعديل المخزون بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Resetting to -1 forces a fresh pick before the next save, since the reloaded
                // grid may list a different stock for the same product.
                _selectedId = -1;
                lblProduct.Text = "الصنف: -";
                txtQuantity.Text = ""; txtReason.Text = ""; txtNotes.Text = "";
                LoadProducts();
                LoadAdjustments();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Show just reruns LoadAdjustments with the pickers' current values.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) => LoadAdjustments();

        /// <summary>
        /// Labels and boxes are anchored top-right so they keep their place against the right edge
        /// of the right-to-left form as it resizes.
        /// </summary>
        private static Label NewLabel(string text, int x, int y) =>
            new Label { Text = text, AutoSize = true, Location = new Point(x, y), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        private static TextBox NewTextBox(string name, int x, int y, int width) =>
            new TextBox { Name = name, Location = new Point(x, y), Size = new Size(width, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };

        /// <summary>
        /// The grids are read-only with single full-row selection, so a click always yields one
        /// whole row for CellClick.
        /// </summary>
        private static DataGridView NewGrid(string name) => new DataGridView
        {
            Name = name, Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White, MultiSelect = false,
            ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };

        /// <summary>
        /// Controls are added in reverse, as in ProductForm: pnlTop and pnlDetails dock at the top,
        /// the adjustments panel at the bottom, and the product grid fills the middle.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(900, 650);
            this.pnlTop = new Panel { Name = "pnlTop", Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke };
            this.lblTitle = new Label { Name = "lblTitle", Text = "إدارة المخزون", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.pnlDetails = new Panel { Name = "pnlDetails", Dock = DockStyle.Top, Size = new Size(900, 130) };
            this.lblProduct = new Label { Name = "lblProduct", Text = "الصنف: -", Location = new Point(380, 15), Size = new Size(500, 23), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.lblQuantity = NewLabel("الكمية (+/-)", 790, 55);
            this.txtQuantity = NewTextBox("txtQuantity", 680, 52, 100);
            this.lblReason = NewLabel("السبب", 620, 55);
            this.txtReason = NewTextBox("txtReason", 440, 52, 170);
            this.lblNotes = NewLabel("ملاحظات", 370, 55);
            this.txtNotes = NewTextBox("txtNotes", 110, 52, 250);
            this.btnSave = new Button { Name = "btnSave", Text = "حفظ التعديل", Location = new Point(680, 88), Size = new Size(120, 40), BackColor = Color.FromArgb(0, 123, 255), ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Anchor = AnchorStyles.Top | AnchorStyles.Right, UseVisualStyleBackColor = false };
            this.btnSave.Click += btnSave_Click;
            this.dgvProducts = NewGrid("dgvProducts");
            this.dgvProducts.CellClick += dgvProducts_CellClick;

            this.pnlHistory = new Panel { Name = "pnlHistory", Dock = DockStyle.Bottom, Size = new Size(900, 230) };
            var pnlPeriod = new Panel { Name = "pnlPeriod", Dock = DockStyle.Top, Size = new Size(900, 45), BackColor = Color.WhiteSmoke };
            this.lblFrom = NewLabel("من", 850, 12);
            this.dtpFrom = new DateTimePicker { Name = "dtpFrom", Format = DateTimePickerFormat.Short, Location = new Point(700, 8), Size = new Size(140, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.lblTo = NewLabel("إلى", 660, 12);
            this.dtpTo = new DateTimePicker { Name = "dtpTo", Format = DateTimePickerFormat.Short, Location = new Point(510, 8), Size = new Size(140, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.btnSearch = new Button { Name = "btnSearch", Text = "عرض", Location = new Point(400, 5), Size = new Size(100, 35), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.btnSearch.Click += btnSearch_Click;
            this.dgvAdjustments = NewGrid("dgvAdjustments");

            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlDetails.Controls.AddRange(new Control[] { lblProduct, lblQuantity, txtQuantity, lblReason, txtReason, lblNotes, txtNotes, btnSave });
            pnlPeriod.Controls.AddRange(new Control[] { lblFrom, dtpFrom, lblTo, dtpTo, btnSearch });
            this.pnlHistory.Controls.Add(this.dgvAdjustments);
            this.pnlHistory.Controls.Add(pnlPeriod);
            this.Controls.Add(this.dgvProducts);
            this.Controls.Add(this.pnlHistory);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.pnlTop);
            this.Name = "StockForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "إدارة المخزون";
            this.ResumeLayout(false);
        }
    }
}
