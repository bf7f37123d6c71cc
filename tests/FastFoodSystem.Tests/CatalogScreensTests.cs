/*
 * Drives the category, product, stock, customer, user and dashboard forms end to end against a
 * shared database. Where a test needs data, it seeds rows through repositories or SQL, then calls
 * Ui.Login and opens forms inside a using Ui block. It fills controls and presses buttons through
 * the Type, Press and Pick helpers. It then checks the result in the database through repositories
 * and in other forms that read the same data. Other tests write to the same database, so checks
 * use counts and totals read beforehand, or find rows by ids, names and barcodes created in the
 * test, rather than assuming empty tables.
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
    /// Tests in the same xUnit collection never run in parallel, so these tests and the other
    /// classes marked db do not interleave writes to the shared database.
    /// </summary>
    [Collection("db")]
    public class CatalogScreensTests
    {
        /// <summary>Clicks the row of a form's grid whose cell in column holds value.</summary>
        static void Pick(Form form, string grid, string column, object value)
        {
            // First throws InvalidOperationException when no row matches, which fails the test.
            // object.Equals compares boxed values, so value must have the same runtime type as the
            // cell value; an int id compared with a long cell would never match.
            var rows = Ui.Get<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>();
            int index = rows.First(r => Equals(r.Cells[column].Value, value)).Index;
            // The found row index and column 0 are passed to the handler named after the grid plus
            // _CellClick, so each form must name its grid click handler that way.
            Ui.Call(form, grid + "_CellClick", null, new DataGridViewCellEventArgs(0, index));
        }

        static void Type(Form form, string field, string text) => Ui.Get<TextBox>(form, field).Text = text;
        static void Press(Form form, string button) => Ui.Click(Ui.Get<Button>(form, button));
        /// <summary>
        /// The table name is concatenated into the SQL text; only the fixed table names used in
        /// this file are passed. Convert.ToInt64 accepts whatever numeric type the provider returns
        /// for COUNT.
        /// </summary>
        static long Count(string table) => Convert.ToInt64(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM " + table));

        [Fact]
        public void CategoryAddedShowsInProductFormAndPos()
        {
            // The category name typed below is later looked up by name in ProductForm and as a POS
            // button caption, so it must be unique in the database for the Single calls to pass.
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new CategoryForm());
                Type(form, "txtName", "مشروبات ساخنة");
                Press(form, "btnAdd");
                Assert.Contains("تمت الإضافة بنجاح", ui.Messages);

                // ProductForm lists it and now takes a product in it
                var products = Ui.Show(new ProductForm());
                var cmb = Ui.Get<ComboBox>(products, "cmbCategory");
                // The combo's DataSource is cast to List<Category>, so ProductForm must bind a
                // list of that type; Single also proves the new category appears exactly once.
                var cat = ((List<Category>)cmb.DataSource).Single(c => c.NameAr == "مشروبات ساخنة");
                cmb.SelectedValue = cat.CategoryId;
                Type(products, "txtNameAr", "شاي");
                Press(products, "btnAdd");
                // GetProductsByCategory must return exactly one product, which holds only because
                // the category was created in this test.
                var tea = new ProductRepository().GetProductsByCategory(cat.CategoryId).Single();
                Assert.Equal("شاي", tea.NameAr);

                var pos = Ui.Show(new PosForm(AuthenticationService.CurrentUser));
                // The button is found by its caption inside pnlCategories and clicked, which must
                // narrow _currentProducts to that category's single product.
                Ui.Click(Ui.Find<Button>(Ui.Get<FlowLayoutPanel>(pos, "pnlCategories"), "مشروبات ساخنة"));
                Assert.Equal(tea.ProductId, Ui.Get<List<Product>>(pos, "_currentProducts").Single().ProductId);
                // The products' area ends where the page bar below it starts.
                Assert.Equal(Ui.Get<Panel>(pos, "pnlPagination").Top, Ui.Get<FlowLayoutPanel>(pos, "pnlProducts").Bottom);
            }
        }

        [Fact]
        public void CategoryRenamed()
        {
            var repo = new CategoryRepository();
            repo.AddCategory(new Category { NameAr = "حلويات" });
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new CategoryForm());
                int id = repo.GetAllCategories().Single(c => c.NameAr == "حلويات").CategoryId;
                // The id is an int, matching the CategoryId cell type that Pick compares against.
                // Editing the picked row must rename it in the database while keeping its id.
                Pick(form, "dgvCategories", "CategoryId", id);
                Type(form, "txtName", "حلويات شرقية");
                Press(form, "btnEdit");
                Assert.Equal("حلويات شرقية", repo.GetAllCategories().Single(c => c.CategoryId == id).NameAr);
            }
        }

        [Fact]
        public void CategoryDeletedLeavesItsProductsWithoutCategory()
        {
            var repo = new CategoryRepository();
            repo.AddCategory(new Category { NameAr = "موسمي" });
            int id = repo.GetAllCategories().Single(c => c.NameAr == "موسمي").CategoryId;
            var product = DataLayerTests.NewProduct("CAT-DEL");
            DatabaseHelper.ExecuteNonQuery("UPDATE products SET category_id = " + id + " WHERE product_id = " + product.ProductId);
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new CategoryForm());
                Pick(form, "dgvCategories", "CategoryId", id);
                Press(form, "btnDelete");
                Assert.DoesNotContain(repo.GetAllCategories(), c => c.CategoryId == id);
                // The category row is gone, but the product linked to it by SQL still exists, with
                // CategoryId now null.
                Assert.Null(new ProductRepository().GetAllProducts().Single(p => p.ProductId == product.ProductId).CategoryId);
            }
        }

        [Fact]
        public void StockAdjustmentChangesTheStockPosAndProductFormShow()
        {
            var product = DataLayerTests.NewProduct("ADJ-1", stock: 10);
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new StockForm());
                Pick(form, "dgvProducts", "ProductId", product.ProductId);
                Type(form, "txtQuantity", "-3");
                Type(form, "txtReason", "تالف");
                Type(form, "txtNotes", "كسر أثناء النقل");
                Press(form, "btnSave");

                // The adjustments grid is read right after btnSave, so the form must reload it
                // with the new row, including reason and notes.
                var logged = (List<StockAdjustment>)Ui.Get<DataGridView>(form, "dgvAdjustments").DataSource;
                Assert.Contains(logged, a => a.ProductId == product.ProductId && a.Quantity == -3 && a.Reason == "تالف" && a.Notes == "كسر أثناء النقل");
                var shown = (List<Product>)Ui.Get<DataGridView>(Ui.Show(new ProductForm()), "dgvProducts").DataSource;
                // NewProduct's stock of 10 plus the -3 adjustment gives 7. ProductForm and PosForm
                // are opened only after the save, and both must show 7.
                Assert.Equal(7, shown.Single(p => p.ProductId == product.ProductId).StockQuantity);
                var pos = Ui.Show(new PosForm(AuthenticationService.CurrentUser));
                Assert.Equal(7, Ui.Get<List<Product>>(pos, "_currentProducts").Single(p => p.ProductId == product.ProductId).StockQuantity);
            }
        }

        [Fact]
        public void AdjustmentsListedForTheChosenPeriod()
        {
            var product = DataLayerTests.NewProduct("ADJ-2");
            var repo = new StockAdjustmentRepository();
            // One adjustment is dated yesterday at 15:00 and the other now. With From and To both
            // set to yesterday, the first must be listed and the second must not, so the To day
            // counts in full, not only its midnight.
            repo.AdjustStock(new StockAdjustment { ProductId = product.ProductId, Quantity = 4, Reason = "جرد أمس", AdjustmentDate = DateTime.Today.AddDays(-1).AddHours(15) });
            repo.AdjustStock(new StockAdjustment { ProductId = product.ProductId, Quantity = 1, Reason = "جرد اليوم", AdjustmentDate = DateTime.Now });
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new StockForm());
                Ui.Get<DateTimePicker>(form, "dtpFrom").Value = DateTime.Today.AddDays(-1);
                Ui.Get<DateTimePicker>(form, "dtpTo").Value = DateTime.Today.AddDays(-1);
                Press(form, "btnSearch");
                // Filtering by the product made here ignores adjustments that other tests left on
                // the same days.
                var listed = ((List<StockAdjustment>)Ui.Get<DataGridView>(form, "dgvAdjustments").DataSource).Where(a => a.ProductId == product.ProductId);
                Assert.Equal("جرد أمس", listed.Single().Reason);
            }
        }

        [Fact]
        public void CustomerAddedWithPhoneAddressAndBalance()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new CustomerForm());
                Type(form, "txtName", "سامي");
                Type(form, "txtPhone", "0591234567");
                Type(form, "txtAddress", "شارع النصر");
                Type(form, "txtBalance", "25");
                Press(form, "btnAdd");
                var saved = new CustomerRepository().GetCustomerByPhone("0591234567");
                // Balance 25 typed as text comes back as decimal 25, and Points must be 0 although
                // no points field is typed.
                Assert.Equal(("سامي", "شارع النصر", 25m, 0), (saved.Name, saved.Address, saved.Balance, saved.Points));
                Assert.Contains((List<Customer>)Ui.Get<DataGridView>(form, "dgvCustomers").DataSource, c => c.CustomerId == saved.CustomerId);
            }
        }

        [Fact]
        public void CustomerEditedKeepsBalanceAndPoints()
        {
            int id = DataLayerTests.NewCustomer("منى", "0590000001");
            // Balance 40 and points 7 are written directly to the table. After only phone and
            // address are edited through the form, both must be unchanged and the name kept.
            DatabaseHelper.ExecuteNonQuery("UPDATE customers SET balance = 40, points = 7 WHERE customer_id = " + id);
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new CustomerForm());
                Pick(form, "dgvCustomers", "CustomerId", id);
                Type(form, "txtPhone", "0590000002");
                Type(form, "txtAddress", "حي الزهور");
                Press(form, "btnEdit");
                var saved = new CustomerRepository().GetAllCustomers().Single(c => c.CustomerId == id);
                Assert.Equal(("منى", "0590000002", "حي الزهور", 40m, 7), (saved.Name, saved.Phone, saved.Address, saved.Balance, saved.Points));
            }
        }

        [Fact]
        public void UserAddedWithANewRoleCanLogInByPasswordAndBarcode()
        {
            // The Waiter role exists only through this saved permission list. It is saved before
            // UserForm opens so that cmbRole can offer it when SelectedItem is set.
            new PermissionRepository().SavePermissions("Waiter", new List<string> { "ViewPOS" });
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new UserForm());
                Type(form, "txtUsername", "waiter1");
                Type(form, "txtFullName", "نادل");
                Type(form, "txtPassword", "pw-123");
                Type(form, "txtBarcode", "W-500");
                Ui.Get<ComboBox>(form, "cmbRole").SelectedItem = "Waiter";
                Press(form, "btnAdd");

                var users = new UserRepository();
                // The stored PasswordHash must differ from the typed password, while
                // AuthenticationService.Login with that password still succeeds and returns the
                // chosen role.
                Assert.NotEqual("pw-123", users.Login("waiter1").PasswordHash);
                Assert.Equal("Waiter", new AuthenticationService().Login("waiter1", "pw-123").Role);
                Assert.Equal("waiter1", users.LoginByBarcode("W-500").Username);
            }
        }

        [Fact]
        public void UserEditedWithEmptyPasswordKeepsTheOldOne()
        {
            var auth = new AuthenticationService();
            var users = new UserRepository();
            users.AddUser(new User { Username = "editme", PasswordHash = auth.HashPassword("old-pw"), FullName = "قديم", Role = "Cashier", IsActive = true });
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new UserForm());
                Pick(form, "dgvUsers", "Username", "editme");
                Type(form, "txtFullName", "جديد");
                // txtPassword is left empty on this edit, so the old hash must be kept: the old
                // password still logs in, and the new full name comes back.
                Press(form, "btnEdit");
                Assert.Equal("جديد", auth.Login("editme", "old-pw").FullName);

                // The row is picked again before the second edit. With a new password typed, the
                // old password must fail and the new one succeed.
                Pick(form, "dgvUsers", "Username", "editme");
                Type(form, "txtPassword", "new-pw");
                Press(form, "btnEdit");
                Assert.Null(auth.Login("editme", "old-pw"));
                Assert.NotNull(auth.Login("editme", "new-pw"));
            }
        }

        [Fact]
        public void UserDeactivatedCannotLogInAndStaysListed()
        {
            var auth = new AuthenticationService();
            new UserRepository().AddUser(new User { Username = "leaver", PasswordHash = auth.HashPassword("pw"), FullName = "مغادر", Role = "Cashier", IsActive = true, Barcode = "L-1" });
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new UserForm());
                Pick(form, "dgvUsers", "Username", "leaver");
                // btnDelete refuses both password and barcode login for the user, yet the grid
                // still lists that user with IsActive false.
                Press(form, "btnDelete");
                Assert.Null(auth.Login("leaver", "pw"));
                Assert.Null(new UserRepository().LoginByBarcode("L-1"));
                var listed = (List<User>)Ui.Get<DataGridView>(form, "dgvUsers").DataSource;
                Assert.False(listed.Single(u => u.Username == "leaver").IsActive);
            }
        }

        [Fact]
        public void DashboardFollowsASaleJustMade()
        {
            // Stock 2 must put this product in the dashboard's low-stock grid, where its ProductId
            // identifies it among other tests' products.
            var low = DataLayerTests.NewProduct("LOW-1", stock: 2);
            Ui.Login();
            using (var ui = new Ui())
            {
                var sales = new SaleRepository();
                // Today's total and order count are read before the sale, so the later labels are
                // checked as deltas of 20 and of one order.
                decimal total = sales.GetTotalSales(DateTime.Now);
                int count = sales.GetOrderCount(DateTime.Now);
                var before = Ui.Show(new DashboardForm());
                Assert.Contains((List<Product>)Ui.Get<DataGridView>(before, "dgvLowStock").DataSource, p => p.ProductId == low.ProductId);

                // The sale uses user and customer id 1, so rows with those ids must exist.
                sales.CreateSale(new Sale { UserId = 1, CustomerId = 1, TotalAmount = 20m, FinalAmount = 20m, PaymentMethod = "Cash", Notes = "" },
                    new List<SaleItem> { new SaleItem { ProductId = low.ProductId, Quantity = 1, UnitPrice = 20m, Subtotal = 20m } });

                var after = Ui.Show(new DashboardForm());
                // A second DashboardForm opened after the sale must show the old total plus 20,
                // formatted with C2 in the current culture. The count label must end with a space
                // and the old count plus one.
                Assert.Contains($"{total + 20m:C2}", Ui.Get<Label>(after, "lblTodaySales").Text);
                Assert.EndsWith(" " + (count + 1), Ui.Get<Label>(after, "lblOrderCount").Text);
            }
        }

        [Fact]
        public void DashboardStaysOpenForAUserWithoutItsPermission()
        {
            Ui.Login();
            // CurrentUser is replaced after Ui.Login by a Cashier-role user. The dashboard must
            // still open visibly, raise no messages and bind the low-stock grid.
            AuthenticationService.CurrentUser = new User { UserId = 1, Username = "cashier", Role = "Cashier" };
            using (var ui = new Ui())
            {
                var form = Ui.Show(new DashboardForm());
                Assert.True(form.Visible);
                Assert.Empty(ui.Messages);
                Assert.NotNull(Ui.Get<DataGridView>(form, "dgvLowStock").DataSource);
            }
            Ui.Login();
        }

        [Fact]
        public void EmptyRequiredFieldsAreRefused()
        {
            var product = DataLayerTests.NewProduct("REQ-1", stock: 10);
            Ui.Login();
            // Row counts of the four tables are read before any press, so the final check shows
            // that none of the refused presses inserted a row.
            long categories = Count("categories"), customers = Count("customers"), users = Count("users"), adjustments = Count("stock_adjustments");
            using (var ui = new Ui())
            {
                Press(Ui.Show(new CategoryForm()), "btnAdd");
                Press(Ui.Show(new CustomerForm()), "btnAdd");

                var userForm = Ui.Show(new UserForm());
                // The first add has no username. The second has a username but no password, so
                // these two presses yield the username message and then the password message.
                Press(userForm, "btnAdd");
                Type(userForm, "txtUsername", "nopass");
                Press(userForm, "btnAdd");

                var stock = Ui.Show(new StockForm());
                // Three refused saves, in order. First, no product is picked. Second, product and
                // reason are set but the quantity is 0, which is neither an increase nor a
                // decrease. Third, the quantity is 2 but the reason is a single space, so
                // whitespace counts as no reason.
                Press(stock, "btnSave");
                Pick(stock, "dgvProducts", "ProductId", product.ProductId);
                Type(stock, "txtReason", "جرد");
                Type(stock, "txtQuantity", "0");
                Press(stock, "btnSave");
                Type(stock, "txtQuantity", "2");
                Type(stock, "txtReason", " ");
                Press(stock, "btnSave");

                // Messages must match exactly in order and number, one per refused press, so an
                // extra dialog or a changed text fails the test.
                Assert.Equal(new[] { "اسم التصنيف مطلوب", "اسم العميل مطلوب", "اسم المستخدم مطلوب", "كلمة المرور مطلوبة",
                    "اختر صنفاً من القائمة", "أدخل كمية صحيحة (موجبة للزيادة، سالبة للنقص)", "السبب مطلوب" }, ui.Messages);
            }
            Assert.Equal((categories, customers, users, adjustments), (Count("categories"), Count("customers"), Count("users"), Count("stock_adjustments")));
            // The stock is still NewProduct's 10, so none of the refused saves touched the
            // product.
            Assert.Equal(10, new ProductRepository().GetProductByBarcode("REQ-1").StockQuantity);
        }
    }
}
