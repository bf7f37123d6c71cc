/*
 * Records stock corrections and applies them to product quantities. Each construction creates the
 * stock_adjustments table if needed, which needs the products table to exist first because of the
 * foreign key. AdjustStock writes a log row and then adds the signed quantity to the product's
 * stock. GetAdjustmentsByDate reads the log back with product names, newest first.
 */
using System;
using System.Data;
using System.Collections.Generic;
using FastFoodSystem.Models;
using FastFoodSystem.DAL;

namespace FastFoodSystem.DAL.Repositories
{
    public class StockAdjustmentRepository
    {
        public StockAdjustmentRepository()
        {
            EnsureTableExists();
        }

        private void EnsureTableExists()
        {
            string query = @"
                CREATE TABLE IF NOT EXISTS stock_adjustments (
                    adjustment_id INT AUTO_INCREMENT PRIMARY KEY,
                    product_id INT NOT NULL,
                    quantity INT NOT NULL,
                    reason VARCHAR(100),
                    adjustment_date DATETIME NOT NULL,
                    notes TEXT,
                    FOREIGN KEY (product_id) REFERENCES products(product_id)
                ) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;";
            
            DatabaseHelper.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Quantity is signed, so a product with stock 10 ends at 7 after an adjustment of -3 and
        /// at 15 after +5. The log insert runs before the stock update. A product id missing from
        /// products makes that insert fail on the foreign key before any stock is touched.
        /// </summary>
        public void AdjustStock(StockAdjustment adjustment)
        {
            // 1. Log adjustment
            string logQuery = @"INSERT INTO stock_adjustments (product_id, quantity, reason, adjustment_date, notes) 
                                   VALUES (@pid, @qty, @reason, @date, @note)";
            
            var logParams = new Dictionary<string, object>
            {
                { "@pid", adjustment.ProductId },
                { "@qty", adjustment.Quantity },
                { "@reason", adjustment.Reason },
                { "@date", adjustment.AdjustmentDate },
                { "@note", adjustment.Notes ?? (object)DBNull.Value }
            };
            DatabaseHelper.ExecuteNonQuery(logQuery, logParams);

            // 2. Update product stock
            string updateQuery = "UPDATE products SET stock_quantity = stock_quantity + @qty WHERE product_id = @pid";
            var updateParams = new Dictionary<string, object>
            {
                { "@qty", adjustment.Quantity },
                { "@pid", adjustment.ProductId }
            };
            DatabaseHelper.ExecuteNonQuery(updateQuery, updateParams);
            FastFoodSystem.BLL.Managers.CacheManager.InvalidateProducts();
        }

        public List<StockAdjustment> GetAdjustmentsByDate(DateTime from, DateTime to)
        {
            // The end bound is moved to the last tick of its day so adjustments made at any time
            // on the final day fall inside BETWEEN; a `to` of day D at 09:00 becomes D
            // 23:59:59.9999999. The `from` bound is used exactly as passed.
            to = to.Date.AddDays(1).AddTicks(-1);
            string query = @"SELECT sa.*, p.name_ar as product_name 
                             FROM stock_adjustments sa 
                             JOIN products p ON sa.product_id = p.product_id 
                             WHERE sa.adjustment_date BETWEEN @from AND @to 
                             ORDER BY sa.adjustment_date DESC";
            
            var param = new Dictionary<string, object> { { "@from", from }, { "@to", to } };
            return MapTableToList(DatabaseHelper.ExecuteQuery(query, param));
        }

        private List<StockAdjustment> MapTableToList(DataTable dt)
        {
            var list = new List<StockAdjustment>();
            foreach (DataRow row in dt.Rows)
            {
                var adj = new StockAdjustment
                {
                    AdjustmentId = Convert.ToInt32(row["adjustment_id"]),
                    ProductId = Convert.ToInt32(row["product_id"]),
                    Quantity = Convert.ToInt32(row["quantity"]),
                    Reason = row["reason"].ToString()!,
                    AdjustmentDate = Convert.ToDateTime(row["adjustment_date"]),
                    Notes = row["notes"] != DBNull.Value ? row["notes"].ToString() : null
                };
                // product_name exists only when the query joined products, so this mapper also
                // works on plain stock_adjustments rows.
                if (dt.Columns.Contains("product_name"))
                {
                    adj.ProductName = row["product_name"].ToString();
                }
                list.Add(adj);
            }
            return list;
        }
    }
}
