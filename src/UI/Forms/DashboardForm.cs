/*
 * Shows today's figures on load: the sales total and invoice count from SaleRepository, and the
 * active products whose stock is at or below LowStockThreshold. MainForm makes a new instance
 * each time it shows the dashboard, so the figures are those of the moment it opens. Unlike the
 * other screens it makes no permission check: MainForm opens it only for a user with the
 * ViewDashboard permission.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class DashboardForm : Form
    {
        /// <summary>
        /// A product with this many or fewer in stock is listed as running low.
        /// </summary>
        private const int LowStockThreshold = 5;

        private readonly SaleRepository _saleRepo;
        private readonly ProductRepository _productRepo;
        private Panel pnlTop;
        private Label lblTitle;
        private Panel pnlCards;
        private Label lblTodaySales;
        private Label lblOrderCount;
        private Label lblLowStock;
        private DataGridView dgvLowStock;

        public DashboardForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _saleRepo = new SaleRepository();
            _productRepo = new ProductRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                lblTodaySales.Text = $"مبيعات اليوم: {_saleRepo.GetTotalSales(DateTime.Now):C2}";
                lblOrderCount.Text = $"عدد الفواتير: {_saleRepo.GetOrderCount(DateTime.Now)}";

                dgvLowStock.DataSource = _productRepo.GetLowStockProducts(LowStockThreshold);
                StyleHelper.ApplyGridStyle(dgvLowStock);
                foreach (DataGridViewColumn col in dgvLowStock.Columns)
                    col.Visible = col.Name == "NameAr" || col.Name == "Barcode" || col.Name == "StockQuantity";
                dgvLowStock.Columns["NameAr"].HeaderText = "الصنف";
                dgvLowStock.Columns["Barcode"].HeaderText = "الباركود";
                dgvLowStock.Columns["StockQuantity"].HeaderText = "المخزون";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static Label NewCard(string name, int x, Color back) => new Label
        {
            Name = name, Location = new Point(x, 15), Size = new Size(300, 70), BackColor = back, ForeColor = Color.White,
            Font = new Font("Segoe UI", 14F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter,
            Anchor = AnchorStyles.Top | AnchorStyles.Right
        };

        /// <summary>
        /// Controls are added in reverse, as in ProductForm, so pnlTop and the figures dock at the
        /// top and the low-stock grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(900, 600);
            this.pnlTop = new Panel { Name = "pnlTop", Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke };
            this.lblTitle = new Label { Name = "lblTitle", Text = "لوحة التحكم", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.pnlCards = new Panel { Name = "pnlCards", Dock = DockStyle.Top, Size = new Size(900, 140) };
            this.lblTodaySales = NewCard("lblTodaySales", 560, Color.FromArgb(40, 167, 69));
            this.lblOrderCount = NewCard("lblOrderCount", 240, Color.FromArgb(0, 123, 255));
            this.lblLowStock = new Label { Name = "lblLowStock", Text = $"أصناف منخفضة المخزون ({LowStockThreshold} أو أقل)", AutoSize = true, Location = new Point(640, 110), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            this.dgvLowStock = new DataGridView
            {
                Name = "dgvLowStock", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White,
                ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };

            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlCards.Controls.AddRange(new Control[] { lblTodaySales, lblOrderCount, lblLowStock });
            this.Controls.Add(this.dgvLowStock);
            this.Controls.Add(this.pnlCards);
            this.Controls.Add(this.pnlTop);
            this.Name = "DashboardForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "لوحة التحكم";
            this.ResumeLayout(false);
        }
    }
}
