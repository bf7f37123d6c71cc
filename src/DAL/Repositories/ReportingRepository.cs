/*
 * Builds read-only reports over sales, sale_items, products, categories, expenses and purchases.
 * Results come back as a ProfitLossReport, as statement item lists, or as the small summary
 * classes declared here. Every report widens its range the same way: the start becomes midnight of
 * fromDate and the end becomes the last tick of toDate's day, so BETWEEN covers both days in full.
 * Aggregation happens in SQL, and the loops only convert column types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    /// <summary>
    /// One entry per calendar day that has sales. TotalSales sums final amounts and TotalDiscount
    /// sums the discount column.
    /// </summary>
    public class DailySalesSummary
    {
        public DateTime Date { get; set; }
        public int InvoiceCount { get; set; }
        public decimal TotalSales { get; set; }
        public decimal TotalDiscount { get; set; }
    }

    /// <summary>
    /// Revenue per category from line prices. CategoryName holds a fixed fallback label when a
    /// product has no matching category.
    /// </summary>
    public class CategorySalesSummary
    {
        public string CategoryName { get; set; }
        public decimal TotalSales { get; set; }
        public int TotalQuantity { get; set; }
    }

    /// <summary>
    /// Hour runs from 0 to 23 and is summed across every day in the range.
    /// </summary>
    public class HourlySalesSummary
    {
        public int Hour { get; set; }
        public int InvoiceCount { get; set; }
        public decimal TotalSales { get; set; }
    }

    /// <summary>
    /// Percentage is a fraction of the range's line-item total, not multiplied by 100: 0.25 means a
    /// quarter.
    /// </summary>
    public class TopProductSummary
    {
        public int Rank { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal TotalSales { get; set; }
        public decimal Percentage { get; set; }
    }

    public class ReportingRepository
    {
        public ProfitLossReport GetProfitLoss(DateTime fromDate, DateTime toDate)
        {
            ProfitLossReport report = new ProfitLossReport();
            DateTime from = fromDate.Date;
            // For fromDate and toDate on the same day at any times, the range is 00:00:00 to
            // 23:59:59.9999999 of that day.
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);
    
            // 1. إجمالي المبيعات (الإيرادات) خلال الفترة
            string salesSql = "SELECT IFNULL(SUM(final_amount), 0) FROM sales WHERE sale_date BETWEEN @from AND @to";
            // The same dictionary feeds all three queries. IFNULL turns an empty period into 0, so
            // Convert.ToDecimal never receives DBNull.
            var parameters = new Dictionary<string, object> { { "@from", from }, { "@to", to } };
            object salesResult = DatabaseHelper.ExecuteScalar(salesSql, parameters);
            report.TotalSales = Convert.ToDecimal(salesResult);

            // 2. إجمالي المصروفات خلال الفترة
            string expensesSql = "SELECT IFNULL(SUM(amount), 0) FROM expenses WHERE expense_date BETWEEN @from AND @to";
            object expResult = DatabaseHelper.ExecuteScalar(expensesSql, parameters);
            report.TotalExpenses = Convert.ToDecimal(expResult);

            // 3. تكلفة الأصناف المباعة (COGS)
            string costSql = @"
                SELECT IFNULL(SUM(si.quantity * p.cost), 0)
                FROM sale_items si
                JOIN sales s ON si.sale_id = s.sale_id
                JOIN products p ON si.product_id = p.product_id
                WHERE s.sale_date BETWEEN @from AND @to";
            // Multiplies quantity sold by the product's current cost, not the cost at the time of
            // sale. A later purchase that rewrites products.cost therefore changes this figure for
            // past periods. Revenue above uses final_amount, which is after invoice discounts.
            object costResult = DatabaseHelper.ExecuteScalar(costSql, parameters);
            report.TotalCostOfGoods = Convert.ToDecimal(costResult);

            return report;
        }

        public List<SupplierStatementItem> GetSupplierStatement(int supplierId, DateTime fromDate, DateTime toDate)
        {
            List<SupplierStatementItem> statement = new List<SupplierStatementItem>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object> 
            { 
                { "@sid", supplierId }, 
                { "@from", from }, 
                { "@to", to } 
            };

            // 1. Get Purchases (Credits to Supplier)
            string purchasesSql = @"
                SELECT purchase_date, invoice_number, total_amount, notes 
                FROM purchases 
                WHERE supplier_id = @sid AND purchase_date BETWEEN @from AND @to
                ORDER BY purchase_date";
            
            DataTable purchasesDt = DatabaseHelper.ExecuteQuery(purchasesSql, parameters);
            // Only purchases inside the range are listed, Debit is always 0 and the balance starts
            // at 0, so nothing from before fromDate is carried in. Purchases of 100 and then 40
            // give balances of 100 and 140.
            decimal runningBalance = 0;

            foreach (DataRow row in purchasesDt.Rows)
            {
                decimal amount = Convert.ToDecimal(row["total_amount"]);
                runningBalance += amount;
                
                // A NULL invoice_number or notes becomes an empty string through
                // DBNull.ToString().
                statement.Add(new SupplierStatementItem
                {
                    Date = Convert.ToDateTime(row["purchase_date"]),
                    Type = "فاتورة شراء",
                    Reference = row["invoice_number"].ToString() ?? string.Empty,
                    Debit = 0,
                    Credit = amount,
                    Balance = runningBalance,
                    Notes = row["notes"]?.ToString() ?? string.Empty
                });
            }

            return statement;
        }

        public List<CustomerStatementItem> GetCustomerStatement(int customerId, DateTime fromDate, DateTime toDate)
        {
            List<CustomerStatementItem> statement = new List<CustomerStatementItem>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object>
            {
                { "@cid", customerId },
                { "@from", from },
                { "@to", to }
            };

            // 1. Get Sales (Debits to Customer)
            string salesSql = @"
                SELECT sale_id, sale_date, final_amount, notes
                FROM sales
                WHERE customer_id = @cid AND sale_date BETWEEN @from AND @to
                ORDER BY sale_date";

            DataTable salesDt = DatabaseHelper.ExecuteQuery(salesSql, parameters);
            // Mirrors the supplier statement with the sides swapped: each sale is a Debit, Credit
            // is 0, and the balance accumulates from 0 within the range. Sales of 30 and then 12.5
            // give balances of 30 and 42.5.
            decimal runningBalance = 0;

            foreach (DataRow row in salesDt.Rows)
            {
                decimal amount = Convert.ToDecimal(row["final_amount"]);
                runningBalance += amount;

                // The sale id serves as the reference.
                statement.Add(new CustomerStatementItem
                {
                    Date = Convert.ToDateTime(row["sale_date"]),
                    Type = "فاتورة بيع",
                    Reference = row["sale_id"].ToString() ?? string.Empty,
                    Debit = amount,
                    Credit = 0,
                    Balance = runningBalance,
                    Notes = row["notes"]?.ToString() ?? string.Empty
                });
            }

            return statement;
        }

        public List<DailySalesSummary> GetDailySalesSummary(DateTime fromDate, DateTime toDate)
        {
            List<DailySalesSummary> list = new List<DailySalesSummary>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object> { { "@from", from }, { "@to", to } };

            // Grouping by DATE(sale_date) yields one row per day with at least one sale. Days
            // without sales are absent, not returned as zero rows.
            string sql = @"
                SELECT DATE(sale_date) as sale_day, 
                       COUNT(*) as invoice_count,
                       SUM(final_amount) as total_sales,
                       SUM(discount) as total_discount
                FROM sales 
                WHERE sale_date BETWEEN @from AND @to
                GROUP BY DATE(sale_date)
                ORDER BY sale_day";

            DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);

            foreach (DataRow row in dt.Rows)
            {
                list.Add(new DailySalesSummary
                {
                    Date = Convert.ToDateTime(row["sale_day"]),
                    InvoiceCount = Convert.ToInt32(row["invoice_count"]),
                    TotalSales = Convert.ToDecimal(row["total_sales"]),
                    TotalDiscount = Convert.ToDecimal(row["total_discount"])
                });
            }

            return list;
        }

        public List<CategorySalesSummary> GetCategorySalesSummary(DateTime fromDate, DateTime toDate)
        {
            List<CategorySalesSummary> list = new List<CategorySalesSummary>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object> { { "@from", from }, { "@to", to } };

            // Revenue here is quantity times unit_price per line, before any invoice-level
            // discount, so it can exceed the final_amount totals of the other reports. The LEFT
            // JOIN keeps products whose category is NULL or missing, and they all fall into one
            // group with a NULL name.
            string sql = @"
                SELECT c.name_ar as category_name,
                       SUM(si.quantity * si.unit_price) as total_sales,
                       SUM(si.quantity) as total_quantity
                FROM sale_items si
                JOIN sales s ON si.sale_id = s.sale_id
                JOIN products p ON si.product_id = p.product_id
                LEFT JOIN categories c ON p.category_id = c.category_id
                WHERE s.sale_date BETWEEN @from AND @to
                GROUP BY c.category_id, c.name_ar
                ORDER BY total_sales DESC";

            DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);

            foreach (DataRow row in dt.Rows)
            {
                // The NULL group produced by the LEFT JOIN gets a fixed fallback label instead of
                // an empty name.
                list.Add(new CategorySalesSummary
                {
                    CategoryName = row["category_name"] != DBNull.Value ? row["category_name"].ToString()! : "بدون فئة",
                    TotalSales = Convert.ToDecimal(row["total_sales"]),
                    TotalQuantity = Convert.ToInt32(row["total_quantity"])
                });
            }

            return list;
        }

        public List<HourlySalesSummary> GetHourlySalesSummary(DateTime fromDate, DateTime toDate)
        {
            List<HourlySalesSummary> list = new List<HourlySalesSummary>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object> { { "@from", from }, { "@to", to } };

            // HOUR() folds all days together: sales at 13:05 on different days land in the same
            // hour-13 row. Hours with no sales are omitted.
            string sql = @"
                SELECT HOUR(sale_date) as sale_hour,
                       COUNT(*) as invoice_count,
                       SUM(final_amount) as total_sales
                FROM sales 
                WHERE sale_date BETWEEN @from AND @to
                GROUP BY HOUR(sale_date)
                ORDER BY sale_hour";

            DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);

            foreach (DataRow row in dt.Rows)
            {
                list.Add(new HourlySalesSummary
                {
                    Hour = Convert.ToInt32(row["sale_hour"]),
                    InvoiceCount = Convert.ToInt32(row["invoice_count"]),
                    TotalSales = Convert.ToDecimal(row["total_sales"])
                });
            }

            return list;
        }

        public List<TopProductSummary> GetTopSellingProducts(DateTime fromDate, DateTime toDate, int limit = 10)
        {
            List<TopProductSummary> list = new List<TopProductSummary>();
            DateTime from = fromDate.Date;
            DateTime to = toDate.Date.AddDays(1).AddTicks(-1);

            var parameters = new Dictionary<string, object> { { "@from", from }, { "@to", to }, { "@limit", limit } };

            // Products are ranked by quantity sold, not by revenue, and @limit caps the number of
            // rows. Ties keep whatever order MySQL returns, and each row still gets its own rank.
            string sql = @"
                SELECT p.name_ar as product_name,
                       SUM(si.quantity) as total_quantity,
                       SUM(si.quantity * si.unit_price) as total_sales
                FROM sale_items si
                JOIN sales s ON si.sale_id = s.sale_id
                JOIN products p ON si.product_id = p.product_id
                WHERE s.sale_date BETWEEN @from AND @to
                GROUP BY p.product_id, p.name_ar
                ORDER BY total_quantity DESC
                LIMIT @limit";

            DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);
            
            int rank = 1;
            decimal grandTotal = 0;
            
            // Get grand total for percentage calc
            string totalSalesSql = @"
                SELECT SUM(si.quantity * si.unit_price) as grand_total
                FROM sale_items si
                JOIN sales s ON si.sale_id = s.sale_id
                WHERE s.sale_date BETWEEN @from AND @to";
            // The denominator covers every sale line in the range, not just the listed rows, so
            // the listed percentages sum to at most 1. SUM over no rows returns NULL here, which
            // is why DBNull is checked.
            object totalResult = DatabaseHelper.ExecuteScalar(totalSalesSql, parameters);
            grandTotal = totalResult == DBNull.Value ? 0 : Convert.ToDecimal(totalResult);

            foreach (DataRow row in dt.Rows)
            {
                // A product with 250 in line sales out of a grand total of 1000 gets 0.25. A zero
                // grand total gives 0 instead of dividing.
                decimal itemSales = Convert.ToDecimal(row["total_sales"]);
                list.Add(new TopProductSummary
                {
                    Rank = rank++,
                    ProductName = row["product_name"].ToString() ?? string.Empty,
                    Quantity = Convert.ToInt32(row["total_quantity"]),
                    TotalSales = itemSales,
                    Percentage = grandTotal > 0 ? itemSales / grandTotal : 0
                });
            }

            return list;
        }
    }
}
