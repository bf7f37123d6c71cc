using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FastFoodSystem.Models;

namespace FastFoodSystem.UI.Forms
{
    partial class DeliveryForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnlTop;
        private Button btnRefresh;
        private Button btnNewOrder;
        private Button btnPrintInvoice;
        private Button btnPrint;
        private DataGridView dgvOrders;

        /// <summary>
        /// The order whose invoice btnPrintInvoice opens; null until one is chosen.
        /// </summary>
        private DeliveryOrder? _selectedOrder;

        public DeliveryForm()
        {
            InitializeComponent();
            SetupIcons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A 16-pixel round LED of the given colour with a lighter spot at its top, for the
        /// toolbar buttons.
        /// </summary>
        private static Bitmap GenerateLedIcon(Color color)
        {
            var bmp = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(bmp))
            using (var brush = new SolidBrush(color))
            using (var shine = new SolidBrush(Color.FromArgb(150, Color.White)))
            using (var rim = new Pen(ControlPaint.Dark(color), 1))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillEllipse(brush, 1, 1, 13, 13);
                g.DrawEllipse(rim, 1, 1, 13, 13);
                g.FillEllipse(shine, 4, 3, 5, 4);
            }
            return bmp;
        }

        private void InitializeComponent()
        {
            this.pnlTop = new Panel();
            this.btnRefresh = new Button();
            this.btnNewOrder = new Button();
            this.btnPrintInvoice = new Button();
            this.btnPrint = new Button();
            this.dgvOrders = new DataGridView();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.btnRefresh);
            this.pnlTop.Controls.Add(this.btnNewOrder);
            this.pnlTop.Controls.Add(this.btnPrintInvoice);
            this.pnlTop.Controls.Add(this.btnPrint);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Height = 60;
            this.pnlTop.Name = "pnlTop";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new Point(20, 12);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(130, 36);
            this.btnRefresh.Text = "تحديث";
            this.btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefresh.Click += new System.EventHandler(this.BtnRefresh_Click);
            // 
            // btnNewOrder
            // 
            this.btnNewOrder.Location = new Point(160, 12);
            this.btnNewOrder.Name = "btnNewOrder";
            this.btnNewOrder.Size = new Size(130, 36);
            this.btnNewOrder.Text = "طلب جديد";
            this.btnNewOrder.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnNewOrder.Click += new System.EventHandler(this.BtnNewOrder_Click);
            // 
            // btnPrintInvoice
            // 
            this.btnPrintInvoice.Location = new Point(300, 12);
            this.btnPrintInvoice.Name = "btnPrintInvoice";
            this.btnPrintInvoice.Size = new Size(150, 36);
            this.btnPrintInvoice.Text = "طباعة الفاتورة";
            this.btnPrintInvoice.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnPrintInvoice.Click += new System.EventHandler(this.BtnPrintInvoice_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new Point(460, 12);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(130, 36);
            this.btnPrint.Text = "طباعة";
            this.btnPrint.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // dgvOrders: the delivery orders, newest first; the selected row is _selectedOrder.
            // 
            this.dgvOrders.AllowUserToAddRows = false;
            this.dgvOrders.AutoGenerateColumns = false;
            this.dgvOrders.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "DeliveryOrderId", HeaderText = "الرقم" });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CustomerName", HeaderText = "العميل" });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CustomerPhone", HeaderText = "الهاتف" });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "DeliveryAddress", HeaderText = "العنوان" });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "TotalAmount", HeaderText = "الإجمالي", DefaultCellStyle = { Format = "F2" } });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "StatusText", HeaderText = "الحالة" });
            this.dgvOrders.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "OrderDateDisplay", HeaderText = "التاريخ" });
            this.dgvOrders.Dock = DockStyle.Fill;
            this.dgvOrders.MultiSelect = false;
            this.dgvOrders.Name = "dgvOrders";
            this.dgvOrders.ReadOnly = true;
            this.dgvOrders.RowHeadersVisible = false;
            this.dgvOrders.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvOrders.SelectionChanged += new System.EventHandler(this.DgvOrders_SelectionChanged);
            // 
            // DeliveryForm
            // 
            this.ClientSize = new Size(900, 600);
            this.Controls.Add(this.dgvOrders);
            this.Controls.Add(this.pnlTop);
            this.Name = "DeliveryForm";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "التوصيل";
            this.Load += new System.EventHandler(this.BtnRefresh_Click);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
