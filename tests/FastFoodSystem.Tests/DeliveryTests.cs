/*
 * Drives the delivery screens end to end through the Ui helper. Each test builds its own rows with
 * run-unique names and opens a form. It answers the dialogs that form opens through ui.OnDialog
 * and clicks buttons. It then checks the results through DeliveryRepository, direct SQL and the
 * board's four stat labels. The static helpers share one repository, the run stamp and a counter.
 * The [Collection("db")] tag keeps these tests from running alongside other tests in that
 * collection, and the MAX(id) lookups that follow each insert depend on that.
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
    [Collection("db")]
    public class DeliveryTests
    {
        static readonly DeliveryRepository Repo = new DeliveryRepository();
        /// <summary>
        /// Six digits of the current millisecond count, so names from separate runs rarely collide.
        /// For example, Ticks / 10000 = 63850123456789 gives 63850123456789 % 1000000 = 456789,
        /// written as "456789".
        /// </summary>
        static readonly string Run = (DateTime.Now.Ticks / 10000 % 1000000).ToString("D6");
        static int _n;
        /// <summary>
        /// Appends the run stamp and a counter shared by every test in the class. With Run
        /// "456789", the first call Uniq("09") gives "094567891" and the next call gives a name
        /// ending in 2, so two calls never repeat within a run.
        /// </summary>
        static string Uniq(string prefix) => prefix + Run + (++_n);

        static object Scalar(string sql, object p = null) => DatabaseHelper.ExecuteScalar(sql, new Dictionary<string, object> { { "@p", p } });
        /// <summary>
        /// Reads every delivery order fresh from the database and throws unless exactly one has the
        /// id. Each assertion therefore sees the stored state, not what a form cached.
        /// </summary>
        static DeliveryOrder Order(int id) => Repo.GetAllDeliveryOrders().Single(o => o.DeliveryOrderId == id);
        static Customer CustomerByPhone(string phone) => new CustomerRepository().GetCustomerByPhone(phone);
        /// <summary>
        /// Writes delivery_time straight to the table, around the forms, so a test can pin a known
        /// stamp and later check whether saving keeps or clears it.
        /// </summary>
        static void SetStamp(int id, DateTime t) => DatabaseHelper.ExecuteNonQuery("UPDATE delivery_orders SET delivery_time = @t WHERE delivery_order_id = " + id, new Dictionary<string, object> { { "@t", t } });

        static int NewDriver(string name, bool available = true)
        {
            Repo.AddDriver(new DeliveryDriver { DriverName = name, Phone = "0600", VehicleType = "سيارة", VehiclePlate = "", IsAvailable = available, IsActive = true, JoinDate = DateTime.Now });
            // Takes the highest driver id as the new driver's id. This holds only while no other
            // insert into delivery_drivers runs between the add and this query.
            return Convert.ToInt32(Scalar("SELECT MAX(driver_id) FROM delivery_drivers"));
        }

        static int NewOrder(DeliveryStatus status, int? driver = null, DateTime? date = null)
        {
            // Each order gets a unique phone, an amount and total of 10 with no fee, and today's
            // date unless a date is given.
            Repo.AddDeliveryOrder(new DeliveryOrder { CustomerName = "زبون", CustomerPhone = Uniq("09"), DeliveryAddress = "عنوان", Area = "", OrderAmount = 10, TotalAmount = 10, Status = status, DriverId = driver, OrderDate = date ?? DateTime.Now, PaymentMethod = "Cash", Notes = "" });
            // Same MAX(id) rule as NewDriver, this time for delivery_orders.
            return Convert.ToInt32(Scalar("SELECT MAX(delivery_order_id) FROM delivery_orders"));
        }

        static void Type(Form f, params string[] fieldsAndTexts)
        {
            // Arguments come as name/text pairs; an odd count throws on the missing text of the
            // last pair.
            for (int i = 0; i < fieldsAndTexts.Length; i += 2) Ui.Get<TextBox>(f, fieldsAndTexts[i]).Text = fieldsAndTexts[i + 1];
        }

        /// <summary>
        /// Matches by the displayed item text, not the item object, and returns -1 when nothing
        /// matches. Assigning -1 to SelectedIndex leaves the combo with no selection.
        /// </summary>
        static int Index(ComboBox c, string start) => c.Items.Cast<object>().ToList().FindIndex(i => c.GetItemText(i).StartsWith(start));
        /// <summary>
        /// The order is total, pending, active and delivered-today. Tests compare whole arrays
        /// against the counts taken before, adjusted by one. int.Parse throws if a label holds
        /// anything but a number.
        /// </summary>
        static int[] Stats(Form board) => new[] { "lblTotalOrders", "lblPendingCount", "lblActiveCount", "lblDeliveredToday" }.Select(l => int.Parse(Ui.Get<Label>(board, l).Text)).ToArray();

        // The order's card on the board, under the All filter.
        static Panel Card(Form board, int id)
        {
            // Clicking the All filter first puts the card on the board whatever filter was last
            // used. Every panel in flowOrders must carry its DeliveryOrder in Tag for the cast.
            // The lookup returns null when the order has no card.
            Ui.Click(Ui.Get<Button>(board, "btnFilterAll"));
            return Ui.Get<FlowLayoutPanel>(board, "flowOrders").Controls.OfType<Panel>().SingleOrDefault(p => ((DeliveryOrder)p.Tag).DeliveryOrderId == id);
        }

        // Clicks the order's card, then one of the board's action buttons.
        static void Act(Form board, int id, string button)
        {
            // The board's action buttons work on the selected order, so the card click must come
            // before the button click.
            Ui.Click(Card(board, id));
            Ui.Click(Ui.Get<Button>(board, button));
        }

        static void SelectRow(Form form, string grid, int id)
        {
            var g = Ui.Get<DataGridView>(form, grid);
            // Without clearing, earlier selected rows would stay selected beside the wanted one.
            g.ClearSelection();
            // The first cell holds the row's id; Single throws if the id is missing or shown
            // twice.
            g.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToInt32(r.Cells[0].Value) == id).Selected = true;
        }

        static PosForm Pos()
        {
            var pos = Ui.Show(new PosForm(AuthenticationService.CurrentUser));
            // Unchecked so that paying in these tests does not print a receipt.
            Ui.Get<CheckBox>(pos, "chkPrintReceipt").Checked = false;
            return pos;
        }

        // Clicks a dialog's button after OnDialog returns (Ui.Later), so a message box it opens is
        // met by the Ui timer instead of blocking inside the timer's tick.
        static bool Press(Form f, Button b) => Ui.Later(f, () => Ui.Click(b));

        /// <summary>
        /// Finds the button by its caption.
        /// </summary>
        static bool Press(Form f, string text) => Press(f, Ui.Find<Button>(f, text));

        // Types the barcode into the POS barcode dialog.
        static bool Barcode(Form f, string barcode)
        {
            // The title check lets one handler serve several dialogs. It returns false for any
            // other dialog so the handler goes on to its next case.
            if (f.Text != "بحث بالباركود") return false;
            Ui.Find<TextBox>(f).Text = barcode;
            return Press(f, "بحث");
        }

        [Fact]
        public void PosDeliverySaleGoesOutWithTheChosenDriverAndIsPreparedWithoutOne()
        {
            // Pos() hands AuthenticationService.CurrentUser to the form, so logging in comes
            // first.
            Ui.Login();
            var product = DataLayerTests.NewProduct(Uniq("DLV-"), 10, 30m);
            string driverName = Uniq("سائق "), name = Uniq("زبون "), phone = Uniq("05");
            int driver = NewDriver(driverName);
            new CustomerRepository().AddCustomer(new Customer { Name = name, Phone = phone, Address = "حي" });
            // Count taken before either sale, to show at the end that choosing a listed customer
            // inserts no new customer row.
            int customers = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM customers"));
            using (var ui = new Ui())
            {
                ui.OnDialog = f =>
                {
                    if (Barcode(f, product.Barcode)) return true;
                    // Any dialog other than the barcode one must be the driver selection form, or
                    // this cast throws.
                    var ds = (DriverSelectionForm)f;
                    var known = Ui.Get<ComboBox>(ds, "_cmbCustomerSearch");
                    known.SelectedIndex = Index(known, name);
                    var drivers = Ui.Get<ComboBox>(ds, "_cmbDrivers");
                    drivers.SelectedIndex = Index(drivers, driverName);
                    return Press(ds, "تأكيد الطلب");
                };
                var pos = Pos();
                // The first pass opens driver selection before paying. The second pass skips it,
                // so only the barcode dialog reaches the handler.
                foreach (bool withDriver in new[] { true, false })
                {
                    Ui.Click(Ui.Get<Button>(pos, "_btnBarcodeSearch"));
                    Ui.Click(Ui.Get<Button>(pos, "_btnDeliveryMode"));
                    if (withDriver) Ui.Click(Ui.Get<Button>(pos, "_btnSelectDriver"));
                    Ui.Click(Ui.Get<Button>(pos, "btnPay"));
                    // The newest sale is the one just paid, and its delivery order is found
                    // through SaleId.
                    int sale = Convert.ToInt32(Scalar("SELECT MAX(sale_id) FROM sales"));
                    var order = Repo.GetAllDeliveryOrders().Single(o => o.SaleId == sale);
                    Assert.Equal(30m, order.TotalAmount);
                    // With a driver, the order leaves as OutForDelivery carrying the driver's id
                    // and name. Without one, it stays Preparing with no driver id and no driver
                    // name.
                    Assert.Equal(withDriver ? (DeliveryStatus.OutForDelivery, driver, driverName) : (DeliveryStatus.Preparing, (int?)null, null), (order.Status, order.DriverId, order.DriverName));
                    // The customer picked in the dialog fills the order's name, phone and address.
                    if (withDriver) Assert.Equal(new[] { name, phone, "حي" }, new[] { order.CustomerName, order.CustomerPhone, order.DeliveryAddress });
                }
                // A customer picked from the list is not added again.
                Assert.Equal(customers, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM customers")));
            }
        }

        [Fact]
        public void DeliveryBoardCreatesEditsAssignsUpdatesAndCancelsAnOrder()
        {
            Ui.Login();
            string phone = Uniq("07"), driverName = Uniq("سائق ");
            int driver = NewDriver(driverName);
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                var before = Stats(board);
                ui.OnDialog = f =>
                {
                    Type(f, "_txtName", "زبون", "_txtPhone", phone, "_txtAddress", "شارع 1");
                    Ui.Get<NumericUpDown>(f, "_numOrderAmount").Value = 40;
                    return Press(f, "إنشاء الطلب");
                };
                Ui.Click(Ui.Get<Button>(board, "btnNewOrder"));
                // The newest order with this test's unique phone is the one the dialog just
                // created.
                int id = Convert.ToInt32(Scalar("SELECT MAX(delivery_order_id) FROM delivery_orders WHERE customer_phone = @p", phone));
                Assert.Equal("زبون", CustomerByPhone(phone).Name);
                Assert.Contains(Ui.Get<FlowLayoutPanel>(board, "flowOrders").Controls.Cast<Control>(), c => ((DeliveryOrder)c.Tag).DeliveryOrderId == id);
                // A new order adds one to the total and one to pending and leaves active and
                // delivered-today as they were.
                Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2], before[3] }, Stats(board));

                // Its ten detail rows show inside the details box, above the actions; the cards and
                // rows that a filter click or another selection replaces are disposed.
                var old = Ui.Get<FlowLayoutPanel>(board, "flowOrders").Controls.Cast<Control>().ToList();
                // Card clicks the All filter, which refills flowOrders, so every control in old
                // should be disposed by then.
                var card = Card(board, id);
                Ui.Click(card);
                var details = Ui.Get<GroupBox>(board, "grpOrderDetails");
                var rows = details.Controls.Cast<Control>().ToList();
                Assert.Equal(10, rows.Count);
                // The first child's text of each row serves as the failure message, naming the row
                // that overflows the box.
                Assert.All(rows, r => Assert.True(r.Bottom <= details.Height, r.Controls[0].Text));
                Assert.True(Ui.Get<GroupBox>(board, "grpActions").Top >= details.Bottom);
                // A second click on the same card replaces the detail rows, so the earlier rows
                // must now be disposed too.
                Ui.Click(card);
                Assert.All(old.Concat(rows), c => Assert.True(c.IsDisposed));

                ui.OnDialog = f => { Type(f, "_txtAddress", "شارع 2"); return Press(f, "حفظ التعديلات"); };
                Act(board, id, "btnEditOrder");
                Assert.Equal("شارع 2", Order(id).DeliveryAddress);

                ui.OnDialog = f => { var c = Ui.Find<ComboBox>(f); c.SelectedIndex = Index(c, driverName); return Press(f, "تعيين السائق"); };
                Act(board, id, "btnAssignDriver");
                // Assigning a driver moves the order from pending to active: pending loses one and
                // active gains one.
                Assert.Equal((DeliveryStatus.OutForDelivery, (int?)driver), (Order(id).Status, Order(id).DriverId));
                Assert.Equal(new[] { before[0] + 1, before[1], before[2] + 1, before[3] }, Stats(board));

                // Index 4 of the status list is Delivered, as the shown indices in the status test
                // also bear out.
                ui.OnDialog = f => { Ui.Find<ComboBox>(f).SelectedIndex = 4; return Press(f, "تحديث الحالة"); };
                Act(board, id, "btnUpdateStatus");
                Assert.Equal(DeliveryStatus.Delivered, Order(id).Status);
                // Delivering moves the order from active to delivered-today.
                Assert.Equal(new[] { before[0] + 1, before[1], before[2], before[3] + 1 }, Stats(board));

                // Cancel takes no dialog handler; its result is read from the message recorded in
                // ui.Messages.
                Act(board, id, "btnCancelOrder");
                Assert.Equal(DeliveryStatus.Cancelled, Order(id).Status);
                Assert.Contains("تم إلغاء الطلب بنجاح", ui.Messages);
                // A cancelled order drops out of delivered-today, bringing that count back to its
                // starting value while the total keeps the added order.
                Assert.Equal(new[] { before[0] + 1, before[1], before[2], before[3] }, Stats(board));
            }
        }

        [Fact]
        public void NewOrderTypedUnderItsLabelsStoresNameAndPhoneAndItsCustomerIsPickedBelowTheHeader()
        {
            Ui.Login();
            string name = Uniq("زبون "), phone = Uniq("05");
            var seen = new List<string>();
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                foreach (bool pick in new[] { false, true })
                {
                    ui.OnDialog = f =>
                    {
                        // The text box that stands under a label, as the user sees it.
                        TextBox Under(string label)
                        {
                            var l = Ui.Find<Label>(f, label);
                            // A text box counts as under a label when it shares the label's Left
                            // and its Top is below the label's Top by less than 30.
                            return l.Parent.Controls.OfType<TextBox>().Single(t => t.Left == l.Left && t.Top > l.Top && t.Top - l.Top < 30);
                        }
                        var picker = Ui.Get<ComboBox>(f, "_cmbCustomerSearch");
                        var header = f.Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Top);
                        // Maps the picker's bounds to screen coordinates and then into the form's
                        // client area, so a picker nested in other panels is compared with the
                        // top-docked header.
                        Assert.True(f.RectangleToClient(picker.Parent.RectangleToScreen(picker.Bounds)).Top >= header.Bottom, "the header leaves the picker uncovered");
                        // The first pass types a new customer and creates the order. The second
                        // pass picks that customer from the list and records what the name and
                        // phone boxes then hold.
                        if (!pick)
                        {
                            Under("اسم العميل *:").Text = name;
                            Under("رقم الهاتف *:").Text = phone;
                            Under("عنوان التوصيل التفصيلي *:").Text = "حي الورود";
                            Ui.Get<NumericUpDown>(f, "_numOrderAmount").Value = 30;
                            return Press(f, "إنشاء الطلب");
                        }
                        picker.SelectedIndex = Index(picker, name + " - " + phone);
                        seen.AddRange(new[] { Under("اسم العميل *:").Text, Under("رقم الهاتف *:").Text });
                        // The second pass presses nothing, so the Single lookup after the loop
                        // still finds only one order for the phone.
                        return false;
                    };
                    Ui.Click(Ui.Get<Button>(board, "btnNewOrder"));
                }
            }
            var order = Repo.GetAllDeliveryOrders().Single(o => o.CustomerPhone == phone);
            Assert.Equal(name, order.CustomerName);
            Assert.Equal(name, CustomerByPhone(phone).Name);
            // Picking "name - phone" from the list filled the same two boxes that the first pass
            // typed into.
            Assert.Equal(new[] { name, phone }, seen);
        }

        [Fact]
        public void DriversAreAddedEditedToggledAndDeleted()
        {
            string name = Uniq("سائق ");
            using (var ui = new Ui())
            {
                var form = Ui.Show(new DriverManagementForm());
                ui.OnDialog = f =>
                {
                    var boxes = f.Controls.OfType<TextBox>().ToArray();
                    // The boxes are taken in the order of f.Controls. The add dialog fills name,
                    // phone and plate. Any other dialog, here the edit, changes only the phone.
                    if (f.Text == "إضافة سائق جديد") { boxes[0].Text = name; boxes[1].Text = "0551"; boxes[2].Text = "123-16"; }
                    else boxes[1].Text = "0552";
                    return Press(f, (Button)f.AcceptButton);
                };
                Ui.Click(Ui.Find<Button>(form, "+ إضافة سائق جديد"));
                var d = Repo.GetAllDrivers().Single(x => x.DriverName == name);
                // The vehicle type is never set here, so the expected value is the add dialog's
                // default.
                Assert.Equal(("0551", "دراجة نارية", "123-16", true), (d.Phone, d.VehicleType, d.VehiclePlate, d.IsAvailable));

                // Each action works on the selected grid row, so the driver's row is selected
                // again before every button.
                SelectRow(form, "_dgvDrivers", d.DriverId);
                Ui.Click(Ui.Find<Button>(form, "تعديل بيانات السائق"));
                Assert.Equal("0552", Repo.GetDriverById(d.DriverId).Phone);

                SelectRow(form, "_dgvDrivers", d.DriverId);
                Ui.Click(Ui.Find<Button>(form, "تبديل حالة الإتاحة"));
                Assert.False(Repo.GetDriverById(d.DriverId).IsAvailable);
                Assert.DoesNotContain(Repo.GetAvailableDrivers(), x => x.DriverId == d.DriverId);

                SelectRow(form, "_dgvDrivers", d.DriverId);
                Ui.Click(Ui.Find<Button>(form, "حذف السائق"));
                // Deleting marks the driver inactive but keeps the row, which GetDriverById still
                // returns; the grid no longer lists it.
                Assert.False(Repo.GetDriverById(d.DriverId).IsActive);
                Assert.DoesNotContain(Ui.Get<DataGridView>(form, "_dgvDrivers").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == name);
            }
        }

        [Fact]
        public void AreasAreAddedEditedToggledAndDeletedAndTheFeeFillsANewOrder()
        {
            string name = Uniq("منطقة "), phone = Uniq("08");
            using (var ui = new Ui())
            {
                var form = Ui.Show(new DeliveryAreaManagementForm());
                ui.OnDialog = f =>
                {
                    if (f.Text.StartsWith("إضافة")) Ui.Find<TextBox>(f).Text = name;
                    // Add sets the fee to 150 and edit to 175. EstimatedMinutes is never set, so
                    // the 30 expected below is the dialog's default.
                    f.Controls.OfType<NumericUpDown>().First().Value = f.Text.StartsWith("إضافة") ? 150 : 175;
                    return Press(f, f.Text.StartsWith("إضافة") ? "إضافة المنطقة" : "حفظ التعديلات");
                };
                Ui.Click(Ui.Find<Button>(form, "+ إضافة منطقة جديدة"));
                var area = Repo.GetAllAreas().Single(a => a.AreaName == name);
                Assert.Equal((150m, 30, true), (area.DeliveryFee, area.EstimatedMinutes, area.IsActive));

                SelectRow(form, "_dgvAreas", area.AreaId);
                Ui.Click(Ui.Find<Button>(form, "تعديل المنطقة"));
                Assert.Equal(175m, Repo.GetActiveAreas().Single(a => a.AreaId == area.AreaId).DeliveryFee);

                var dlg = Ui.Show(new DeliveryOrderDialog());
                Type(dlg, "_txtName", "زبون", "_txtPhone", phone, "_txtAddress", "عنوان");
                Ui.Get<NumericUpDown>(dlg, "_numOrderAmount").Value = 25;
                var areas = Ui.Get<ComboBox>(dlg, "_cmbArea");
                areas.SelectedIndex = Index(areas, name);
                // Choosing the area fills the fee with its current value, 175.
                Assert.Equal(175m, Ui.Get<NumericUpDown>(dlg, "_numDeliveryFee").Value);
                Ui.Click(Ui.Find<Button>(dlg, "إنشاء الطلب"));
                var order = Repo.GetAllDeliveryOrders().Single(o => o.CustomerPhone == phone);
                // The total is the order amount plus the area fee: 25 + 175 = 200.
                Assert.Equal((name, 175m, 200m), (order.Area, order.DeliveryFee, order.TotalAmount));

                // An edit whose save fails (a name longer than the column) and is then cancelled
                // leaves the area as stored for the toggle.
                ui.OnDialog = f => Ui.Later(f, () =>
                {
                    // 101 characters, longer than the column holds, so saving fails and reports an
                    // error message.
                    Ui.Find<TextBox>(f).Text = new string('م', 101);
                    Ui.Click(Ui.Find<Button>(f, "حفظ التعديلات"));
                    // If the failed save left the dialog open, cancelling closes it without
                    // changing the stored area.
                    if (f.Visible) Ui.Click(Ui.Find<Button>(f, "إلغاء"));
                });
                SelectRow(form, "_dgvAreas", area.AreaId);
                Ui.Click(Ui.Find<Button>(form, "تعديل المنطقة"));
                Assert.Contains(ui.Messages, m => m.StartsWith("خطأ في حفظ المنطقة"));

                SelectRow(form, "_dgvAreas", area.AreaId);
                Ui.Click(Ui.Find<Button>(form, "تفعيل / تعطيل"));
                Assert.DoesNotContain(Repo.GetActiveAreas(), a => a.AreaId == area.AreaId);
                // The failed edit left the name and the 175 fee as stored; the toggle changed only
                // the active flag.
                Assert.Equal((name, 175m), Repo.GetAllAreas().Where(a => a.AreaId == area.AreaId).Select(a => (a.AreaName, a.DeliveryFee)).Single());
                // A new order dialog does not list the inactive area, so Index returns -1.
                Assert.Equal(-1, Index(Ui.Get<ComboBox>(Ui.Show(new DeliveryOrderDialog()), "_cmbArea"), name));

                SelectRow(form, "_dgvAreas", area.AreaId);
                Ui.Click(Ui.Find<Button>(form, "حذف المنطقة"));
                // Unlike a driver, a deleted area is gone from GetAllAreas as well.
                Assert.DoesNotContain(Repo.GetAllAreas(), a => a.AreaId == area.AreaId);
                // The order keeps the area's name as text after the area itself is deleted.
                Assert.Equal(name, Order(order.DeliveryOrderId).Area);
            }
        }

        [Fact]
        public void DriverSelectionFromPosAndTableReservationAddUnknownCustomers()
        {
            Ui.Login();
            NewDriver(Uniq("سائق "));
            string posPhone = Uniq("06"), resPhone = Uniq("06"), table = Uniq("T");
            // A table with a run-unique number, so the reservation dialog can select it by number.
            new TableRepository().AddTable(new RestaurantTable { TableNumber = table, Name = "", Capacity = 4, Status = TableStatus.Available, Location = "", Notes = "" });
            using (var ui = new Ui())
            {
                ui.OnDialog = f =>
                {
                    // Driver selection comes from the POS; any other dialog is taken to be the
                    // reservation dialog.
                    if (f is DriverSelectionForm)
                    {
                        Type(f, "_txtCustomerName", "زبون توصيل", "_txtCustomerPhone", posPhone, "_txtDeliveryAddress", "حي الأمل");
                        return Press(f, "تأكيد الطلب");
                    }
                    else
                    {
                        var tables = Ui.Get<ComboBox>(f, "_cmbTables");
                        tables.SelectedItem = tables.Items.Cast<RestaurantTable>().Single(t => t.TableNumber == table);
                        Type(f, "_txtCustomerName", "زبون حجز", "_txtCustomerPhone", resPhone);
                        return Press(f, "تأكيد الحجز");
                    }
                };
                var pos = Pos();
                Ui.Click(Ui.Get<Button>(pos, "_btnDeliveryMode"));
                Ui.Click(Ui.Get<Button>(pos, "_btnSelectDriver"));
                // Confirming with a phone not on file added the customer with the typed name and
                // address.
                var c = CustomerByPhone(posPhone);
                Assert.Equal(("زبون توصيل", "حي الأمل"), (c.Name, c.Address));
                // The confirmation message carries the delivery address that was typed.
                Assert.Contains(ui.Messages, m => m.StartsWith("تم اختيار السائق") && m.Contains("حي الأمل"));

                Ui.Click(Ui.Find<Button>(Ui.Show(new ReservationManagementForm()), "+ تسجيل حجز جديد"));
                Assert.Equal("زبون حجز", CustomerByPhone(resPhone).Name);
            }
        }

        // ---- Rules the jobs rest on ----

        [Fact]
        public void StatusChangesStampDeliveryTimeAndShowAtTheirIndexInTheStatusLists()
        {
            Ui.Login();
            int id = NewOrder(DeliveryStatus.Pending);
            var shown = new List<int>();
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                int next = 0;
                ui.OnDialog = f =>
                {
                    // The status dialog has one combo. The edit dialog is asked for _cmbStatus by
                    // name.
                    var c = f is DeliveryOrderDialog ? Ui.Get<ComboBox>(f, "_cmbStatus") : Ui.Find<ComboBox>(f);
                    // Records the status index each dialog shows on opening, which reflects the
                    // order's stored status.
                    shown.Add(c.SelectedIndex);
                    if (f is DeliveryOrderDialog) return false;
                    // Steps are cast to int and used as the list index, so the status list order
                    // must follow the enum values.
                    c.SelectedIndex = next;
                    return Press(f, "تحديث الحالة");
                };
                var stamp = DateTime.Today.AddSeconds(1);
                var steps = new[] { DeliveryStatus.Ready, DeliveryStatus.Delivered, DeliveryStatus.Delivered, DeliveryStatus.Preparing };
                for (int i = 0; i < steps.Length; i++)
                {
                    // Steps run Pending to Ready, Ready to Delivered, Delivered to Delivered
                    // again, and Delivered to Preparing.
                    next = (int)steps[i];
                    Act(board, id, "btnUpdateStatus");
                    var o = Order(id);
                    Assert.Equal(steps[i], o.Status);
                    // Only Delivered carries a delivery time, so leaving Delivered for Preparing
                    // clears it.
                    Assert.Equal(steps[i] == DeliveryStatus.Delivered, o.DeliveryTime.HasValue);
                    Assert.Contains(Card(board, id).Controls.OfType<Label>(), l => l.Text == o.StatusText);
                    if (i == 1)
                    {
                        Assert.True((DateTime.Now - o.DeliveryTime.Value).TotalMinutes < 2);
                        // Replaces the fresh stamp with a fixed one, so the next save can show
                        // whether it overwrites the stamp.
                        SetStamp(id, stamp);
                    }
                    if (i == 2) Assert.Equal(stamp, o.DeliveryTime); // saving Delivered again keeps the first stamp
                }
                Act(board, id, "btnEditOrder");
                // Status dialogs opened at Pending 0, Ready 2, Delivered 4 and Delivered 4. The
                // closing edit dialog shows Preparing 1.
                Assert.Equal(new[] { 0, 2, 4, 4, 1 }, shown);
            }
        }

        [Fact]
        public void EditingAnOrderKeepsItsDateFeeAndDeliveryStampUntilTheStatusLeavesDelivered()
        {
            Ui.Login();
            var yesterday = DateTime.Today.AddDays(-1).AddHours(12);
            int id = NewOrder(DeliveryStatus.Delivered, null, yesterday);
            // The order went to its area at a fee of 5, which the area has since raised to 175.
            string area = Uniq("منطقة ");
            Repo.AddArea(new DeliveryArea { AreaName = area, DeliveryFee = 175, EstimatedMinutes = 30, IsActive = true });
            // Sets the stored fee to 5 and the total to 15, while the area's own fee is 175. An
            // edit that refilled the fee from the area would show here.
            Scalar("UPDATE delivery_orders SET area = @p, delivery_fee = 5, total_amount = 15 WHERE delivery_order_id = " + id, area);
            Assert.NotNull(Order(id).DeliveryTime); // an order added as Delivered is stamped
            // Stamped at 13:00 yesterday, so the delivered-today count must not include this
            // order.
            SetStamp(id, yesterday.AddHours(1));
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                int today = Stats(board)[3];
                bool toReady = false;
                ui.OnDialog = f =>
                {
                    Ui.Get<TextBox>(f, "_txtNotes").Text = "ملاحظة";
                    // Index 2 is Ready, which takes the order out of Delivered.
                    if (toReady) Ui.Get<ComboBox>(f, "_cmbStatus").SelectedIndex = 2;
                    return Press(f, "حفظ التعديلات");
                };
                Act(board, id, "btnEditOrder");
                var o = Order(id);
                Assert.Equal(("ملاحظة", yesterday, (DateTime?)yesterday.AddHours(1)), (o.Notes, o.OrderDate, o.DeliveryTime));
                // The edit kept the stored fee of 5 and total of 15 and did not reload the area's
                // 175.
                Assert.Equal((area, 5m, 15m), (o.Area, o.DeliveryFee, o.TotalAmount));
                Assert.Equal(today, Stats(board)[3]); // stamped yesterday, not counted today

                toReady = true;
                Act(board, id, "btnEditOrder");
                // Leaving Delivered clears the delivery time, while the order date stays
                // yesterday.
                Assert.Equal((DeliveryStatus.Ready, (DateTime?)null, yesterday), (Order(id).Status, Order(id).DeliveryTime, Order(id).OrderDate));
            }
        }

        [Fact]
        public void DeletedDriverStaysNamedOnItsOrdersAndBusyOrDeletedDriversAreNotOffered()
        {
            Ui.Login();
            string goneName = Uniq("سائق محذوف "), busyName = Uniq("سائق مشغول ");
            int gone = NewDriver(goneName);
            NewDriver(busyName, available: false);
            int id = NewOrder(DeliveryStatus.OutForDelivery, gone);
            // The driver is deleted after being assigned, so the order still refers to a driver
            // who is no longer active.
            Repo.DeleteDriver(gone);
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                // The card still shows the deleted driver's name after the bicycle prefix.
                Assert.Contains(Card(board, id).Controls.OfType<Label>(), l => l.Text == "🚴 " + goneName);
                List<string> offered = null;
                ui.OnDialog = f => { var c = Ui.Find<ComboBox>(f); offered = c.Items.Cast<object>().Select(c.GetItemText).ToList(); return false; };
                Act(board, id, "btnAssignDriver");
                // The assign dialog still offers an unavailable driver, tagged with a suffix, but
                // not a deleted one.
                Assert.Contains(offered, i => i.StartsWith(busyName) && i.EndsWith("[مشغول]"));
                Assert.DoesNotContain(offered, i => i.StartsWith(goneName));

                var chooser = Ui.Show(new DriverSelectionForm());
                // Reads the combo's bound list directly, not the displayed text, and it must be a
                // List<DeliveryDriver>.
                var names = ((List<DeliveryDriver>)Ui.Get<ComboBox>(chooser, "_cmbDrivers").DataSource).Select(d => d.DriverName);
                // Driver selection offers neither the busy driver nor the deleted one.
                Assert.Empty(names.Intersect(new[] { busyName, goneName }));
            }
        }
    }
}
