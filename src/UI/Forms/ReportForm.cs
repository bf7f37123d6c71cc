/*
 * Shows a reports screen with four tabs: sales for a date range with their total, profit and loss
 * for a period, and account statements for one chosen supplier or one chosen customer. The
 * constructor creates one repository for each data area and connects the buttons. OnLoad checks
 * the report permission, sets default date ranges, loads today's sales and fills both party lists.
 * Each tab then queries its repository only when its button is clicked, and binds the result to
 * labels or a grid that is restyled and relabelled on every load.
 */
using FastFoodSystem.BLL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FastFoodSystem.UI.Forms
{
    public partial class ReportForm : Form
    {
        /// <summary>
        /// Sales rows come from this repository, while the profit and loss figures and both
        /// statements come from _reportingRepo.
        /// </summary>
        private readonly SaleRepository _saleRepo;
        private readonly ReportingRepository _reportingRepo;
        private readonly SupplierRepository _supplierRepo;
        private readonly CustomerRepository _customerRepo;

        /// <summary>
        /// Wires the profit and loss button and both statement buttons here, so each click runs one
        /// query with the current picker values.
        /// </summary>
        public ReportForm()
        {
            InitializeComponent();
            Helpers.StyleHelper.ApplyFormStyle(this);
            _saleRepo = new SaleRepository();
            _reportingRepo = new ReportingRepository();
            _supplierRepo = new SupplierRepository();
            _customerRepo = new CustomerRepository();
            btnSearch.Click += btnSearch_Click;
            btnPLCalculate.Click += (s, e) => CalculateProfitLoss();
            btnSupplierSearch.Click += (s, e) => LoadSupplierStatement();
            btnCustomerSearch.Click += (s, e) => LoadCustomerStatement();
        }

        /// <summary>
        /// The permission check runs before base.OnLoad, so a user without access sees the warning
        /// and the form closes before any data is loaded or the Load event is raised.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (!PermissionManager.CanView("ViewReports"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
                return;
            }
            base.OnLoad(e);
            // The sales range defaults to today only, so the first LoadData call lists just
            // today's sales.
            dtpFrom.Value = DateTime.Today;
            dtpTo.Value = DateTime.Today;
            
            // Default Profit Loss to start of month
            dtpPLFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // The other three ranges default to the first of the current month through today. For
            // example, a form opened on the 17th covers days 1 to 17.
            dtpPLTo.Value = DateTime.Today;

            // Default Supplier to start of month
            dtpSupplierFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtpSupplierTo.Value = DateTime.Today;

            // Default Customer to start of month
            dtpCustomerFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtpCustomerTo.Value = DateTime.Today;

            // Runs after every picker has its default, because each loader reads the picker values
            // when it is called.
            LoadData();
            LoadSuppliers();
            LoadCustomers();
        }

        /// <summary>
        /// Binding the list as DataSource makes SelectedValue the supplier's SupplierId. Any
        /// exception is shown and leaves the list empty, so SelectedValue stays null and
        /// LoadSupplierStatement returns without doing anything.
        /// </summary>
        private void LoadSuppliers()
        {
            try
            {
                var suppliers = _supplierRepo.GetAllSuppliers();
                cmbSuppliers.DataSource = suppliers;
                cmbSuppliers.DisplayMember = "Name";
                cmbSuppliers.ValueMember = "SupplierId";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل الموردين: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirrors LoadSuppliers for customers and shows its failure the same way, after which
        /// LoadCustomerStatement does nothing.
        /// </summary>
        private void LoadCustomers()
        {
            try
            {
                var customers = _customerRepo.GetAllCustomers();
                cmbCustomers.DataSource = customers;
                cmbCustomers.DisplayMember = "Name";
                cmbCustomers.ValueMember = "CustomerId";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل العملاء: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only displays the figures that GetProfitLoss returns; no amount is computed on this
        /// form.
        /// </summary>
        private void CalculateProfitLoss()
        {
            try
            {
                var report = _reportingRepo.GetProfitLoss(dtpPLFrom.Value, dtpPLTo.Value);
                
                lblPLRevenue.Text = $"إجمالي الإيرادات: {report.TotalSales:C2}";
                lblPLExpenses.Text = $"إجمالي المصاريف: {report.TotalExpenses:C2}";
                lblPLCOGS.Text = $"تكلفة البضاعة: {report.TotalCostOfGoods:C2}";
                lblPLNetProfit.Text = $"صافي الربح: {report.NetProfit:C2}";
                
                // Zero counts as a profit and is shown in blue. Only a negative net profit turns
                // the label red.
                lblPLNetProfit.ForeColor = report.NetProfit >= 0 ? Color.Blue : Color.Red;
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في حساب الأرباح: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void LoadSupplierStatement()
        {
            // SelectedValue is null when the list is empty, for example after LoadSuppliers
            // failed. In that case the click has no effect and no message is shown.
            if (cmbSuppliers.SelectedValue == null) return;

            try
            {
                // The unboxing cast succeeds only if SupplierId is exactly an int. Any other type
                // throws an exception, which the catch below reports.
                int supplierId = (int)cmbSuppliers.SelectedValue;
                var statement = _reportingRepo.GetSupplierStatement(supplierId, dtpSupplierFrom.Value, dtpSupplierTo.Value);
                
                // Columns are looked up by name with no null checks, unlike LoadData. If a column
                // is missing, the grid stays bound but the remaining headers are skipped and an
                // error is shown.
                dgvSupplierStatement.DataSource = statement;
                Helpers.StyleHelper.ApplyGridStyle(dgvSupplierStatement);
                
                dgvSupplierStatement.Columns["Date"].HeaderText = "التاريخ";
                dgvSupplierStatement.Columns["Type"].HeaderText = "النوع";
                dgvSupplierStatement.Columns["Reference"].HeaderText = "المرجع";
                // The Debit and Credit headers here are worded differently from the customer grid,
                // because the side that owes is reversed for suppliers.
                dgvSupplierStatement.Columns["Debit"].HeaderText = "مدين (لنا)";
                dgvSupplierStatement.Columns["Debit"].DefaultCellStyle.Format = "C2";
                dgvSupplierStatement.Columns["Credit"].HeaderText = "دائن (علينا)";
                dgvSupplierStatement.Columns["Credit"].DefaultCellStyle.Format = "C2";
                dgvSupplierStatement.Columns["Balance"].HeaderText = "الرصيد";
                dgvSupplierStatement.Columns["Balance"].DefaultCellStyle.Format = "C2";
                dgvSupplierStatement.Columns["Notes"].HeaderText = "ملاحظات";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل الكشف: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Mirrors LoadSupplierStatement for the selected customer, with the same null guard, int
        /// cast and name-based column setup.
        /// </summary>
        private void LoadCustomerStatement()
        {
            if (cmbCustomers.SelectedValue == null) return;

            try
            {
                int customerId = (int)cmbCustomers.SelectedValue;
                var statement = _reportingRepo.GetCustomerStatement(customerId, dtpCustomerFrom.Value, dtpCustomerTo.Value);
                
                dgvCustomerStatement.DataSource = statement;
                Helpers.StyleHelper.ApplyGridStyle(dgvCustomerStatement);
                
                dgvCustomerStatement.Columns["Date"].HeaderText = "التاريخ";
                dgvCustomerStatement.Columns["Type"].HeaderText = "النوع";
                dgvCustomerStatement.Columns["Reference"].HeaderText = "المرجع";
                dgvCustomerStatement.Columns["Debit"].HeaderText = "مدين (عليه)";
                dgvCustomerStatement.Columns["Debit"].DefaultCellStyle.Format = "C2";
                dgvCustomerStatement.Columns["Credit"].HeaderText = "دائن (دفع)";
                dgvCustomerStatement.Columns["Credit"].DefaultCellStyle.Format = "C2";
                dgvCustomerStatement.Columns["Balance"].HeaderText = "الرصيد";
                dgvCustomerStatement.Columns["Balance"].DefaultCellStyle.Format = "C2";
                dgvCustomerStatement.Columns["Notes"].HeaderText = "ملاحظات";
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل الكشف: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSearch_Click(object? sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Called from OnLoad and from the search button, and it rebinds the grid each time.
        /// </summary>
        private void LoadData()
        {
            try
            {
                var list = _saleRepo.GetSalesByDate(dtpFrom.Value, dtpTo.Value);
                dgvSales.DataSource = list;
                Helpers.StyleHelper.ApplyGridStyle(dgvSales);
                
                if (dgvSales.Columns["SaleId"] != null) dgvSales.Columns["SaleId"].HeaderText = "رقم الفاتورة";
                if (dgvSales.Columns["SaleDate"] != null) dgvSales.Columns["SaleDate"].HeaderText = "التاريخ";
                if (dgvSales.Columns["TotalAmount"] != null) 
                {
                    dgvSales.Columns["TotalAmount"].HeaderText = "الإجمالي";
                    dgvSales.Columns["TotalAmount"].DefaultCellStyle.Format = "C2";
                }
                if (dgvSales.Columns["Discount"] != null) 
                {
                    dgvSales.Columns["Discount"].HeaderText = "الخصم";
                    dgvSales.Columns["Discount"].DefaultCellStyle.Format = "C2";
                }
                if (dgvSales.Columns["FinalAmount"] != null) 
                {
                    dgvSales.Columns["FinalAmount"].HeaderText = "صافي المبلغ";
                    dgvSales.Columns["FinalAmount"].DefaultCellStyle.Format = "C2";
                }
                if (dgvSales.Columns["PaymentMethod"] != null) dgvSales.Columns["PaymentMethod"].HeaderText = "طريقة الدفع";
                
                // Hide technical columns
                if (dgvSales.Columns["UserId"] != null) dgvSales.Columns["UserId"].Visible = false;
                if (dgvSales.Columns["CustomerId"] != null) dgvSales.Columns["CustomerId"].Visible = false;

                // The total sums FinalAmount, the amount after discount, and not TotalAmount. For
                // example, two sales of 10 and 15.5 give 25.50 in the current culture's currency
                // format, and an empty list gives 0.
                var total = list.Sum(x => x.FinalAmount);
                lblTotalSales.Text = $"إجمالي المبيعات: {total:C2}";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the advanced reports as a modal dialog. The using declaration disposes it once
        /// ShowDialog returns.
        /// </summary>
        private void btnAdvancedReports_Click(object sender, EventArgs e)
        {
            using var frm = new FastFoodSystem.UI.Forms.AdvancedReportsForm();
            frm.ShowDialog();
        }
    }
}
