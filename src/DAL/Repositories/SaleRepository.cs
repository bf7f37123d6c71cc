/*
 * Stores POS sales and reads them back. CreateSale inserts the sale header, then its line items
 * under the new id, in one transaction. For a sale tied to a customer, it then adds loyalty points using the
 * LoyaltyEnabled and LoyaltyRate settings read through SettingsRepository. The readers either map
 * whole rows to Sale objects or return a day's total and invoice count as scalars.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    /// <summary>
    /// Handles data persistence for POS sales and their line items.
    /// </summary>
    public class SaleRepository
    {
        /// <summary>
        /// Creates a new sale invoice and line items in the database.
        /// </summary>
        public int CreateSale(Sale sale, List<SaleItem> items)
        {
            string sqlSale = @"INSERT INTO sales (user_id, customer_id, total_amount, discount, final_amount, payment_method, notes) 
                                 VALUES (@uid, @cid, @tot, @disc, @fin, @pay, @note);
                                 SELECT LAST_INSERT_ID();";
            
            var parameters = new Dictionary<string, object>
            {
                { "@uid", sale.UserId },
                { "@cid", sale.CustomerId },
                { "@tot", sale.TotalAmount },
                { "@disc", sale.Discount },
                { "@fin", sale.FinalAmount },
                { "@pay", sale.PaymentMethod },
                { "@note", sale.Notes }
            };

            // The header insert and LAST_INSERT_ID() run as one command, so the returned id
            // belongs to this insert's connection. Every line item then carries it as sale_id.
            // The header and its lines are committed together: a failing line stores none of them.
            using var conn = DatabaseHelper.GetConnection();
            conn.Open();
            using var transaction = conn.BeginTransaction();
            int newSaleId = Convert.ToInt32(DatabaseHelper.ExecuteScalar(sqlSale, parameters, transaction));

            foreach (var item in items)
            {
                string sqlItem = @"INSERT INTO sale_items (sale_id, product_id, quantity, unit_price, subtotal) 
                                     VALUES (@sid, @pid, @qty, @price, @sub)";
                
                // Unit price and subtotal are stored as given, and the sale totals are not
                // recomputed from the lines.
                var itemParams = new Dictionary<string, object>
                {
                    { "@sid", newSaleId },
                    { "@pid", item.ProductId },
                    { "@qty", item.Quantity },
                    { "@price", item.UnitPrice },
                    { "@sub", item.Subtotal }
                };

                DatabaseHelper.ExecuteNonQuery(sqlItem, itemParams, transaction);
            }
            transaction.Commit();

            // Award loyalty points if a customer is attached and loyalty program is enabled
            if (sale.CustomerId.HasValue && sale.CustomerId.Value > 0)
            {
                // This runs only after the sale and its lines are stored. Anything that fails
                // inside the try leaves the sale in place, and the method still returns its id.
                try
                {
                    var settingsRepo = new SettingsRepository();
                    string enabledStr = settingsRepo.GetSetting("LoyaltyEnabled");
                    // The loyalty program counts as enabled only when the stored setting is
                    // exactly the string "1".
                    if (enabledStr == "1")
                    {
                        string rateStr = settingsRepo.GetSetting("LoyaltyRate");
                        decimal rate = 10.0m; // Default: 10 in currency unit = 1 point
                        // A missing, unparsable, zero or negative rate keeps the default.
                        // decimal.TryParse reads the setting using the current culture.
                        if (decimal.TryParse(rateStr, out decimal parsedRate) && parsedRate > 0)
                        {
                            rate = parsedRate;
                        }

                        // The cast truncates toward zero: a final amount of 57.80 at rate 10 earns
                        // 5 points. Any amount below one rate unit earns nothing, so the update is
                        // skipped.
                        int pointsEarned = (int)(sale.FinalAmount / rate);
                        if (pointsEarned > 0)
                        {
                            string pointsSql = "UPDATE customers SET points = points + @pts WHERE customer_id = @cid";
                            var pointsParams = new Dictionary<string, object>
                            {
                                { "@pts", pointsEarned },
                                { "@cid", sale.CustomerId.Value }
                            };
                            DatabaseHelper.ExecuteNonQuery(pointsSql, pointsParams);
                        }
                    }
                }
                catch
                {
                    // Ignore loyalty points update failures (e.g. if `points` column is missing)
                }
            }

            return newSaleId;
        }

        /// <summary>
        /// Lists sales within the specified date range.
        /// </summary>
        public List<Sale> GetSalesByDate(DateTime fromDate, DateTime toDate)
        {
             // Unlike the reports, fromDate keeps its time of day, while toDate is widened to the
             // end of its day. Results come newest id first.
             string sql = "SELECT * FROM sales WHERE sale_date BETWEEN @from AND @to ORDER BY sale_id DESC";
             var parameters = new Dictionary<string, object> 
             { 
                 { "@from", fromDate }, 
                 { "@to", toDate.Date.AddDays(1).AddTicks(-1) }
             };
             
             DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);
             return MapTableToList(dt);
        }

        // Mapper
        private List<Sale> MapTableToList(DataTable dt)
        {
            List<Sale> list = new List<Sale>();
            foreach (DataRow row in dt.Rows)
            {
                // A NULL payment_method or notes value maps to an empty string. Only customer_id
                // becomes null.
                list.Add(new Sale
                {
                    SaleId = Convert.ToInt32(row["sale_id"]),
                    UserId = Convert.ToInt32(row["user_id"]),
                    CustomerId = row["customer_id"] != DBNull.Value ? Convert.ToInt32(row["customer_id"]) : null,
                    SaleDate = Convert.ToDateTime(row["sale_date"]),
                    TotalAmount = Convert.ToDecimal(row["total_amount"]),
                    Discount = Convert.ToDecimal(row["discount"]),
                    FinalAmount = Convert.ToDecimal(row["final_amount"]),
                    PaymentMethod = row["payment_method"].ToString(),
                    Notes = row["notes"].ToString()
                });
            }
            return list;
        }

        /// <summary>
        /// Gets the total sales amount for a specific day.
        /// </summary>
        public decimal GetTotalSales(DateTime date)
        {
            // DATE() on both sides compares calendar days, so the time part of date is ignored.
            // COALESCE returns 0 for a day without sales.
            string sql = "SELECT COALESCE(SUM(final_amount), 0) FROM sales WHERE DATE(sale_date) = DATE(@date)";
            var parameters = new Dictionary<string, object> { { "@date", date } };
            return Convert.ToDecimal(DatabaseHelper.ExecuteScalar(sql, parameters));
        }

        /// <summary>
        /// Gets number of invoices generated on a specific day.
        /// </summary>
        public int GetOrderCount(DateTime date)
        {
            // Counts every sales row on that calendar day, using the same day matching as
            // GetTotalSales.
            string sql = "SELECT COUNT(*) FROM sales WHERE DATE(sale_date) = DATE(@date)";
            var parameters = new Dictionary<string, object> { { "@date", date } };
            return Convert.ToInt32(DatabaseHelper.ExecuteScalar(sql, parameters));
        }
    }
}
