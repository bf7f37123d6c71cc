/*
 * Runs whole jobs through the table, POS, report, role, loyalty, reservation and settings screens,
 * checking both what the screens show and what ends up in the database. Ui.OnDialog answers the
 * modal dialogs a screen opens, either filling and accepting them or only reading their controls.
 * Ui.Call reaches handlers and methods by name, and Ui.Get reads named fields and controls. The
 * helpers create tables and sales straight through repositories, MonthFigures recomputes the last
 * 30 days of sales in SQL for comparison with report cards and exports, and ChartColors samples a
 * chart's pixels to tell whether anything was drawn.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using FastFoodSystem.BLL;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Forms;
using FastFoodSystem.UI.Helpers;
using Xunit;

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Shares the "db" collection, so these tests do not run in parallel with the other classes on
    /// the same database.
    /// </summary>
    [Collection("db")]
    public class ScreenJobsTests
    {
        /// <summary>
        /// Adds an available four-seat table through the repository and returns it looked up by
        /// number, which supplies the new TableId.
        /// </summary>
        static RestaurantTable NewTable(string number)
        {
            var repo = new TableRepository();
            repo.AddTable(new RestaurantTable { TableNumber = number, Name = "طاولة " + number, Capacity = 4, Location = "", Notes = "", Status = TableStatus.Available });
            return repo.GetAllTables().Single(t => t.TableNumber == number);
        }

        [Fact]
        public void TableOrderWithTwoProductsIsCheckedOutAsOneSale()
        {
            Ui.Login();
            var burger = DataLayerTests.NewProduct("TB-1", price: 12.5m);
            var juice = DataLayerTests.NewProduct("TB-2", price: 7m);
            var table = NewTable("T-50");
            using (var ui = new Ui())
            {
                var form = Ui.Show(new TableManagementForm());
                // SelectTable is called directly to make this table the current one in the side
                // panel.
                Ui.Call(form, "SelectTable", table);
                // The open-order dialog gets a customer name and is closed with OK.
                ui.OnDialog = f => { Ui.Find<TextBox>(f).Text = "زبون الطاولة"; f.DialogResult = DialogResult.OK; return true; };
                var openOrder = Ui.Find<Button>(form, "فتح طلب جديد");
                Ui.Click(openOrder);
                Assert.True(openOrder.IsDisposed, "the side panel's old buttons are released");
                foreach (var (product, quantity) in new[] { (burger, 2), (juice, 1) })
                {
                    // For each pair, the add-items dialog gets the product picked from its combo
                    // and the quantity set: the burger with 2, then the juice with 1.
                    ui.OnDialog = f =>
                    {
                        var products = Ui.Find<ComboBox>(f);
                        products.SelectedItem = products.Items.Cast<Product>().Single(p => p.ProductId == product.ProductId);
                        Ui.Find<NumericUpDown>(f).Value = quantity;
                        f.DialogResult = DialogResult.OK;
                        return true;
                    };
                    Ui.Click(Ui.Find<Button>(form, "+ إضافة أصناف"));
                }
                // Viewing the order reports its lines in a message, with "name xN" for each
                // product.
                Ui.Click(Ui.Find<Button>(form, "عرض الطلب"));
                Assert.Contains(burger.NameAr + " x2", ui.Messages.Last());
                Assert.Contains(juice.NameAr + " x1", ui.Messages.Last());

                // The reload after checkout releases the old cards and their menus.
                var cards = Ui.Get<FlowLayoutPanel>(form, "_flowTables").Controls.Cast<Control>().ToList();
                // The cards and their menus are captured before checkout, so the assertion can
                // test these same objects after the reload.
                var menus = cards.Select(c => c.ContextMenuStrip).ToList();
                Ui.Click(Ui.Find<Button>(form, "إتمام الدفع"));
                Assert.All(cards.Concat(menus), c => Assert.True(c.IsDisposed));
            }
            var order = DatabaseHelper.ExecuteQuery("SELECT * FROM table_orders WHERE table_id = " + table.TableId).Rows[0];
            Assert.Equal("Closed", order["status"]);
            // 2 × 12.5 + 1 × 7 = 32 must be both the table order's total and the sale's final
            // amount, with one sale item per product.
            Assert.Equal(32m, Convert.ToDecimal(order["total_amount"]));
            int saleId = Convert.ToInt32(order["sale_id"]);
            Assert.Equal(32m, Convert.ToDecimal(DatabaseHelper.ExecuteScalar("SELECT final_amount FROM sales WHERE sale_id = " + saleId)));
            Assert.Equal(2, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM sale_items WHERE sale_id = " + saleId)));
            // After checkout the table is available again.
            Assert.Equal(TableStatus.Available, new TableRepository().GetTableById(table.TableId).Status);
        }

        [Fact]
        public void LastCartLineRemovedByItsButtonAndByTheDeleteKeyLeavesTheCartEmpty()
        {
            Ui.Login();
            var burger = DataLayerTests.NewProduct("CART-1", price: 10m);
            var fries = DataLayerTests.NewProduct("CART-2", price: 4m);
            using (var ui = new Ui())
            {
                var pos = Ui.Show(new PosForm(AuthenticationService.CurrentUser));
                var cart = Ui.Get<DataGridView>(pos, "dgvCart");
                foreach (var product in new[] { burger, fries, fries }) Ui.Call(pos, "AddToCart", product);
                // A click on the last line's X makes it the current cell, then raises CellClick.
                int x = cart.Columns["Remove"].Index;
                cart.CurrentCell = cart.Rows[1].Cells[x];
                // The handler gets row 1 in the Remove column, the same cell just made current.
                Ui.Call(pos, "DgvCart_CellClick", cart, new DataGridViewCellEventArgs(x, 1));
                Assert.Equal(new[] { burger.ProductId }, Ui.Get<List<SaleItem>>(pos, "_cartItems").Select(i => i.ProductId));

                // The keys act on the current line through the form's own key handling: + raises it,
                // Delete removes it, the last line first, then the only one.
                Ui.Call(pos, "AddToCart", fries);
                // The fries line, added back with quantity 1, becomes the current line.
                cart.CurrentCell = cart.Rows[1].Cells[0];
                // Typed in the discount box, they edit the discount and leave the line alone.
                var discount = Ui.Get<NumericUpDown>(pos, "numDiscount").Controls.OfType<TextBox>().Single();
                foreach (var key in new[] { Keys.Back, Keys.Add, Keys.Delete }) Ui.Key(discount, key);
                Assert.Equal(new[] { 1, 1 }, Ui.Get<List<SaleItem>>(pos, "_cartItems").Select(i => i.Quantity));
                Ui.Key(cart, Keys.Add);
                Assert.Equal(new[] { 1, 2 }, Ui.Get<List<SaleItem>>(pos, "_cartItems").Select(i => i.Quantity));
                Ui.Key(cart, Keys.Delete);
                Assert.Equal(new[] { burger.ProductId }, Ui.Get<List<SaleItem>>(pos, "_cartItems").Select(i => i.ProductId));
                Ui.Key(cart, Keys.Delete);
                Assert.Empty(Ui.Get<List<SaleItem>>(pos, "_cartItems"));
                // Once the cart is empty the grid has no rows, the total reads zero in currency
                // format, and no dialog was opened along the way.
                Assert.Equal(0, cart.Rows.Count);
                Assert.Equal(0m.ToString("C2"), Ui.Get<Label>(pos, "lblTotal").Text);
                Assert.Empty(ui.Dialogs);
            }
        }

        /// <summary>The last 30 days' sales, as the advanced reports' default range covers them.</summary>
        static (decimal Total, int Count, decimal Discount) MonthFigures()
        {
            // Sums final_amount and discount and counts the sales dated within 30 days of today,
            // using MySQL's CURDATE and INTERVAL; IFNULL turns the sums of an empty range into 0.
            var row = DatabaseHelper.ExecuteQuery("SELECT IFNULL(SUM(final_amount), 0) t, COUNT(*) c, IFNULL(SUM(discount), 0) d FROM sales WHERE sale_date >= CURDATE() - INTERVAL 30 DAY").Rows[0];
            return (Convert.ToDecimal(row["t"]), Convert.ToInt32(row["c"]), Convert.ToDecimal(row["d"]));
        }

        static void NewSale(string barcode)
        {
            var product = DataLayerTests.NewProduct(barcode);
            // Records a sale of 2 × 12.5 = 25 with a 1.5 discount, final 23.5, for user 1 and a
            // fresh product, straight through SaleRepository.
            new SaleRepository().CreateSale(new Sale { UserId = 1, TotalAmount = 25m, Discount = 1.5m, FinalAmount = 23.5m, PaymentMethod = "Cash", Notes = "" },
                new List<SaleItem> { new SaleItem { ProductId = product.ProductId, Quantity = 2, UnitPrice = 12.5m, Subtotal = 25m } });
        }

        [Fact]
        public void AdvancedReportsOpenFromReportFormWithThePeriodsTotals()
        {
            Ui.Login();
            NewSale("AR-1");
            var (total, count, discount) = MonthFigures();
            using (var ui = new Ui())
            {
                string[] cards = null;
                // The reports dialog is only read: the text of every ValueLabel is captured in
                // control order, and the handler returns false.
                ui.OnDialog = f => { cards = f.Controls.Find("ValueLabel", true).Select(c => c.Text).ToArray(); return false; };
                Ui.Click(Ui.Get<Button>(Ui.Show(new ReportForm()), "btnAdvancedReports"));
                Assert.IsType<AdvancedReportsForm>(ui.Dialogs.Single());
                // The cards read the total, the count, the average per sale rounded to two places,
                // and the discount; for example, a total of 47 over 2 sales shows 23.50.
                Assert.Equal(new[] { total.ToString("N2"), count.ToString("N0"), Math.Round(total / count, 2).ToString("N2"), discount.ToString("N2") }, cards);
            }
        }

        /// <summary>The colours that a chart's Paint draws below its title, on the chart's tab.</summary>
        static HashSet<int> ChartColors(AdvancedReportsForm form, string panel)
        {
            var p = Ui.Get<Panel>(form, panel);
            var tabs = Ui.Get<TabControl>(form, "_tabControl");
            // Selects the tab that holds the panel, then DoEvents lets it lay out and paint before
            // capture.
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(t => t.Contains(p));
            Application.DoEvents();
            var colors = new HashSet<int>();
            using (var bmp = new System.Drawing.Bitmap(p.Width, p.Height))
            {
                // Renders the panel to a bitmap and samples every second column and row from y =
                // 50 down; a set holding only the surface colour means nothing was drawn there.
                p.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, p.Width, p.Height));
                for (int x = 0; x < bmp.Width; x += 2)
                    for (int y = 50; y < bmp.Height; y += 2) colors.Add(bmp.GetPixel(x, y).ToArgb());
            }
            return colors;
        }

        /// <summary>
        /// The three chart panels that the drawing tests check.
        /// </summary>
        static readonly string[] Charts = { "_pnlSalesChart", "_pnlCategoryChart", "_pnlHourlyChart" };

        [Fact]
        public void AdvancedReportsChartsDrawOnlyTheRangesSalesEvenWhenTheyTotalZero()
        {
            Ui.Login();
            // A product priced 0 gives sales that total zero.
            var gift = DataLayerTests.NewProduct("AR-0", price: 0m);
            foreach (int hour in new[] { 13, 14 })
            {
                new SaleRepository().CreateSale(new Sale { UserId = 1, TotalAmount = 0m, Discount = 0m, FinalAmount = 0m, PaymentMethod = "Cash", Notes = "" },
                    new List<SaleItem> { new SaleItem { ProductId = gift.ProductId, Quantity = 1, UnitPrice = 0m, Subtotal = 0m } });
                // Moves the sale just created to 2 January 2001 at that hour; ORDER BY sale_id
                // DESC LIMIT 1 confines the update to the newest sale.
                DatabaseHelper.ExecuteNonQuery($"UPDATE sales SET sale_date = '2001-01-02 {hour}:00' ORDER BY sale_id DESC LIMIT 1");
            }
            using (var ui = new Ui())
            {
                var form = Ui.Show(new AdvancedReportsForm());
                int surface = StyleHelper.Colors.Surface.ToArgb();
                // 1 January 2001 has no sales: each chart is its title alone, with no figures made up.
                Ui.Get<DateTimePicker>(form, "_dtpFrom").Value = Ui.Get<DateTimePicker>(form, "_dtpTo").Value = new DateTime(2001, 1, 1);
                Ui.Click(Ui.Find<Button>(form, "🔄 تحديث"));
                foreach (var chart in Charts) Assert.Equal(new[] { surface }, ChartColors(form, chart));
                // 2 January 2001 has two sales of a free gift: the day's bar and the hours' points lie at zero,
                // and the categories' pie has no share to draw.
                Ui.Get<DateTimePicker>(form, "_dtpFrom").Value = Ui.Get<DateTimePicker>(form, "_dtpTo").Value = new DateTime(2001, 1, 2);
                Ui.Click(Ui.Find<Button>(form, "🔄 تحديث"));
                Assert.False(form.IsDisposed); // a Paint that throws takes the program's windows down
                Assert.NotEqual(new[] { surface }, ChartColors(form, "_pnlSalesChart"));
                Assert.Equal(new[] { surface }, ChartColors(form, "_pnlCategoryChart"));
                Assert.NotEqual(new[] { surface }, ChartColors(form, "_pnlHourlyChart"));
                // The zero figures must not raise any message.
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void AdvancedReportsChartsShowWhyTheirSalesCannotBeRead()
        {
            Ui.Login();
            // The connection string is saved so the finally block can restore it, and later tests
            // in the collection reach the real database again.
            string saved = DatabaseHelper.ConnectionString;
            using (var ui = new Ui())
            {
                var form = Ui.Show(new AdvancedReportsForm());
                try
                {
                    // Pointing at a database name that does not exist makes every report load
                    // fail.
                    DatabaseHelper.SetConnectionStringDirect(saved.Replace("fastfood_db", "no_such_db"));
                    Ui.Click(Ui.Find<Button>(form, "🔄 تحديث"));
                    // With every load failing, no chart draws anything below its title.
                    foreach (var chart in Charts) Assert.Equal(new[] { StyleHelper.Colors.Surface.ToArgb() }, ChartColors(form, chart));
                }
                finally { DatabaseHelper.SetConnectionStringDirect(saved); }
                // Each of the four loads (summary, daily, categories, hours) must report its own
                // error, prefixed with its name and carrying the error text that names no_such_db.
                foreach (var what in new[] { "ملخص المبيعات", "المبيعات اليومية", "مبيعات الفئات", "مبيعات الساعات" })
                    Assert.Contains(ui.Messages, m => m.StartsWith("خطأ في تحميل " + what + ": ") && m.Contains("no_such_db"));
            }
        }

        [Fact]
        public void ReportIsExportedToExcelPdfAndCsv()
        {
            Ui.Login();
            NewSale("EX-1");
            // The expected figures come from the same 30-day range the advanced reports use by
            // default.
            var (sum, count, _) = MonthFigures();
            // The total is written with two decimals and a dot, the way it appears in the PDF and
            // CSV.
            string total = sum.ToString("0.00", CultureInfo.InvariantCulture);
            // A unique temp folder per run keeps earlier files out of the way; it is deleted at
            // the end.
            string dir = Path.Combine(Path.GetTempPath(), "ffs-export-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var ui = new Ui())
            {
                var form = Ui.Show(new AdvancedReportsForm());
                // The save dialog's file type index and file name are set together: 0 with r.xlsx,
                // 1 with r.pdf, 2 with r.csv.
                foreach (var (filter, name) in new[] { (0, "r.xlsx"), (1, "r.pdf"), (2, "r.csv") })
                {
                    // Mono's save dialog: a file type list, a file name box, and Save as its accept button.
                    ui.OnDialog = f =>
                    {
                        // The exact-type check leaves out ComboBox subclasses, so only the plain
                        // type list and name box are matched.
                        var boxes = f.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToList();
                        boxes.Single(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filter;
                        boxes.Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(dir, name);
                        ((Button)f.AcceptButton).PerformClick();
                        return true;
                    };
                    Ui.Click(Ui.Find<Button>(form, "📥 تصدير"));
                }
                // Each of the three exports shows the success message once.
                Assert.Equal(3, ui.Messages.Count(m => m == "تم تصدير التقرير بنجاح!"));
            }

            using (var book = new XLWorkbook(Path.Combine(dir, "r.xlsx")))
            {
                var sheet = book.Worksheet(1);
                // In the workbook, row 4 holds the total-sales label and its value, and the
                // product's name appears somewhere in column 2.
                Assert.Equal("إجمالي المبيعات", sheet.Cell(4, 1).GetString());
                Assert.Equal(sum, sheet.Cell(4, 2).GetValue<decimal>());
                Assert.Contains("صنف EX-1", sheet.Column(2).CellsUsed().Select(c => c.GetString()));
            }
            string pdf = Path.Combine(dir, "r.pdf");
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            // PDFsharp writes figures in a WinAnsi font, so they stand as literal strings in the page's content.
            var page = PdfSharp.Pdf.IO.PdfReader.Open(pdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).Pages[0];
            Assert.Contains("(" + total + ") Tj", System.Text.Encoding.ASCII.GetString(page.Contents.Elements.GetDictionary(0).Stream.UnfilteredValue));
            var csv = File.ReadAllLines(Path.Combine(dir, "r.csv"));
            // A CSV line holds the quoted label, a comma and the unquoted figure; for example, a
            // total written 47.00 and a count of 2.
            Assert.Contains("\"إجمالي المبيعات\"," + total, csv);
            Assert.Contains("\"عدد الفواتير\"," + count, csv);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NewRoleIsGivenPermissionsThatItsUserThenHas()
        {
            Ui.Login();
            var form = Ui.Show(new RoleForm());
            Ui.Get<TextBox>(form, "txtNewRole").Text = "Barista";
            // Adding the role selects it in the list, so the permission ticked below applies to
            // it.
            Ui.Click(Ui.Get<Button>(form, "btnAddRole"));
            Assert.Equal("Barista", Ui.Get<ListBox>(form, "lstRoles").SelectedItem);
            var permissions = Ui.Get<CheckedListBox>(form, "chkListPermissions");
            permissions.SetItemChecked(permissions.Items.IndexOf("ViewTables"), true);
            // Save runs inside its own Ui scope, and the form is disposed afterwards.
            using (new Ui()) Ui.Click(Ui.Get<Button>(form, "btnSave"));
            form.Dispose();

            // The user is added with a hash from HashPassword, so logging in with pw1 can succeed.
            new UserRepository().AddUser(new User { Username = "barista1", PasswordHash = new AuthenticationService().HashPassword("pw1"), FullName = "باريستا", Role = "Barista", IsActive = true, Barcode = "B-2001" });
            Ui.Login("barista1", "pw1");
            // MainForm's sidebar shows each screen's button by UserHasPermission for the logged-in user.
            Assert.True(PermissionManager.UserHasPermission(AuthenticationService.CurrentUser, "ViewTables"));
            // Only ViewTables was ticked, so ViewReports is denied.
            Assert.False(PermissionManager.UserHasPermission(AuthenticationService.CurrentUser, "ViewReports"));
            // Logs back in with the default call so later tests do not run as barista1.
            Ui.Login();
        }

        [Fact]
        public void MemberEnrolledWithWelcomePointsGetsThemOnce()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new LoyaltyManagementForm());
                // The enrolment dialog's first two text boxes take the name and phone, and its
                // NumericUpDown the welcome points of 50.
                ui.OnDialog = f =>
                {
                    var boxes = f.Controls.OfType<TextBox>().ToList();
                    boxes[0].Text = "عضو جديد";
                    boxes[1].Text = "0566000111";
                    Ui.Find<NumericUpDown>(f).Value = 50;
                    f.DialogResult = DialogResult.OK;
                    return true;
                };
                // The add-customer handler is called directly with a null sender.
                Ui.Call(form, "BtnAddCustomer_Click", null, EventArgs.Empty);
            }
            var repo = new LoyaltyRepository();
            var member = repo.GetLoyaltyCustomerByPhone("0566000111");
            // 50 points, one visit and a single transaction show that the welcome points were
            // credited exactly once.
            Assert.Equal(50, member.TotalPoints);
            Assert.Equal(1, member.VisitCount);
            Assert.Single(repo.GetCustomerTransactions(member.LoyaltyCustomerId));
        }

        [Fact]
        public void AllReservationsIncludePastOnes()
        {
            Ui.Login();
            var table = NewTable("T-60");
            // The reservation lies ten days in the past, at 19:30.
            new TableRepository().AddReservation(new TableReservation { TableId = table.TableId, CustomerName = "حجز قديم", CustomerPhone = "0577", NumberOfGuests = 2, ReservationDate = DateTime.Today.AddDays(-10), ReservationTime = new TimeSpan(19, 30, 0), Notes = "" });
            var form = Ui.Show(new ReservationManagementForm());
            var grid = Ui.Get<DataGridView>(form, "_dgvReservations");
            Func<bool> listed = () => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["CustomerName"].Value == "حجز قديم");
            // The upcoming filter must hide the past booking and the all filter must list it; each
            // radio change is expected to refill the grid.
            Ui.Get<RadioButton>(form, "_rbUpcoming").Checked = true;
            Assert.False(listed());
            Ui.Get<RadioButton>(form, "_rbAll").Checked = true;
            Assert.True(listed());
            form.Dispose();
        }

        [Fact]
        public void SeatedPartyKeepsItsTableAndOrderWhenSeatedAgainBookedAgainOrCancelled()
        {
            Ui.Login();
            var repo = new TableRepository();
            var table = NewTable("T-70");
            // Booked for today at 23:00.
            repo.AddReservation(new TableReservation { TableId = table.TableId, CustomerName = "حجز مسكن", CustomerPhone = "0588", NumberOfGuests = 2, ReservationDate = DateTime.Today, ReservationTime = new TimeSpan(23, 0, 0), Notes = "" });
            using (var ui = new Ui())
            {
                var form = Ui.Show(new ReservationManagementForm());
                var grid = Ui.Get<DataGridView>(form, "_dgvReservations");
                // press selects the party's row by customer name and clicks the button with that
                // caption.
                Action<string> press = text =>
                {
                    grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["CustomerName"].Value == "حجز مسكن").Selected = true;
                    Ui.Click(Ui.Find<Button>(form, text));
                };
                // state captures the table's status, its current order id and its count of active
                // table orders, the triple that every later step must leave unchanged.
                Func<(TableStatus, int?, int)> state = () => (repo.GetTableById(table.TableId).Status, repo.GetTableById(table.TableId).CurrentOrderId,
                    Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM table_orders WHERE status = 'Active' AND table_id = " + table.TableId)));
                press("تأكيد وتسكين الطاولة");
                var seated = state();
                Assert.Equal(TableStatus.Occupied, seated.Item1);

                // Seating a second time must not open another order or change the table.
                press("تأكيد وتسكين الطاولة");
                Assert.Equal(seated, state());

                // Another booking for tonight on the occupied table.
                ui.OnDialog = f =>
                {
                    // The booking dialog gets this table, a name, a phone and today's date, and is
                    // then confirmed through its own button via Ui.Later.
                    var tables = Ui.Get<ComboBox>(f, "_cmbTables");
                    tables.SelectedItem = tables.Items.Cast<RestaurantTable>().Single(t => t.TableId == table.TableId);
                    Ui.Get<TextBox>(f, "_txtCustomerName").Text = "حجز لاحق";
                    Ui.Get<TextBox>(f, "_txtCustomerPhone").Text = "0589";
                    Ui.Get<DateTimePicker>(f, "_dtpDate").Value = DateTime.Today;
                    return Ui.Later(f, () => Ui.Click(Ui.Find<Button>(f, "تأكيد الحجز")));
                };
                Ui.Click(Ui.Find<Button>(form, "+ تسجيل حجز جديد"));
                // The extra booking on the occupied table leaves status, order and active count as
                // they were.
                Assert.Equal(seated, state());

                press("إلغاء الحجز وتحرير الطاولة");
                Assert.Equal(seated, state());
                // Cancelling removes the seated party's reservation, yet the table stays occupied
                // with its order.
                Assert.Empty(repo.GetReservationsByTable(table.TableId).Where(r => r.CustomerName == "حجز مسكن"));
            }
        }

        [Fact]
        public void InvoiceSettingsAreSavedAndSeenOnReopening()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var form = Ui.Show(new SettingsForm());
                ui.OnDialog = f =>
                {
                    var footer = Ui.Get<TextBox>(f, "txtFooter");
                    ((ScrollableControl)footer.Parent).ScrollControlIntoView(footer); // the company tab scrolls down to it
                    Assert.True(footer.Parent.ClientRectangle.Contains(footer.Bounds), "the footer box is reachable");
                    footer.Text = "نسعد بخدمتكم دائماً";
                    Ui.Get<TextBox>(f, "txtTaxNumber").Text = "300123";
                    // A4 is chosen by using the enum's integer value as the combo index.
                    Ui.Get<ComboBox>(f, "cboPaperSize").SelectedIndex = (int)InvoiceSize.A4;
                    Ui.Get<CheckBox>(f, "chkShowBarcode").Checked = false;
                    Ui.Click(Ui.Get<Button>(f, "btnSave"));
                    return true;
                };
                // Once the dialog saves, the settings form shows the new footer in its own
                // txtFooterNote box.
                Ui.Click(Ui.Get<Button>(form, "btnInvoiceSettings"));
                Assert.Equal("نسعد بخدمتكم دائماً", Ui.Get<TextBox>(form, "txtFooterNote").Text);

                var seen = new List<object>();
                // The second opening only reads the four controls into seen and returns false.
                ui.OnDialog = f =>
                {
                    seen.AddRange(new object[] { Ui.Get<TextBox>(f, "txtFooter").Text, Ui.Get<TextBox>(f, "txtTaxNumber").Text, Ui.Get<ComboBox>(f, "cboPaperSize").SelectedIndex, Ui.Get<CheckBox>(f, "chkShowBarcode").Checked });
                    return false;
                };
                Ui.Click(Ui.Get<Button>(form, "btnInvoiceSettings"));
                // The reopened dialog must show what was saved: the footer, the tax number, the A4
                // index and an unchecked barcode box.
                Assert.Equal(new object[] { "نسعد بخدمتكم دائماً", "300123", (int)InvoiceSize.A4, false }, seen);
            }
            // Both the stored ReceiptFooterNote setting and the invoice printer's default paper
            // size reflect the save.
            Assert.Equal("نسعد بخدمتكم دائماً", new SettingsRepository().GetSetting("ReceiptFooterNote"));
            Assert.Equal(InvoiceSize.A4, InvoicePrinter.GetDefaultSettings().PaperSize);
        }
    }
}
