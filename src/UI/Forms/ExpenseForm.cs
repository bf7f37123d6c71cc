/*
 * Runs the expenses screen. On load it checks the view permission and lists every expense; Search
 * lists only those of the chosen period and Show All goes back. The footer totals the rows listed.
 * Clicking a row loads it into the fields for Edit and Delete, as ProductForm does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class ExpenseForm : Form
    {
        /// <summary>
        /// Created in the constructor after InitializeComponent and used by LoadData and the Add,
        /// Edit and Delete handlers; no handler reaches the repository before OnLoad.
        /// </summary>
        private readonly ExpenseRepository _expenseRepo;
        private TextBox txtDescription;
        private TextBox txtAmount;
        private DateTimePicker dtpDate;
        private TextBox txtCategory;
        private TextBox txtNotes;
        private DateTimePicker dtpFrom;
        private DateTimePicker dtpTo;
        private Label lblTotal;
        private DataGridView dgvExpenses;
        /// <summary>Id of the expense loaded from the grid; -1 while none is chosen.</summary>
        private int _selectedId = -1;
        /// <summary>True after Search: reloads keep to the period instead of listing everything.</summary>
        private bool _byPeriod;

        public ExpenseForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            _expenseRepo = new ExpenseRepository();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The check runs before base.OnLoad. On refusal the Load event is never raised, no
            // data is read, and the form closes as soon as it opens.
            if (!FastFoodSystem.BLL.PermissionManager.CanView("ViewExpenses"))
            {
                MessageBox.Show("غير مصرح لك بالوصول لهذه الشاشة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
                return;
            }
            base.OnLoad(e);
            // The default period runs from day 1 of the current month to today. It only takes
            // effect once Search sets _byPeriod.
            dtpFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtpTo.Value = DateTime.Today;
            // _byPeriod is still false here, so the first listing holds every expense even though
            // the pickers already show this month.
            LoadData();
        }

        private void LoadData()
        {
            try
            {
                // GetExpensesByDate keeps the time of From, so the period starts at its midnight.
                List<Expense> list = _byPeriod ? _expenseRepo.GetExpensesByDate(dtpFrom.Value.Date, dtpTo.Value) : _expenseRepo.GetAllExpenses();
                // The grid builds its columns from the Expense properties, so each column name
                // used below must match a property name of Expense.
                dgvExpenses.DataSource = list;
                StyleHelper.ApplyGridStyle(dgvExpenses);
                dgvExpenses.Columns["ExpenseId"].Visible = false;
                dgvExpenses.Columns["Description"].HeaderText = "الوصف";
                dgvExpenses.Columns["Amount"].HeaderText = "المبلغ";
                // "C2" shows the amount in the current culture's currency format with two
                // decimals.
                dgvExpenses.Columns["Amount"].DefaultCellStyle.Format = "C2";
                dgvExpenses.Columns["ExpenseDate"].HeaderText = "التاريخ";
                dgvExpenses.Columns["Category"].HeaderText = "التصنيف";
                dgvExpenses.Columns["Notes"].HeaderText = "ملاحظات";
                // The footer sums only the rows just listed, so it follows the period filter. An
                // empty list shows 0; rows of 150.50 and 49.50 give 200.00.
                lblTotal.Text = $"إجمالي المصاريف: {list.Sum(x => x.Amount):C2}";
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// _byPeriod stays set, so the reloads after Add, Edit and Delete keep the period until
        /// Show All clears it.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) { _byPeriod = true; LoadData(); }

        private void btnShowAll_Click(object sender, EventArgs e) { _byPeriod = false; LoadData(); }

        /// <summary>Null when a required field is missing or the amount is not a positive number.</summary>
        private Expense ReadFields()
        {
            // The checks run in order and each shows its own message. The default amount "0" fails
            // the positive test, as do text that won't parse and negative numbers.
            if (string.IsNullOrWhiteSpace(txtDescription.Text)) { MessageBox.Show("الوصف مطلوب"); return null; }
            if (!decimal.TryParse(txtAmount.Text, out decimal amount) || amount <= 0) { MessageBox.Show("المبلغ غير صحيح"); return null; }
            // ExpenseId carries _selectedId, which is -1 for a new entry. Description is trimmed,
            // but category and notes are not; blank ones become null.
            return new Expense
            {
                ExpenseId = _selectedId,
                Description = txtDescription.Text.Trim(),
                Amount = amount,
                ExpenseDate = dtpDate.Value,
                Category = string.IsNullOrWhiteSpace(txtCategory.Text) ? null : txtCategory.Text,
                Notes = string.IsNullOrWhiteSpace(txtNotes.Text) ? null : txtNotes.Text
            };
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // ReadFields has already told the user what is wrong, so a null result just stops
            // here.
            var expense = ReadFields();
            if (expense == null) return;
            try
            {
                _expenseRepo.AddExpense(expense);
                MessageBox.Show("تمت الإضافة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Edit needs a row picked through CellClick. The chosen id travels to UpdateExpense
            // inside the object that ReadFields builds.
            if (_selectedId == -1) { MessageBox.Show("اختر مصروفاً للتعديل"); return; }
            var expense = ReadFields();
            if (expense == null) return;
            try
            {
                _expenseRepo.UpdateExpense(expense);
                MessageBox.Show("تم التعديل بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // ClearFields runs before the reload and resets _selectedId, so the next Edit or
                // Delete needs a fresh row pick.
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_selectedId == -1) { MessageBox.Show("اختر مصروفاً للحذف"); return; }
            // Any answer but Yes, including closing the box, cancels the delete.
            if (MessageBox.Show("هل أنت متأكد من حذف هذا المصروف؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            try
            {
                _expenseRepo.DeleteExpense(_selectedId);
                MessageBox.Show("تم الحذف بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ClearFields(); LoadData();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnClear_Click(object sender, EventArgs e) => ClearFields();

        private void ClearFields()
        {
            // -1 means no expense is chosen; Edit and Delete refuse to act on it.
            _selectedId = -1;
            // The amount goes back to "0", which ReadFields rejects until a positive amount is
            // typed.
            txtDescription.Text = ""; txtAmount.Text = "0"; txtCategory.Text = ""; txtNotes.Text = "";
            dtpDate.Value = DateTime.Now;
            // Clearing the grid selection keeps a highlighted row from suggesting that an expense
            // is still chosen.
            dgvExpenses.ClearSelection();
        }

        private void dgvExpenses_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header gives RowIndex -1 and is ignored.
            if (e.RowIndex < 0) return;
            var row = dgvExpenses.Rows[e.RowIndex];
            _selectedId = Convert.ToInt32(row.Cells["ExpenseId"].Value);
            txtDescription.Text = row.Cells["Description"].Value?.ToString();
            // The cell holds the raw decimal rather than the C2 display text, so the text written
            // here parses back with decimal.TryParse in ReadFields.
            txtAmount.Text = row.Cells["Amount"].Value?.ToString();
            dtpDate.Value = Convert.ToDateTime(row.Cells["ExpenseDate"].Value);
            txtCategory.Text = row.Cells["Category"].Value?.ToString();
            txtNotes.Text = row.Cells["Notes"].Value?.ToString();
        }

        /// <summary>
        /// Sets position and width and anchors the control to the top and right edges. It returns
        /// the same control, so it can be created and assigned in one expression.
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
        /// Every button gets the same look: 100 by 40, flat, with white text on the given colour.
        /// The handler is wired here.
        /// </summary>
        private static Button NewButton(string name, string text, Color color, int x, int y, EventHandler click)
        {
            var b = Place(new Button { Name = name, Text = text, BackColor = color, ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Height = 40 }, x, y, 100);
            b.Click += click;
            return b;
        }

        /// <summary>Laid out as ProductForm, with a period filter and a footer for the total.</summary>
        private void InitializeComponent()
        {
            var pnlTop = new Panel { Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke, Name = "pnlTop" };
            pnlTop.Controls.Add(new Label { Text = "إدارة المصاريف", Font = new Font("Segoe UI", 16F, FontStyle.Bold), Location = new Point(500, 10), Size = new Size(380, 30), TextAlign = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Top | AnchorStyles.Right });

            var pnlDetails = new Panel { Dock = DockStyle.Top, Size = new Size(900, 160), Name = "pnlDetails" };
            txtDescription = Place(new TextBox { Name = "txtDescription" }, 570, 17, 200);
            txtAmount = Place(new TextBox { Name = "txtAmount", Text = "0" }, 340, 17, 100);
            dtpDate = Place(new DateTimePicker { Name = "dtpDate", Format = DateTimePickerFormat.Short }, 120, 17, 130);
            txtCategory = Place(new TextBox { Name = "txtCategory" }, 570, 57, 200);
            txtNotes = Place(new TextBox { Name = "txtNotes" }, 120, 57, 320);
            pnlDetails.Controls.AddRange(new Control[]
            {
                NewLabel("الوصف", 780, 20), txtDescription, NewLabel("المبلغ", 460, 20), txtAmount,
                NewLabel("التاريخ", 260, 20), dtpDate,
                NewLabel("التصنيف", 780, 60), txtCategory, NewLabel("ملاحظات", 460, 60), txtNotes,
                NewButton("btnAdd", "إضافة", Color.FromArgb(40, 167, 69), 670, 100, btnAdd_Click),
                NewButton("btnEdit", "تعديل", Color.FromArgb(0, 123, 255), 560, 100, btnEdit_Click),
                NewButton("btnDelete", "حذف", Color.FromArgb(220, 53, 69), 450, 100, btnDelete_Click),
                NewButton("btnClear", "جديد", Color.Gray, 340, 100, btnClear_Click)
            });

            var pnlFilter = new Panel { Dock = DockStyle.Top, Size = new Size(900, 50), BackColor = Color.WhiteSmoke, Name = "pnlFilter" };
            dtpFrom = Place(new DateTimePicker { Name = "dtpFrom", Format = DateTimePickerFormat.Short }, 640, 12, 130);
            dtpTo = Place(new DateTimePicker { Name = "dtpTo", Format = DateTimePickerFormat.Short }, 450, 12, 130);
            pnlFilter.Controls.AddRange(new Control[]
            {
                NewLabel("من:", 780, 15), dtpFrom, NewLabel("إلى:", 590, 15), dtpTo,
                NewButton("btnSearch", "بحث", Color.FromArgb(0, 123, 255), 330, 5, btnSearch_Click),
                NewButton("btnShowAll", "الكل", Color.Gray, 220, 5, btnShowAll_Click)
            });

            var pnlFooter = new Panel { Dock = DockStyle.Bottom, Size = new Size(900, 50), BackColor = Color.WhiteSmoke, Name = "pnlFooter" };
            lblTotal = Place(new Label { Name = "lblTotal", Text = "إجمالي المصاريف: 0.00", Font = new Font("Segoe UI", 14F, FontStyle.Bold), Height = 30, TextAlign = ContentAlignment.MiddleRight }, 500, 10, 380);
            pnlFooter.Controls.Add(lblTotal);

            dgvExpenses = new DataGridView
            {
                Name = "dgvExpenses", Dock = DockStyle.Fill, ReadOnly = true, MultiSelect = false,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, BackgroundColor = Color.White,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            dgvExpenses.CellClick += dgvExpenses_CellClick;

            ClientSize = new Size(900, 600);
            Controls.Add(dgvExpenses);
            Controls.Add(pnlFooter);
            Controls.Add(pnlFilter);
            Controls.Add(pnlDetails);
            Controls.Add(pnlTop);
            Name = "ExpenseForm";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Text = "إدارة المصاريف";
        }
    }
}
