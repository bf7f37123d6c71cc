/*
 * Runs the purchase invoice screen. On load it checks the view permission and fills the supplier
 * and product lists. Each added line (product, quantity, unit cost) goes into _items and the lines
 * grid, and the total is their subtotals' sum. Save passes the invoice to
 * PurchaseRepository.CreatePurchase for the logged-in user, which raises each product's stock and
 * sets its cost to the unit cost, then starts a new invoice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class PurchaseForm : Form
    {
        private readonly SupplierRepository _supplierRepo;
        private readonly ProductRepository _productRepo;
        /// <summary>
        /// Not readonly and not set in the constructor: OnLoad creates it once the supplier list
        /// has loaded (see the note there).
        /// </summary>
        private PurchaseRepository _purchaseRepo;
        private ComboBox cmbSupplier;
        private TextBox txtInvoice;
        private TextBox txtNotes;
        private ComboBox cmbProduct;
        private TextBox txtQuantity;
        private TextBox txtUnitCost;
        private Label lblTotal;
        private DataGridView dgvItems;
        /// <summary>The invoice lines, in the same order as the rows of dgvItems.</summary>
        private readonly List<PurchaseItem> _items = new List<PurchaseItem>();

        public PurchaseForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _supplierRepo = new SupplierRepository();
            _productRepo = new ProductRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The check comes before base.OnLoad, so a refused user gets no Load event and no
            // lists are read.
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewPurchases"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            try
            {
                // The combo boxes are bound to the repository lists, so SelectedItem is a Product
                // and SelectedValue is the id named by ValueMember.
                cmbSupplier.DataSource = _supplierRepo.GetAllSuppliers();
                cmbSupplier.DisplayMember = "Name";
                cmbSupplier.ValueMember = "SupplierId";
                cmbProduct.DataSource = _productRepo.GetAllProducts();
                cmbProduct.DisplayMember = "NameAr";
                cmbProduct.ValueMember = "ProductId";
                // GetAllSuppliers has created the suppliers table, which purchases refers to, so
                // the purchase tables can be created now.
                _purchaseRepo = new PurchaseRepository();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnAddItem_Click(object sender, EventArgs e)
        {
            // Nothing selected, which happens when the product list is empty, stops here with a
            // message.
            if (!(cmbProduct.SelectedItem is Product product)) { MessageBox.Show("اختر الصنف"); return; }
            if (!int.TryParse(txtQuantity.Text, out int qty) || qty <= 0) { MessageBox.Show("الكمية غير صحيحة"); return; }
            // The unit cost is not checked: text that won't parse leaves cost at 0, and the line
            // is still added at zero cost.
            decimal.TryParse(txtUnitCost.Text, out decimal cost);

            // The subtotal is fixed when the line is added; 3 units at 2.50 give 7.50.
            var item = new PurchaseItem { ProductId = product.ProductId, Quantity = qty, UnitCost = cost, Subtotal = qty * cost };
            _items.Add(item);
            // Cell values go in the grid's column order: product name, quantity, unit cost,
            // subtotal.
            dgvItems.Rows.Add(product.NameAr, qty, cost, item.Subtotal);
            // Quantity and cost reset for the next line, while the chosen product stays selected.
            txtQuantity.Text = "1"; txtUnitCost.Text = "0";
            UpdateTotal();
        }

        private void btnRemoveItem_Click(object sender, EventArgs e)
        {
            if (dgvItems.CurrentRow == null) return;
            // _items and the grid rows share indexes. The list entry is removed first, while
            // CurrentRow still points at the same row, so both removals use one index.
            _items.RemoveAt(dgvItems.CurrentRow.Index);
            dgvItems.Rows.RemoveAt(dgvItems.CurrentRow.Index);
            UpdateTotal();
        }

        /// <summary>
        /// The total sums _items, not the grid cells; with no lines it shows 0.
        /// </summary>
        private void UpdateTotal() => lblTotal.Text = $"الإجمالي: {_items.Sum(i => i.Subtotal):C2}";

        private void btnSave_Click(object sender, EventArgs e)
        {
            // SelectedValue is null when there are no suppliers or the list failed to load.
            if (cmbSupplier.SelectedValue == null) { MessageBox.Show("اختر المورد"); return; }
            if (_items.Count == 0) { MessageBox.Show("أضف صنفاً واحداً على الأقل"); return; }
            try
            {
                // The cast assumes SupplierId is an int, and a user must be logged in for
                // CurrentUser.UserId. The stored total is the same sum the footer shows.
                var purchase = new Purchase
                {
                    SupplierId = (int)cmbSupplier.SelectedValue,
                    UserId = AuthenticationService.CurrentUser.UserId,
                    TotalAmount = _items.Sum(i => i.Subtotal),
                    InvoiceNumber = txtInvoice.Text,
                    Notes = txtNotes.Text
                };
                // The repository gets a copy of the list, so clearing _items afterwards does not
                // touch what it received.
                _purchaseRepo.CreatePurchase(purchase, new List<PurchaseItem>(_items));
                MessageBox.Show("تم حفظ فاتورة الشراء بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The form resets only after a successful save; if the save throws, the lines stay
                // for another try. The supplier stays selected in both cases.
                _items.Clear();
                dgvItems.Rows.Clear();
                txtInvoice.Text = ""; txtNotes.Text = "";
                UpdateTotal();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Sets position and width and anchors the control to the top and right edges. It returns
        /// the same control, so it can be assigned in one expression.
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
        /// Every button is flat, 100 by 40, with white text on the given colour, and the handler is
        /// wired here.
        /// </summary>
        private static Button NewButton(string name, string text, Color color, int x, int y, EventHandler click)
        {
            var b = Place(new Button { Name = name, Text = text, BackColor = color, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Height = 40 }, x, y, 100);
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Title strip, the invoice header and line entry panel, a footer with the total and Save,
        /// and the lines grid filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            var pnlTop = new Panel { Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke, Name = "pnlTop" };
            pnlTop.Controls.Add(new Label { Text = "فواتير الشراء", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right });

            var pnlDetails = new Panel { Dock = DockStyle.Top, Size = new Size(900, 150), Name = "pnlDetails" };
            cmbSupplier = Place(new ComboBox { Name = "cmbSupplier", DropDownStyle = ComboBoxStyle.DropDownList }, 570, 17, 200);
            txtInvoice = Place(new TextBox { Name = "txtInvoice" }, 340, 17, 130);
            txtNotes = Place(new TextBox { Name = "txtNotes" }, 20, 17, 230);
            cmbProduct = Place(new ComboBox { Name = "cmbProduct", DropDownStyle = ComboBoxStyle.DropDownList }, 570, 57, 200);
            txtQuantity = Place(new TextBox { Name = "txtQuantity", Text = "1" }, 400, 57, 70);
            txtUnitCost = Place(new TextBox { Name = "txtUnitCost", Text = "0" }, 250, 57, 70);
            pnlDetails.Controls.AddRange(new Control[]
            {
                NewLabel("المورد", 780, 20), cmbSupplier, NewLabel("رقم الفاتورة", 480, 20), txtInvoice,
                NewLabel("ملاحظات", 260, 20), txtNotes,
                NewLabel("الصنف", 780, 60), cmbProduct, NewLabel("الكمية", 480, 60), txtQuantity,
                NewLabel("سعر الوحدة", 330, 60), txtUnitCost,
                NewButton("btnAddItem", "إضافة صنف", Color.FromArgb(40, 167, 69), 670, 95, btnAddItem_Click),
                NewButton("btnRemoveItem", "حذف صنف", Color.FromArgb(220, 53, 69), 560, 95, btnRemoveItem_Click)
            });

            var pnlFooter = new Panel { Dock = DockStyle.Bottom, Size = new Size(900, 60), BackColor = Color.WhiteSmoke, Name = "pnlFooter" };
            lblTotal = Place(new Label { Name = "lblTotal", Text = "الإجمالي: 0.00", Font = new Font("Segoe UI", 14F, FontStyle.Bold), Height = 30, TextAlign = ContentAlignment.MiddleRight }, 500, 15, 380);
            var btnSave = NewButton("btnSave", "حفظ الفاتورة", Color.FromArgb(0, 123, 255), 20, 10, btnSave_Click);
            pnlFooter.Controls.AddRange(new Control[] { lblTotal, btnSave });

            dgvItems = new DataGridView
            {
                Name = "dgvItems", Dock = DockStyle.Fill, ReadOnly = true, MultiSelect = false,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, BackgroundColor = Color.White,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            dgvItems.Columns.Add("Product", "الصنف");
            dgvItems.Columns.Add("Quantity", "الكمية");
            dgvItems.Columns.Add("UnitCost", "سعر الوحدة");
            dgvItems.Columns.Add("Subtotal", "الإجمالي");
            dgvItems.Columns["UnitCost"].DefaultCellStyle.Format = "C2";
            dgvItems.Columns["Subtotal"].DefaultCellStyle.Format = "C2";

            ClientSize = new Size(900, 600);
            Controls.Add(dgvItems);
            Controls.Add(pnlFooter);
            Controls.Add(pnlDetails);
            Controls.Add(pnlTop);
            Name = "PurchaseForm";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Text = "فواتير الشراء";
        }
    }
}
