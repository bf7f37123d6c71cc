/*
 * Exercises repositories, services and managers directly against the shared database, without
 * forms. It covers password and barcode login, sales with loyalty points, products, stock
 * adjustments and purchases, suppliers, expenses, profit and statements, tables, loyalty,
 * settings, role permissions and the first-run trial. NewProduct and NewCustomer create the rows
 * that tests here and in the UI test classes start from. Rows persist between tests, so totals and
 * counts are read before an action and checked as deltas. Two cases check that a sale or a
 * purchase with an item that cannot be stored leaves nothing behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FastFoodSystem.BLL;
using FastFoodSystem.BLL.Managers;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using Xunit;

namespace FastFoodSystem.Tests
{
    [Collection("db")]
    public class DataLayerTests
    {
        /// <summary>
        /// Adds a product with Cost 4 and the given barcode, stock and price, then reads it back by
        /// barcode so the returned object carries the ProductId the database assigned. The barcode
        /// must be new for that lookup to find this row.
        /// </summary>
        internal static Product NewProduct(string barcode, int stock = 10, decimal price = 12.5m)
        {
            var repo = new ProductRepository();
            repo.AddProduct(new Product { NameAr = "صنف " + barcode, NameEn = barcode, Price = price, Cost = 4m, StockQuantity = stock, Barcode = barcode, ImagePath = "" });
            return repo.GetProductByBarcode(barcode);
        }

        internal static int NewCustomer(string name, string phone)
        {
            // Inserts only name and phone, leaving every other column to its table default, and
            // returns MySQL's LAST_INSERT_ID from the same command. The points check in
            // SaleKeepsItemsAndGivesLoyaltyPoints needs that default to be 0.
            return Convert.ToInt32(DatabaseHelper.ExecuteScalar("INSERT INTO customers (name, phone) VALUES (@n, @p); SELECT LAST_INSERT_ID();",
                new Dictionary<string, object> { { "@n", name }, { "@p", phone } }));
        }

        [Fact]
        public void LoginWithPasswordAndBarcode()
        {
            var auth = new AuthenticationService();
            // A wrong password returns null. The right one returns the user and sets the static
            // AuthenticationService.CurrentUser.
            Assert.Null(auth.Login("admin", "wrong"));
            Assert.Equal("Admin", auth.Login("admin", "admin123").Role);
            Assert.Equal("admin", AuthenticationService.CurrentUser.Username);

            var users = new UserRepository();
            users.AddUser(new User { Username = "cashier1", PasswordHash = auth.HashPassword("pw1"), FullName = "كاشير", Role = "Cashier", IsActive = true, Barcode = "U-1001" });
            var byBarcode = users.LoginByBarcode("U-1001");
            Assert.Equal("cashier1", byBarcode.Username);
            Assert.NotNull(auth.Login("cashier1", "pw1"));

            // After DeleteUser, neither the password nor the barcode logs the user in.
            users.DeleteUser(byBarcode.UserId);
            Assert.Null(auth.Login("cashier1", "pw1"));
            Assert.Null(users.LoginByBarcode("U-1001"));
        }

        [Fact]
        public void SaleKeepsItemsAndGivesLoyaltyPoints()
        {
            var settings = new SettingsRepository();
            // Loyalty is switched on with rate 10. These settings stay in the database after the
            // test, as does LoyaltyEnabled 0 set below.
            settings.SaveSetting("LoyaltyEnabled", "1");
            settings.SaveSetting("LoyaltyRate", "10");
            var product = NewProduct("S-1");
            int customerId = NewCustomer("زبون المبيعات", "0511111111");
            var sales = new SaleRepository();
            decimal dayTotal = sales.GetTotalSales(DateTime.Now);
            int dayCount = sales.GetOrderCount(DateTime.Now);

            // Two lines for the same product must be kept as two separate sale_items rows. A
            // discount of 2.2 off 60 gives a FinalAmount of 57.8.
            int saleId = sales.CreateSale(
                new Sale { UserId = 1, CustomerId = customerId, TotalAmount = 60m, Discount = 2.2m, FinalAmount = 57.8m, PaymentMethod = "Cash", Notes = "" },
                new List<SaleItem>
                {
                    new SaleItem { ProductId = product.ProductId, Quantity = 4, UnitPrice = 12.5m, Subtotal = 50m },
                    new SaleItem { ProductId = product.ProductId, Quantity = 1, UnitPrice = 10m, Subtotal = 10m }
                });

            Assert.True(saleId > 0);
            var lines = DatabaseHelper.ExecuteQuery("SELECT * FROM sale_items WHERE sale_id = @id", new Dictionary<string, object> { { "@id", saleId } });
            Assert.Equal(2, lines.Rows.Count);
            // 5 points is 57.8 / 10 = 5.78 with the fraction dropped; 60 / 10 would have given 6,
            // so points follow the final amount. The day total likewise grows by 57.8, not 60.
            Assert.Equal(5, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT points FROM customers WHERE customer_id = " + customerId)));
            Assert.Equal(dayTotal + 57.8m, sales.GetTotalSales(DateTime.Now));
            Assert.Equal(dayCount + 1, sales.GetOrderCount(DateTime.Now));
            // GetSalesByDate with today as both ends must find the sale along with its customer
            // id.
            Assert.Contains(sales.GetSalesByDate(DateTime.Today, DateTime.Today), s => s.SaleId == saleId && s.CustomerId == customerId);

            settings.SaveSetting("LoyaltyEnabled", "0");
            // With LoyaltyEnabled 0, a 100 sale is stored but adds no points, so the customer
            // stays at 5.
            sales.CreateSale(new Sale { UserId = 1, CustomerId = customerId, TotalAmount = 100m, FinalAmount = 100m, PaymentMethod = "Cash" }, new List<SaleItem>());
            Assert.Equal(5, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT points FROM customers WHERE customer_id = " + customerId)));

            // A line that cannot be stored (no such product) stores neither the sale nor its other lines.
            Assert.ThrowsAny<Exception>(() => sales.CreateSale(new Sale { UserId = 1, TotalAmount = 19m, FinalAmount = 19m, PaymentMethod = "Cash" },
                new List<SaleItem> { new SaleItem { ProductId = product.ProductId, Quantity = 1, UnitPrice = 12.5m, Subtotal = 12.5m }, new SaleItem { ProductId = -1, Quantity = 1, UnitPrice = 6.5m, Subtotal = 6.5m } }));
            // The starting count plus the two stored sales; the sale that threw added no order
            // row.
            Assert.Equal(dayCount + 2, sales.GetOrderCount(DateTime.Now));
        }

        [Fact]
        public void ProductsAddedUpdatedDeletedAndFoundByBarcode()
        {
            var repo = new ProductRepository();
            var product = NewProduct("P-1");
            Assert.Equal("P-1", product.NameEn);
            Assert.Contains(repo.GetAllProducts(), p => p.ProductId == product.ProductId);

            product.Price = 20m;
            product.NameAr = "برجر";
            repo.UpdateProduct(product);
            var updated = repo.GetAllProducts().Single(p => p.ProductId == product.ProductId);
            Assert.Equal(20m, updated.Price);
            Assert.Equal("برجر", updated.NameAr);

            // NewProduct's 10 minus 7 leaves 3, and GetLowStockProducts(3) must include a product
            // whose stock equals the limit.
            repo.UpdateStock(product.ProductId, -7);
            Assert.Equal(3, repo.GetAllProducts().Single(p => p.ProductId == product.ProductId).StockQuantity);
            Assert.Contains(repo.GetLowStockProducts(3), p => p.ProductId == product.ProductId);

            repo.DeleteProduct(product.ProductId);
            // After DeleteProduct, the barcode lookup returns null and GetAllProducts no longer
            // lists the product.
            Assert.Null(repo.GetProductByBarcode("P-1"));
            Assert.DoesNotContain(repo.GetAllProducts(), p => p.ProductId == product.ProductId);
        }

        [Fact]
        public void StockAdjustmentAndPurchaseRaiseStock()
        {
            var products = new ProductRepository();
            var product = NewProduct("ST-1", stock: 20);
            products.GetAllProducts(); // fills the cache that the screens read

            // Stock 20 plus 5 gives 25. It is read through GetAllProducts after the call above, so
            // the adjustment must reach what that call returns.
            new StockAdjustmentRepository().AdjustStock(new StockAdjustment { ProductId = product.ProductId, Quantity = 5, Reason = "جرد", AdjustmentDate = DateTime.Now, Notes = null });
            Assert.Equal(25, products.GetAllProducts().Single(p => p.ProductId == product.ProductId).StockQuantity);
            // The listed adjustment carries the product's NameAr as its ProductName.
            Assert.Contains(new StockAdjustmentRepository().GetAdjustmentsByDate(DateTime.Today, DateTime.Today),
                a => a.ProductId == product.ProductId && a.Quantity == 5 && a.ProductName == product.NameAr);

            var suppliers = new SupplierRepository();
            suppliers.AddSupplier(new Supplier { Name = "مورد المخزون", Phone = "0522", CompanyName = "شركة", Balance = 0 });
            int supplierId = suppliers.GetAllSuppliers().Single(s => s.Name == "مورد المخزون").SupplierId;
            new PurchaseRepository().CreatePurchase(
                new Purchase { SupplierId = supplierId, UserId = 1, TotalAmount = 75m, InvoiceNumber = "INV-1", Notes = "" },
                new List<PurchaseItem> { new PurchaseItem { ProductId = product.ProductId, Quantity = 30, UnitCost = 2.5m, Subtotal = 75m } });

            var after = products.GetAllProducts().Single(p => p.ProductId == product.ProductId);
            // 25 plus the 30 purchased gives 55, and Cost changes from NewProduct's 4 to the
            // UnitCost of 2.5.
            Assert.Equal(55, after.StockQuantity);
            Assert.Equal(2.5m, after.Cost);

            // An item that cannot be stored (no such product) leaves no purchase and no stock change behind.
            int purchaseCount = Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM purchases"));
            Assert.ThrowsAny<Exception>(() => new PurchaseRepository().CreatePurchase(
                new Purchase { SupplierId = supplierId, UserId = 1, TotalAmount = 20m, InvoiceNumber = "INV-2", Notes = "" },
                new List<PurchaseItem> { new PurchaseItem { ProductId = product.ProductId, Quantity = 10, UnitCost = 2m, Subtotal = 20m }, new PurchaseItem { ProductId = -1, Quantity = 1, UnitCost = 1m, Subtotal = 1m } }));
            // Read straight from the table: still 55, not the 65 that the valid first item alone
            // would have given.
            Assert.Equal(55, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT stock_quantity FROM products WHERE product_id = " + product.ProductId)));
            Assert.Equal(purchaseCount, Convert.ToInt32(DatabaseHelper.ExecuteScalar("SELECT COUNT(*) FROM purchases")));
        }

        [Fact]
        public void SuppliersAndExpensesKept()
        {
            var suppliers = new SupplierRepository();
            suppliers.AddSupplier(new Supplier { Name = "مورد الخبز", Phone = "0533", CompanyName = "مخبز", Balance = 150m });
            var supplier = suppliers.GetAllSuppliers().Single(s => s.Name == "مورد الخبز");
            Assert.Equal(150m, supplier.Balance);
            supplier.Phone = "0544";
            supplier.Balance = 0m;
            suppliers.UpdateSupplier(supplier);
            supplier = suppliers.GetAllSuppliers().Single(s => s.SupplierId == supplier.SupplierId);
            Assert.Equal("0544", supplier.Phone);
            // Balance stays 150 although it was set to 0 before UpdateSupplier, while the phone
            // change is kept.
            Assert.Equal(150m, supplier.Balance);
            suppliers.DeleteSupplier(supplier.SupplierId);
            Assert.DoesNotContain(suppliers.GetAllSuppliers(), s => s.SupplierId == supplier.SupplierId);

            var expenses = new ExpenseRepository();
            var day = new DateTime(2020, 3, 15, 9, 0, 0);
            expenses.AddExpense(new Expense { Description = "كهرباء", Amount = 300m, ExpenseDate = day, Category = "فواتير" });
            // The expense is dated 09:00 and the range runs from that day to that day, so the
            // whole day is searched. Single needs this to be the only expense on that day.
            var expense = expenses.GetExpensesByDate(day.Date, day.Date).Single();
            Assert.Equal(300m, expense.Amount);
            expense.Amount = 320m;
            expenses.UpdateExpense(expense);
            Assert.Equal(320m, expenses.GetAllExpenses().Single(x => x.ExpenseId == expense.ExpenseId).Amount);
            expenses.DeleteExpense(expense.ExpenseId);
            // After DeleteExpense, that day's search returns nothing.
            Assert.Empty(expenses.GetExpensesByDate(day.Date, day.Date));
        }

        [Fact]
        public void ProfitLossAndStatements()
        {
            var reports = new ReportingRepository();
            var before = reports.GetProfitLoss(DateTime.Today, DateTime.Today);
            var product = NewProduct("R-1");
            int customerId = NewCustomer("زبون الكشف", "0566");
            new SaleRepository().CreateSale(new Sale { UserId = 1, CustomerId = customerId, TotalAmount = 30m, FinalAmount = 30m, PaymentMethod = "Cash" },
                new List<SaleItem> { new SaleItem { ProductId = product.ProductId, Quantity = 2, UnitPrice = 15m, Subtotal = 30m } });
            new SaleRepository().CreateSale(new Sale { UserId = 1, CustomerId = customerId, TotalAmount = 12.5m, FinalAmount = 12.5m, PaymentMethod = "Cash" }, new List<SaleItem>());
            new ExpenseRepository().AddExpense(new Expense { Description = "غاز", Amount = 7m, ExpenseDate = DateTime.Now });

            var after = reports.GetProfitLoss(DateTime.Today, DateTime.Today);
            // Sales grow by 30 + 12.5 = 42.5 and expenses by 7. Cost of goods grows by 8, which is
            // two units at NewProduct's Cost of 4; the sale with no items adds nothing.
            Assert.Equal(before.TotalSales + 42.5m, after.TotalSales);
            Assert.Equal(before.TotalExpenses + 7m, after.TotalExpenses);
            Assert.Equal(before.TotalCostOfGoods + 8m, after.TotalCostOfGoods);
            Assert.Equal(after.TotalSales - after.TotalCostOfGoods - after.TotalExpenses, after.NetProfit);

            var customerStatement = reports.GetCustomerStatement(customerId, DateTime.Today, DateTime.Today);
            // The customer statement lists only this customer's two sales from today, each with a
            // running balance: 30, then 30 + 12.5.
            Assert.Equal(new[] { 30m, 42.5m }, customerStatement.Select(i => i.Balance));

            var suppliers = new SupplierRepository();
            suppliers.AddSupplier(new Supplier { Name = "مورد الكشف", Balance = 0 });
            int supplierId = suppliers.GetAllSuppliers().Single(s => s.Name == "مورد الكشف").SupplierId;
            var purchases = new PurchaseRepository();
            purchases.CreatePurchase(new Purchase { SupplierId = supplierId, UserId = 1, TotalAmount = 100m, InvoiceNumber = "A1" }, new List<PurchaseItem>());
            purchases.CreatePurchase(new Purchase { SupplierId = supplierId, UserId = 1, TotalAmount = 40m, InvoiceNumber = "A2" }, new List<PurchaseItem>());
            var supplierStatement = reports.GetSupplierStatement(supplierId, DateTime.Today, DateTime.Today);
            // Purchases of 100 and then 40 give running balances of 100 and 140, in order of
            // entry, with the invoice number as Reference.
            Assert.Equal(new[] { 100m, 140m }, supplierStatement.Select(i => i.Balance));
            Assert.Equal("A2", supplierStatement[1].Reference);
        }

        [Fact]
        public void TablesReservationsAndOrders()
        {
            var repo = new TableRepository();
            repo.AddTable(new RestaurantTable { TableNumber = "41", Name = "طاولة 41", Capacity = 4, Status = TableStatus.Available, Location = "الصالة" });
            var table = repo.GetAllTables().Single(t => t.TableNumber == "41");
            Assert.Equal(TableStatus.Available, table.Status);

            int orderId = repo.CreateTableOrder(new TableOrder { TableId = table.TableId, CustomerName = "ضيف", NumberOfGuests = 3 });
            // The order id returned by CreateTableOrder is set on the table along with the
            // Occupied status, and GetTablesByStatus must return the table carrying that id.
            repo.UpdateTableStatus(table.TableId, TableStatus.Occupied, orderId);
            Assert.Contains(repo.GetTablesByStatus(TableStatus.Occupied), t => t.TableId == table.TableId && t.CurrentOrderId == orderId);
            repo.AddItemToTableOrder(orderId, new TableOrderItem { ProductId = NewProduct("T-1").ProductId, ProductName = "صنف", Quantity = 2, UnitPrice = 5m, Subtotal = 10m });
            // GetActiveTableOrder returns the open order with its items loaded.
            var order = repo.GetActiveTableOrder(table.TableId);
            Assert.Equal(orderId, order.TableOrderId);
            Assert.Equal(10m, order.Items.Single().Subtotal);

            decimal todayBefore = repo.GetTodaySalesFromTables();
            int saleId = new SaleRepository().CreateSale(new Sale { UserId = 1, TotalAmount = 10m, FinalAmount = 10m, PaymentMethod = "Cash" }, new List<SaleItem>());
            // Closing the order with amount 10 and the sale id adds 10 to today's table sales.
            // Once the table is Available again, it has no active order.
            repo.CloseTableOrder(orderId, 10m, saleId);
            repo.UpdateTableStatus(table.TableId, TableStatus.Available);
            Assert.Null(repo.GetActiveTableOrder(table.TableId));
            Assert.Equal(todayBefore + 10m, repo.GetTodaySalesFromTables());

            repo.AddReservation(new TableReservation { TableId = table.TableId, CustomerName = "سارة", CustomerPhone = "0577", NumberOfGuests = 2, ReservationDate = DateTime.Today.AddDays(1), ReservationTime = new TimeSpan(19, 30, 0) });
            var reservation = repo.GetReservationsByTable(table.TableId).Single();
            // The 19:30 ReservationTime must come back unchanged, and confirming it must set
            // IsConfirmed.
            Assert.Equal(new TimeSpan(19, 30, 0), reservation.ReservationTime);
            repo.ConfirmReservation(reservation.ReservationId);
            Assert.True(repo.GetAllReservations().Single(r => r.ReservationId == reservation.ReservationId).IsConfirmed);
            repo.CancelReservation(reservation.ReservationId);
            // After CancelReservation, the table lists no reservations.
            Assert.Empty(repo.GetReservationsByTable(table.TableId));

            repo.DeleteTable(table.TableId);
            // GetTableById returns null once the table is deleted.
            Assert.Null(repo.GetTableById(table.TableId));
        }

        [Fact]
        public void LoyaltyMembersPointsAndRewards()
        {
            var repo = new LoyaltyRepository();
            int customerId = NewCustomer("عضو الولاء", "0588");
            int memberId = repo.AddLoyaltyCustomer(new LoyaltyCustomer { CustomerId = customerId, CustomerName = "عضو الولاء", CustomerPhone = "0588", JoinDate = DateTime.Now });
            repo.AddPoints(memberId, 120, "شراء", null);
            repo.RedeemPoints(memberId, 20, "خصم");

            var member = repo.GetLoyaltyCustomerByPhone("0588");
            Assert.Equal(memberId, member.LoyaltyCustomerId);
            // The member is found by the phone given at enrolment. 120 earned minus 20 redeemed
            // gives TotalPoints 120, UsedPoints 20 and AvailablePoints 100.
            Assert.Equal(120, member.TotalPoints);
            Assert.Equal(20, member.UsedPoints);
            Assert.Equal(100, member.AvailablePoints);
            // The types are sorted before comparing, so the check covers only which types exist,
            // Earned and Redeemed, not the order they were stored in.
            Assert.Equal(new[] { "Earned", "Redeemed" }, repo.GetCustomerTransactions(memberId).Select(t => t.TransactionType).OrderBy(t => t));

            int rewardId = repo.AddReward(new LoyaltyReward { RewardName = "مشروب مجاني", Description = "", PointsRequired = 50, DiscountAmount = 5m, IsActive = true });
            var reward = repo.GetRewardById(rewardId);
            reward.IsActive = false;
            repo.UpdateReward(reward);
            // The reward is still listed after being made inactive; DeleteReward removes it, and
            // GetRewardById then returns null.
            Assert.Contains(repo.GetAllRewards(), r => r.RewardId == rewardId && !r.IsActive);
            repo.DeleteReward(rewardId);
            Assert.Null(repo.GetRewardById(rewardId));
        }

        [Fact]
        public void SettingsKept()
        {
            var repo = new SettingsRepository();
            // The first read expects the value the database was seeded with for CompanyPhone.
            Assert.Equal("0500000000", repo.GetSetting("CompanyPhone"));
            repo.SaveSetting("CompanyPhone", "0123456789");
            repo.SaveSetting("ReceiptFooterNote", "شكراً لزيارتكم");
            var again = new SettingsRepository();
            // A second SettingsRepository must read back both saved values. An unknown key reads
            // as an empty string rather than null.
            Assert.Equal("0123456789", again.GetSetting("CompanyPhone"));
            Assert.Equal("شكراً لزيارتكم", again.GetSetting("ReceiptFooterNote"));
            Assert.Equal("", again.GetSetting("NoSuchKey"));
        }

        [Fact]
        public void RolePermissionsKept()
        {
            var repo = new PermissionRepository();
            // Admin must hold every permission that PermissionManager defines.
            foreach (var key in PermissionManager.GetAllDefinedPermissions())
                Assert.Contains(key, repo.GetPermissions("Admin"));

            repo.SavePermissions("Waiter", new List<string> { "ViewPOS", "ViewTables" });
            // The second save replaces the Waiter list instead of adding to it, so only ViewTables
            // remains.
            repo.SavePermissions("Waiter", new List<string> { "ViewTables" });
            Assert.Equal(new[] { "ViewTables" }, new PermissionRepository().GetPermissions("Waiter"));
            Assert.Contains("Waiter", repo.GetAllRoles());
            // LoadPermissions runs after the saves and before UserHasPermission is checked for a
            // user with the Waiter role.
            PermissionManager.LoadPermissions();
            Assert.True(PermissionManager.UserHasPermission(new User { Role = "Waiter" }, "ViewTables"));
            Assert.False(PermissionManager.UserHasPermission(new User { Role = "Waiter" }, "ViewPOS"));
            // DeleteRole removes Waiter from GetAllRoles.
            repo.DeleteRole("Waiter");
            Assert.DoesNotContain("Waiter", repo.GetAllRoles());
        }

        [Fact]
        public void FirstRunStartsTheTrial()
        {
            string old = Directory.GetCurrentDirectory();
            // The working directory becomes a fresh folder named with a dashless Guid, so each run
            // starts in a directory no earlier run has used. The finally block restores the old
            // directory even if an assert fails.
            string dir = Path.Combine(Path.GetTempPath(), "ffs-licence-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Directory.SetCurrentDirectory(dir);
                Assert.Equal(LicenseManager.LicenseStatus.TrialActive, LicenseManager.CheckLicense());
                // A second CheckLicense in the same directory must still report the trial as
                // active, with 5 days left.
                Assert.Equal(LicenseManager.LicenseStatus.TrialActive, LicenseManager.CheckLicense());
                Assert.Equal(5, LicenseManager.GetTrialDaysLeft());
                // The hardware id must start with two groups of five uppercase hex digits, each
                // followed by a hyphen.
                Assert.Matches("^[0-9A-F]{5}-[0-9A-F]{5}-", LicenseManager.GetHardwareId());
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }
        }
    }
}
