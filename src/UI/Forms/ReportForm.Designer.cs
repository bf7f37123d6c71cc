namespace FastFoodSystem.UI.Forms
{
    partial class ReportForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnAdvancedReports;
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.BindingSource salesBindingSource;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.DataGridView dgvSales;
        private System.Windows.Forms.Panel pnlFooter;
        private System.Windows.Forms.Label lblTotalSales;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabSales;
        private System.Windows.Forms.TabPage tabProfitLoss;
        private System.Windows.Forms.TabPage tabSuppliers;
        
        // Profit Loss Controls
        private System.Windows.Forms.Panel pnlPLFilter;
        private System.Windows.Forms.DateTimePicker dtpPLFrom;
        private System.Windows.Forms.DateTimePicker dtpPLTo;
        private System.Windows.Forms.Button btnPLCalculate;
        private System.Windows.Forms.Label lblPLRevenue;
        private System.Windows.Forms.Label lblPLExpenses;
        private System.Windows.Forms.Label lblPLCOGS;
        private System.Windows.Forms.Label lblPLNetProfit;

        // Supplier Controls
        private System.Windows.Forms.Panel pnlSupplierControls;
        private System.Windows.Forms.ComboBox cmbSuppliers;
        private System.Windows.Forms.DateTimePicker dtpSupplierFrom;
        private System.Windows.Forms.DateTimePicker dtpSupplierTo;
        private System.Windows.Forms.Button btnSupplierSearch;
        private System.Windows.Forms.DataGridView dgvSupplierStatement;
        private System.Windows.Forms.TabPage tabCustomers;
        private System.Windows.Forms.Panel pnlCustomerControls;
        private System.Windows.Forms.ComboBox cmbCustomers;
        private System.Windows.Forms.DateTimePicker dtpCustomerFrom;
        private System.Windows.Forms.DateTimePicker dtpCustomerTo;
        private System.Windows.Forms.Button btnCustomerSearch;
        private System.Windows.Forms.DataGridView dgvCustomerStatement;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnAdvancedReports = new System.Windows.Forms.Button();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.dgvSales = new System.Windows.Forms.DataGridView();
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.lblTotalSales = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabSales = new System.Windows.Forms.TabPage();
            this.tabProfitLoss = new System.Windows.Forms.TabPage();
            this.tabSuppliers = new System.Windows.Forms.TabPage();
            this.pnlPLFilter = new System.Windows.Forms.Panel();
            this.dtpPLFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpPLTo = new System.Windows.Forms.DateTimePicker();
            this.btnPLCalculate = new System.Windows.Forms.Button();
            this.lblPLRevenue = new System.Windows.Forms.Label();
            this.lblPLExpenses = new System.Windows.Forms.Label();
            this.lblPLCOGS = new System.Windows.Forms.Label();
            this.lblPLNetProfit = new System.Windows.Forms.Label();
            
            this.pnlSupplierControls = new System.Windows.Forms.Panel();
            this.cmbSuppliers = new System.Windows.Forms.ComboBox();
            this.dtpSupplierFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpSupplierTo = new System.Windows.Forms.DateTimePicker();
            this.btnSupplierSearch = new System.Windows.Forms.Button();
            this.dgvSupplierStatement = new System.Windows.Forms.DataGridView();
            this.tabCustomers = new System.Windows.Forms.TabPage();
            this.pnlCustomerControls = new System.Windows.Forms.Panel();
            this.cmbCustomers = new System.Windows.Forms.ComboBox();
            this.dtpCustomerFrom = new System.Windows.Forms.DateTimePicker();
            this.dtpCustomerTo = new System.Windows.Forms.DateTimePicker();
            this.btnCustomerSearch = new System.Windows.Forms.Button();
            this.dgvCustomerStatement = new System.Windows.Forms.DataGridView();
            
            this.pnlTop.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSales)).BeginInit();
            this.pnlFooter.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabSales.SuspendLayout();
            this.tabProfitLoss.SuspendLayout();
            this.tabSuppliers.SuspendLayout();
            this.tabCustomers.SuspendLayout();
            this.pnlPLFilter.SuspendLayout();
            this.pnlSupplierControls.SuspendLayout();
            this.pnlCustomerControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSupplierStatement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomerStatement)).BeginInit();
            this.SuspendLayout();
            
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Controls.Add(this.btnAdvancedReports);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(800, 50);
            this.pnlTop.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = false;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(500, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(280, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "تقارير المبيعات";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAdvancedReports
            // 
            this.btnAdvancedReports.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            this.btnAdvancedReports.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdvancedReports.ForeColor = System.Drawing.Color.White;
            this.btnAdvancedReports.Location = new System.Drawing.Point(20, 8);
            this.btnAdvancedReports.Name = "btnAdvancedReports";
            this.btnAdvancedReports.Size = new System.Drawing.Size(140, 35);
            this.btnAdvancedReports.TabIndex = 1;
            this.btnAdvancedReports.Text = "التقارير المتقدمة";
            this.btnAdvancedReports.UseVisualStyleBackColor = false;
            this.btnAdvancedReports.Click += new System.EventHandler(this.btnAdvancedReports_Click);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.btnSearch);
            this.pnlFilter.Controls.Add(this.label2);
            this.pnlFilter.Controls.Add(this.label1);
            this.pnlFilter.Controls.Add(this.dtpTo);
            this.pnlFilter.Controls.Add(this.dtpFrom);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilter.Location = new System.Drawing.Point(0, 50);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(800, 60);
            this.pnlFilter.TabIndex = 1;
            // 
            // dtpFrom
            // 
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFrom.Location = new System.Drawing.Point(620, 20);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new System.Drawing.Size(120, 23);
            this.dtpFrom.TabIndex = 0;
            // 
            // dtpTo
            // 
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTo.Location = new System.Drawing.Point(450, 20);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new System.Drawing.Size(120, 23);
            this.dtpTo.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(750, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 15);
            this.label1.TabIndex = 2;
            this.label1.Text = "من:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(580, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "إلى:";
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.ForeColor = System.Drawing.Color.White;
            this.btnSearch.Location = new System.Drawing.Point(330, 15);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(100, 35);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "بحث";
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // dgvSales
            // 
            this.dgvSales.AllowUserToAddRows = false;
            this.dgvSales.AllowUserToDeleteRows = false;
            this.dgvSales.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSales.BackgroundColor = System.Drawing.Color.White;
            this.dgvSales.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSales.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSales.Location = new System.Drawing.Point(0, 110);
            this.dgvSales.Name = "dgvSales";
            this.dgvSales.ReadOnly = true;
            this.dgvSales.RowTemplate.Height = 30;
            this.dgvSales.Size = new System.Drawing.Size(800, 440);
            this.dgvSales.TabIndex = 2;
            // 
            // pnlFooter
            // 
            this.pnlFooter.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlFooter.Controls.Add(this.lblTotalSales);
            this.pnlFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFooter.Location = new System.Drawing.Point(0, 550);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(800, 50);
            this.pnlFooter.TabIndex = 3;
            // 
            // lblTotalSales
            // 
            this.lblTotalSales.AutoSize = false;
            this.lblTotalSales.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lblTotalSales.ForeColor = System.Drawing.Color.Green;
            this.lblTotalSales.Location = new System.Drawing.Point(400, 12);
            this.lblTotalSales.Name = "lblTotalSales";
            this.lblTotalSales.Size = new System.Drawing.Size(380, 25);
            this.lblTotalSales.TabIndex = 0;
            this.lblTotalSales.Text = "إجمالي المبيعات: 0.00";
            this.lblTotalSales.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSales);
            this.tabControl1.Controls.Add(this.tabProfitLoss);
            this.tabControl1.Controls.Add(this.tabSuppliers);
            this.tabControl1.Controls.Add(this.tabCustomers);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 50);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(800, 550);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.RightToLeftLayout = true;
            // 
            // tabSales
            // 
            this.tabSales.Controls.Add(this.dgvSales);
            this.tabSales.Controls.Add(this.pnlFooter);
            this.tabSales.Controls.Add(this.pnlFilter);
            this.tabSales.Location = new System.Drawing.Point(4, 24);
            this.tabSales.Name = "tabSales";
            this.tabSales.Padding = new System.Windows.Forms.Padding(3);
            this.tabSales.Size = new System.Drawing.Size(792, 522);
            this.tabSales.TabIndex = 0;
            this.tabSales.Text = "المبيعات اليومية";
            this.tabSales.UseVisualStyleBackColor = true;
            // 
            // tabProfitLoss
            // 
            this.tabProfitLoss.Controls.Add(this.lblPLNetProfit);
            this.tabProfitLoss.Controls.Add(this.lblPLCOGS);
            this.tabProfitLoss.Controls.Add(this.lblPLExpenses);
            this.tabProfitLoss.Controls.Add(this.lblPLRevenue);
            this.tabProfitLoss.Controls.Add(this.pnlPLFilter);
            this.tabProfitLoss.Location = new System.Drawing.Point(4, 24);
            this.tabProfitLoss.Name = "tabProfitLoss";
            this.tabProfitLoss.Padding = new System.Windows.Forms.Padding(3);
            this.tabProfitLoss.Size = new System.Drawing.Size(792, 522);
            this.tabProfitLoss.TabIndex = 1;
            this.tabProfitLoss.Text = "الأرباح والخسائر";
            this.tabProfitLoss.UseVisualStyleBackColor = true;
            // 
            // pnlPLFilter
            // 
            this.pnlPLFilter.Controls.Add(this.btnPLCalculate);
            this.pnlPLFilter.Controls.Add(this.dtpPLTo);
            this.pnlPLFilter.Controls.Add(this.dtpPLFrom);
            this.pnlPLFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPLFilter.Location = new System.Drawing.Point(3, 3);
            this.pnlPLFilter.Name = "pnlPLFilter";
            this.pnlPLFilter.Size = new System.Drawing.Size(786, 60);
            // 
            // dtpPLFrom
            // 
            this.dtpPLFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpPLFrom.Location = new System.Drawing.Point(600, 20);
            this.dtpPLFrom.Size = new System.Drawing.Size(120, 23);
            // 
            // dtpPLTo
            // 
            this.dtpPLTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpPLTo.Location = new System.Drawing.Point(450, 20);
            this.dtpPLTo.Size = new System.Drawing.Size(120, 23);
            // 
            // btnPLCalculate
            // 
            this.btnPLCalculate.Text = "احسب";
            this.btnPLCalculate.Location = new System.Drawing.Point(300, 15);
            this.btnPLCalculate.Size = new System.Drawing.Size(100, 35);
            this.btnPLCalculate.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            this.btnPLCalculate.ForeColor = System.Drawing.Color.White;
            this.btnPLCalculate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // 
            // lblPLRevenue
            // 
            this.lblPLRevenue.AutoSize = true;
            this.lblPLRevenue.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblPLRevenue.ForeColor = System.Drawing.Color.Green;
            this.lblPLRevenue.Location = new System.Drawing.Point(500, 100);
            this.lblPLRevenue.Text = "إجمالي الإيرادات: 0.00";
            // 
            // lblPLExpenses
            // 
            this.lblPLExpenses.AutoSize = true;
            this.lblPLExpenses.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblPLExpenses.ForeColor = System.Drawing.Color.Red;
            this.lblPLExpenses.Location = new System.Drawing.Point(500, 150);
            this.lblPLExpenses.Text = "إجمالي المصاريف: 0.00";
            // 
            // lblPLCOGS
            // 
            this.lblPLCOGS.AutoSize = true;
            this.lblPLCOGS.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.lblPLCOGS.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblPLCOGS.Location = new System.Drawing.Point(500, 200);
            this.lblPLCOGS.Text = "تكلفة البضاعة: 0.00";
            // 
            // lblPLNetProfit
            // 
            this.lblPLNetProfit.AutoSize = true;
            this.lblPLNetProfit.Font = new System.Drawing.Font("Segoe UI", 20F, System.Drawing.FontStyle.Bold);
            this.lblPLNetProfit.ForeColor = System.Drawing.Color.Blue;
            this.lblPLNetProfit.Location = new System.Drawing.Point(500, 280);
            this.lblPLNetProfit.Text = "صافي الربح: 0.00";

            // 
            // tabSuppliers
            // 
            this.tabSuppliers.Controls.Add(this.dgvSupplierStatement);
            this.tabSuppliers.Controls.Add(this.pnlSupplierControls);
            this.tabSuppliers.Location = new System.Drawing.Point(4, 24);
            this.tabSuppliers.Name = "tabSuppliers";
            this.tabSuppliers.Size = new System.Drawing.Size(792, 522);
            this.tabSuppliers.TabIndex = 2;
            this.tabSuppliers.Text = "كشف حساب مورد";
            this.tabSuppliers.UseVisualStyleBackColor = true;
            // 
            // pnlSupplierControls
            // 
            this.pnlSupplierControls.Controls.Add(this.btnSupplierSearch);
            this.pnlSupplierControls.Controls.Add(this.dtpSupplierTo);
            this.pnlSupplierControls.Controls.Add(this.dtpSupplierFrom);
            this.pnlSupplierControls.Controls.Add(this.cmbSuppliers);
            this.pnlSupplierControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSupplierControls.Size = new System.Drawing.Size(792, 70);
            this.pnlSupplierControls.Location = new System.Drawing.Point(0, 0);
            // 
            // cmbSuppliers
            // 
            this.cmbSuppliers.Location = new System.Drawing.Point(550, 20);
            this.cmbSuppliers.Size = new System.Drawing.Size(200, 23);
            this.cmbSuppliers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // dtpSupplierFrom
            // 
            this.dtpSupplierFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpSupplierFrom.Location = new System.Drawing.Point(400, 20);
            this.dtpSupplierFrom.Size = new System.Drawing.Size(120, 23);
            // 
            // dtpSupplierTo
            // 
            this.dtpSupplierTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpSupplierTo.Location = new System.Drawing.Point(250, 20);
            this.dtpSupplierTo.Size = new System.Drawing.Size(120, 23);
            // 
            // btnSupplierSearch
            // 
            this.btnSupplierSearch.Text = "عرض";
            this.btnSupplierSearch.Location = new System.Drawing.Point(130, 15);
            this.btnSupplierSearch.Size = new System.Drawing.Size(100, 35);
            this.btnSupplierSearch.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            this.btnSupplierSearch.ForeColor = System.Drawing.Color.White;
            this.btnSupplierSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // 
            // dgvSupplierStatement
            // 
            this.dgvSupplierStatement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSupplierStatement.BackgroundColor = System.Drawing.Color.White;
            this.dgvSupplierStatement.ReadOnly = true;
            this.dgvSupplierStatement.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSupplierStatement.Location = new System.Drawing.Point(0, 70);

            // 
            // tabCustomers
            // 
            this.tabCustomers.Controls.Add(this.dgvCustomerStatement);
            this.tabCustomers.Controls.Add(this.pnlCustomerControls);
            this.tabCustomers.Location = new System.Drawing.Point(4, 24);
            this.tabCustomers.Name = "tabCustomers";
            this.tabCustomers.Size = new System.Drawing.Size(792, 522);
            this.tabCustomers.TabIndex = 3;
            this.tabCustomers.Text = "كشف حساب زبون";
            this.tabCustomers.UseVisualStyleBackColor = true;
            // 
            // pnlCustomerControls
            // 
            this.pnlCustomerControls.Controls.Add(this.btnCustomerSearch);
            this.pnlCustomerControls.Controls.Add(this.dtpCustomerTo);
            this.pnlCustomerControls.Controls.Add(this.dtpCustomerFrom);
            this.pnlCustomerControls.Controls.Add(this.cmbCustomers);
            this.pnlCustomerControls.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCustomerControls.Size = new System.Drawing.Size(792, 70);
            this.pnlCustomerControls.Location = new System.Drawing.Point(0, 0);
            // 
            // cmbCustomers
            // 
            this.cmbCustomers.Location = new System.Drawing.Point(550, 20);
            this.cmbCustomers.Size = new System.Drawing.Size(200, 23);
            this.cmbCustomers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // dtpCustomerFrom
            // 
            this.dtpCustomerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpCustomerFrom.Location = new System.Drawing.Point(400, 20);
            this.dtpCustomerFrom.Size = new System.Drawing.Size(120, 23);
            // 
            // dtpCustomerTo
            // 
            this.dtpCustomerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpCustomerTo.Location = new System.Drawing.Point(250, 20);
            this.dtpCustomerTo.Size = new System.Drawing.Size(120, 23);
            // 
            // btnCustomerSearch
            // 
            this.btnCustomerSearch.Text = "عرض";
            this.btnCustomerSearch.Location = new System.Drawing.Point(130, 15);
            this.btnCustomerSearch.Size = new System.Drawing.Size(100, 35);
            this.btnCustomerSearch.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            this.btnCustomerSearch.ForeColor = System.Drawing.Color.White;
            this.btnCustomerSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // 
            // dgvCustomerStatement
            // 
            this.dgvCustomerStatement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCustomerStatement.BackgroundColor = System.Drawing.Color.White;
            this.dgvCustomerStatement.ReadOnly = true;
            this.dgvCustomerStatement.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCustomerStatement.Location = new System.Drawing.Point(0, 70);

            this.ReportForm_Layout();
            // 
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pnlTop);
            this.Name = "ReportForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.Text = "ReportForm";

            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSales)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabSales.ResumeLayout(false);
            this.tabProfitLoss.ResumeLayout(false);
            this.tabProfitLoss.PerformLayout();
            this.tabSuppliers.ResumeLayout(false);
            this.tabCustomers.ResumeLayout(false);
            this.pnlPLFilter.ResumeLayout(false);
            this.pnlSupplierControls.ResumeLayout(false);
            this.pnlCustomerControls.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSupplierStatement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCustomerStatement)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            this.ResumeLayout(false);
        }

        void ReportForm_Layout()
        {
        }

        #endregion
    }
}
