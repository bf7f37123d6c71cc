/*
 * Drives the supplier, purchase and expense screens the way a user would: it types into named text
 * boxes, sets combo values, clicks buttons found by their caption and picks grid rows. It then
 * checks the outcome in the repositories, in the database and in the other screens that read the
 * same data. Type, Pick, NewSupplier and Buy are shared helpers, and Buy fills and saves a whole
 * purchase invoice through PurchaseForm. Each test logs in, then opens a Ui scope whose recorded
 * Messages are compared, in order, with the texts the screens showed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Forms;
using Xunit;

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Belonging to the "db" collection keeps xUnit from running these tests in parallel with the
    /// other classes in that collection, which all work on the same database.
    /// </summary>
    [Collection("db")]
    public class PurchasingScreensTests
    {
        /// <summary>
        /// Sets the Text of the form's TextBox with that name; tests pass an empty string to leave
        /// a required field blank.
        /// </summary>
        static void Type(Form form, string field, string text) => Ui.Get<TextBox>(form, field).Text = text;

        /// <summary>Clicks the grid row whose column holds value, as the user picks a row.</summary>
        static void Pick(Form form, string grid, string column, object value)
        {
            var dgv = Ui.Get<DataGridView>(form, grid);
            // Single throws unless exactly one row holds the value, so a missing or duplicated row
            // fails the test here instead of clicking the wrong line.
            int row = dgv.Rows.Cast<DataGridViewRow>().Single(r => Equals(r.Cells[column].Value, value)).Index;
            // Calls the form's CellClick handler, named after the grid, with column 0 of the found
            // row, so the edit or delete that follows acts on that row.
            Ui.Call(form, grid + "_CellClick", dgv, new DataGridViewCellEventArgs(0, row));
        }

        /// <summary>
        /// Adds a supplier straight through the repository with an empty phone and company and a
        /// zero balance, then finds its id by name; the lookup throws if that name already exists,
        /// so each test passes a name of its own.
        /// </summary>
        static int NewSupplier(string name)
        {
            var repo = new SupplierRepository();
            repo.AddSupplier(new Supplier { Name = name, Phone = "", CompanyName = "", Balance = 0 });
            return repo.GetAllSuppliers().Single(s => s.Name == name).SupplierId;
        }

        /// <summary>Fills a purchase invoice on the screen, one line per (product, quantity, cost), and saves it.</summary>
        static void Buy(int supplierId, string invoice, params (int product, string qty, string cost)[] lines)
        {
            var form = Ui.Show(new PurchaseForm());
            // The supplier is chosen by SelectedValue, that is by its id, before any line is
            // added.
            Ui.Get<ComboBox>(form, "cmbSupplier").SelectedValue = supplierId;
            Type(form, "txtInvoice", invoice);
            Type(form, "txtNotes", "توريد");
            foreach (var line in lines)
            {
                // For each tuple the product, quantity and cost are set and the add-item button
                // pressed, so the form holds one line per tuple before the single save below.
                Ui.Get<ComboBox>(form, "cmbProduct").SelectedValue = line.product;
                Type(form, "txtQuantity", line.qty);
                Type(form, "txtUnitCost", line.cost);
                Ui.Click(Ui.Find<Button>(form, "إضافة صنف"));
            }
            Ui.Click(Ui.Find<Button>(form, "حفظ الفاتورة"));
        }

        [Fact]
        public void SupplierAddedWithOpeningBalanceEditedAndDeleted()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new SupplierForm());
                Type(form, "txtName", "مورد الشاشة");
                Type(form, "txtPhone", "0577");
                Type(form, "txtCompany", "شركة اللحوم");
                // An opening balance of 250 is typed at creation; the edit below changes only the
                // name, and the balance must still read 250 afterwards.
                Type(form, "txtBalance", "250");
                Ui.Click(Ui.Find<Button>(form, "إضافة"));
                var added = new SupplierRepository().GetAllSuppliers().Single(s => s.Name == "مورد الشاشة");
                Assert.Equal(("0577", "شركة اللحوم", 250m), (added.Phone, added.CompanyName, added.Balance));

                Pick(form, "dgvSuppliers", "SupplierId", added.SupplierId);
                Type(form, "txtName", "مورد الشاشة المعدل");
                Ui.Click(Ui.Find<Button>(form, "تعديل"));
                var edited = new SupplierRepository().GetAllSuppliers().Single(s => s.SupplierId == added.SupplierId);
                Assert.Equal(("مورد الشاشة المعدل", 250m), (edited.Name, edited.Balance));

                Pick(form, "dgvSuppliers", "SupplierId", added.SupplierId);
                // Delete asks for confirmation first, which is why the question appears between
                // the edit notice and the deletion notice in the expected messages.
                Ui.Click(Ui.Find<Button>(form, "حذف"));
                Assert.DoesNotContain(new SupplierRepository().GetAllSuppliers(), s => s.SupplierId == added.SupplierId);
                // The four messages in order: added, edited, the delete confirmation question,
                // deleted.
                Assert.Equal(new[] { "تمت الإضافة بنجاح", "تم التعديل بنجاح", "هل أنت متأكد من حذف هذا المورد؟", "تم الحذف بنجاح" }, ui.Messages);
            }
        }

        [Fact]
        public void PurchaseRaisesTheStockShownByProductFormAndThePos()
        {
            var bread = DataLayerTests.NewProduct("PU-1", stock: 10);
            var cheese = DataLayerTests.NewProduct("PU-2", stock: 0);
            int supplierId = NewSupplier("مورد المشتريات");
            Ui.Login();
            using (var ui = new Ui())
            {
                // Two lines, 5 × 3 = 15 and 2 × 4 = 8, so the purchases header must hold a total
                // of 23.
                Buy(supplierId, "INV-77", (bread.ProductId, "5", "3"), (cheese.ProductId, "2", "4"));
                Assert.Equal("تم حفظ فاتورة الشراء بنجاح", ui.Messages.Single());

                var header = DatabaseHelper.ExecuteQuery("SELECT * FROM purchases WHERE invoice_number = 'INV-77'").Rows[0];
                Assert.Equal(23m, Convert.ToDecimal(header["total_amount"]));
                // The header's user_id must be the logged-in user.
                Assert.Equal(AuthenticationService.CurrentUser.UserId, Convert.ToInt32(header["user_id"]));

                // ProductForm binds its grid to a List<Product>, read back here as the stock the
                // screen shows.
                var shown = (List<Product>)Ui.Get<DataGridView>(Ui.Show(new ProductForm()), "dgvProducts").DataSource;
                // Bread started at 10 and received 5, so it shows 15, and its cost becomes the
                // purchase's unit cost of 3; cheese goes from 0 to 2.
                Assert.Equal((15, 3m), shown.Where(p => p.ProductId == bread.ProductId).Select(p => (p.StockQuantity, p.Cost)).Single());
                Assert.Equal(2, shown.Single(p => p.ProductId == cheese.ProductId).StockQuantity);

                var pos = Ui.Show(new PosForm(AuthenticationService.CurrentUser));
                // The POS keeps its products in the private _currentProducts list, which must
                // carry the same raised stock of 15.
                Assert.Equal(15, Ui.Get<List<Product>>(pos, "_currentProducts").Single(p => p.ProductId == bread.ProductId).StockQuantity);
            }
        }

        [Fact]
        public void SupplierPurchasesShowInTheStatementAndKeepTheSupplierFromDeletion()
        {
            var product = DataLayerTests.NewProduct("PU-3");
            int supplierId = NewSupplier("مورد الكشف المصور");
            Ui.Login();
            using (var ui = new Ui())
            {
                Buy(supplierId, "INV-81", (product.ProductId, "4", "5"));
                Buy(supplierId, "INV-82", (product.ProductId, "1", "6"));

                var report = Ui.Show(new ReportForm());
                Ui.Get<ComboBox>(report, "cmbSuppliers").SelectedValue = supplierId;
                Ui.Click(Ui.Get<Button>(report, "btnSupplierSearch"));
                var statement = (List<SupplierStatementItem>)Ui.Get<DataGridView>(report, "dgvSupplierStatement").DataSource;
                // INV-81 is 4 × 5 = 20 and INV-82 is 1 × 6 = 6; each shows as a credit, and the
                // running balance goes from 20 to 26.
                Assert.Equal(new[] { ("INV-81", 20m, 20m), ("INV-82", 6m, 26m) }, statement.Select(i => (i.Reference, i.Credit, i.Balance)));

                // The save messages are cleared before the delete attempt.
                ui.Messages.Clear();
                var form = Ui.Show(new SupplierForm());
                Pick(form, "dgvSuppliers", "SupplierId", supplierId);
                Ui.Click(Ui.Find<Button>(form, "حذف"));
                // Deletion is refused because the supplier has purchase invoices, and the
                // supplier's row stays in the repository.
                Assert.Equal("لا يمكن حذف هذا المورد لأن له فواتير شراء", ui.Messages.Last());
                Assert.Contains(new SupplierRepository().GetAllSuppliers(), s => s.SupplierId == supplierId);
            }
        }

        [Fact]
        public void ExpensesOfAPeriodListedAndTotalledThenEditedAndDeleted()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new ExpenseForm());
                Type(form, "txtDescription", "صيانة قديمة");
                Type(form, "txtAmount", "70");
                // The first expense is dated a year back: the list shown right after adding still
                // has it, but the today-only search below must leave it out.
                Ui.Get<DateTimePicker>(form, "dtpDate").Value = DateTime.Today.AddYears(-1);
                Ui.Click(Ui.Find<Button>(form, "إضافة"));
                Type(form, "txtDescription", "إيجار");
                Type(form, "txtAmount", "500");
                Type(form, "txtCategory", "ثابتة");
                Ui.Click(Ui.Find<Button>(form, "إضافة"));
                var grid = Ui.Get<DataGridView>(form, "dgvExpenses");
                Assert.Contains((List<Expense>)grid.DataSource, x => x.Description == "صيانة قديمة");

                // Both ends of the search range are set to today.
                Ui.Get<DateTimePicker>(form, "dtpFrom").Value = DateTime.Today;
                Ui.Get<DateTimePicker>(form, "dtpTo").Value = DateTime.Today;
                Ui.Click(Ui.Find<Button>(form, "بحث"));
                var listed = (List<Expense>)grid.DataSource;
                Assert.DoesNotContain(listed, x => x.Description == "صيانة قديمة");
                var rent = listed.Single(x => x.Description == "إيجار");
                Assert.Equal("ثابتة", rent.Category);
                // The total label is the sum of the listed amounts in the current culture's
                // currency format, so it follows whatever the search returned.
                Assert.Equal($"إجمالي المصاريف: {listed.Sum(x => x.Amount):C2}", Ui.Get<Label>(form, "lblTotal").Text);

                Pick(form, "dgvExpenses", "ExpenseId", rent.ExpenseId);
                Type(form, "txtAmount", "550");
                Ui.Click(Ui.Find<Button>(form, "تعديل"));
                // The edit saves the new amount of 550 to the repository.
                Assert.Equal(550m, new ExpenseRepository().GetAllExpenses().Single(x => x.ExpenseId == rent.ExpenseId).Amount);

                Pick(form, "dgvExpenses", "ExpenseId", rent.ExpenseId);
                Ui.Click(Ui.Find<Button>(form, "حذف"));
                Assert.DoesNotContain(new ExpenseRepository().GetAllExpenses(), x => x.ExpenseId == rent.ExpenseId);
                // After deletion the grid's bound list is reloaded as well, not only the database.
                Assert.DoesNotContain((List<Expense>)grid.DataSource, x => x.ExpenseId == rent.ExpenseId);
            }
        }

        [Fact]
        public void SuppliersPurchasesAndExpensesShowTheirFieldsAndButtonsInsideTheMainWindow()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var main = Ui.Show(new MainForm(AuthenticationService.CurrentUser));
                // The window is set to normal state at 1920 × 1050 before the layout is checked,
                // and DoEvents lets that resize be processed.
                main.WindowState = FormWindowState.Normal;
                main.Size = new System.Drawing.Size(1920, 1050);
                Application.DoEvents();
                var content = Ui.Get<Panel>(main, "pnlContent");
                foreach (var button in new[] { "btnSuppliers", "btnPurchases", "btnExpenses" })
                {
                    Ui.Click(Ui.Get<Button>(main, button));
                    // Each sidebar button leaves exactly one screen inside pnlContent; Single
                    // fails if there are none or several.
                    var screen = content.Controls.Cast<Control>().Single();
                    var shown = new List<Control>();
                    // Walks every nested control of the screen breadth-first, collecting text
                    // boxes, combos, buttons, date pickers and the total label.
                    for (var open = new Queue<Control>(new[] { screen }); open.Count > 0;)
                        foreach (Control c in open.Dequeue().Controls)
                        {
                            open.Enqueue(c);
                            if (c is TextBoxBase || c is ComboBox || c is Button || c is DateTimePicker || c.Name == "lblTotal") shown.Add(c);
                        }
                    // The panel must be wider than 1600 pixels and more than five such controls
                    // must be found, so a collapsed or empty screen cannot pass the bounds check
                    // trivially.
                    Assert.True(content.Width > 1600 && shown.Count > 5, button);
                    // Each control's bounds are mapped from its parent to screen coordinates and
                    // then into pnlContent's, and must lie wholly inside the panel's client
                    // rectangle.
                    foreach (var c in shown)
                        Assert.True(content.ClientRectangle.Contains(content.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds))), $"{button}: {c.Name} {c.Text}");
                }
                main.Close();
            }
        }

        [Fact]
        public void ExpenseShowsInProfitAndLoss()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var report = Ui.Show(new ReportForm());
                // before is the expenses total from the report's own from-date to today, read
                // straight from the repository.
                decimal before = new ReportingRepository().GetProfitLoss(Ui.Get<DateTimePicker>(report, "dtpPLFrom").Value, DateTime.Today).TotalExpenses;

                var form = Ui.Show(new ExpenseForm());
                Type(form, "txtDescription", "كهرباء الشهر");
                Type(form, "txtAmount", "40");
                Ui.Click(Ui.Find<Button>(form, "إضافة"));

                Ui.Click(Ui.Get<Button>(report, "btnPLCalculate"));
                // After adding 40 and recalculating, the label must show before + 40 in currency
                // format; for example, 100 becomes 140.
                Assert.Equal($"إجمالي المصاريف: {before + 40m:C2}", Ui.Get<Label>(report, "lblPLExpenses").Text);
            }
        }

        [Fact]
        public void EmptyRequiredFieldsRefused()
        {
            var product = DataLayerTests.NewProduct("PU-4");
            NewSupplier("مورد الرفض");
            Ui.Login();
            using (var ui = new Ui())
            {
                int suppliers = new SupplierRepository().GetAllSuppliers().Count;
                // Add with every field empty must not create a supplier.
                Ui.Click(Ui.Find<Button>(Ui.Show(new SupplierForm()), "إضافة"));
                Assert.Equal(suppliers, new SupplierRepository().GetAllSuppliers().Count);

                int expenses = new ExpenseRepository().GetAllExpenses().Count;
                var expenseForm = Ui.Show(new ExpenseForm());
                // Two refused adds: first an amount with no description, then a description with
                // an empty amount.
                Type(expenseForm, "txtAmount", "15");
                Ui.Click(Ui.Find<Button>(expenseForm, "إضافة"));
                Type(expenseForm, "txtDescription", "نظافة");
                Type(expenseForm, "txtAmount", "");
                Ui.Click(Ui.Find<Button>(expenseForm, "إضافة"));
                Assert.Equal(expenses, new ExpenseRepository().GetAllExpenses().Count);

                int purchases = Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM purchases"));
                var purchaseForm = Ui.Show(new PurchaseForm());
                // Saving with no lines is refused, and so is an empty quantity; quantity 3 is then
                // accepted as a line, and clearing the supplier makes the final save refused.
                Ui.Click(Ui.Find<Button>(purchaseForm, "حفظ الفاتورة"));
                Ui.Get<ComboBox>(purchaseForm, "cmbProduct").SelectedValue = product.ProductId;
                Type(purchaseForm, "txtQuantity", "");
                Ui.Click(Ui.Find<Button>(purchaseForm, "إضافة صنف"));
                Type(purchaseForm, "txtQuantity", "3");
                Ui.Click(Ui.Find<Button>(purchaseForm, "إضافة صنف"));
                Ui.Get<ComboBox>(purchaseForm, "cmbSupplier").SelectedIndex = -1;
                Ui.Click(Ui.Find<Button>(purchaseForm, "حفظ الفاتورة"));
                Assert.Equal(purchases, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM purchases")));

                // Six refusals in this order; the accepted line add raises no message of its own.
                Assert.Equal(new[] { "اسم المورد مطلوب", "الوصف مطلوب", "المبلغ غير صحيح", "أضف صنفاً واحداً على الأقل", "الكمية غير صحيحة", "اختر المورد" }, ui.Messages);
            }
        }
    }
}
