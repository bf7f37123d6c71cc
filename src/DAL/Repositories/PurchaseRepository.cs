/*
 * Records supplier purchases. The constructor makes sure the purchases and purchase_items tables
 * exist. CreatePurchase writes a header row, then one line row per item linked by the header's new
 * id, and for each item raises the product's stock and replaces its cost with the purchase unit
 * cost.
 */
using System;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class PurchaseRepository
    {
        /// <summary>
        /// purchases references suppliers, and purchase_items references products and purchases.
        /// With MySQL's default foreign-key checks, suppliers and products must already exist when
        /// this runs, and purchases has to be created before purchase_items.
        /// </summary>
        public PurchaseRepository()
        {
            CreateTables();
        }

        // Creates tables if they don't exist
        private void CreateTables()
        {
            string sqlPurchases = @"CREATE TABLE IF NOT EXISTS purchases (
                                        purchase_id INT AUTO_INCREMENT PRIMARY KEY,
                                        supplier_id INT,
                                        user_id INT,
                                        purchase_date DATETIME DEFAULT CURRENT_TIMESTAMP,
                                        total_amount DECIMAL(10,2),
                                        invoice_number VARCHAR(50),
                                        notes TEXT,
                                        FOREIGN KEY (supplier_id) REFERENCES suppliers(supplier_id)
                                      )";
            DatabaseHelper.ExecuteNonQuery(sqlPurchases);

            string sqlPurchaseItems = @"CREATE TABLE IF NOT EXISTS purchase_items (
                                        purchase_item_id INT AUTO_INCREMENT PRIMARY KEY,
                                        purchase_id INT,
                                        product_id INT,
                                        quantity INT,
                                        unit_cost DECIMAL(10,2),
                                        subtotal DECIMAL(10,2),
                                        FOREIGN KEY (purchase_id) REFERENCES purchases(purchase_id),
                                        FOREIGN KEY (product_id) REFERENCES products(product_id)
                                    )";
            DatabaseHelper.ExecuteNonQuery(sqlPurchaseItems);
        }

        // Creates a Purchase (Bill from supplier), its items and increases product stock
        public void CreatePurchase(Purchase purchase, List<PurchaseItem> items)
        {
            // 1. Insert Purchase Header and get ID
            string sql = @"INSERT INTO purchases (supplier_id, user_id, total_amount, invoice_number, notes) 
                                     VALUES (@sid, @uid, @tot, @inv, @note);
                                     SELECT LAST_INSERT_ID();";
            
            var parameters = new System.Collections.Generic.Dictionary<string, object>
            {
                { "@sid", purchase.SupplierId },
                { "@uid", purchase.UserId },
                { "@tot", purchase.TotalAmount },
                { "@inv", purchase.InvoiceNumber },
                { "@note", purchase.Notes }
            };

            // The INSERT and SELECT LAST_INSERT_ID() run as one command, so the id read back is
            // the one generated on that same connection. TotalAmount is stored as passed and is
            // not recomputed from the items.
            // The header, its items and the stock changes are committed together: a failing item stores none of them.
            using var conn = DatabaseHelper.GetConnection();
            conn.Open();
            using var transaction = conn.BeginTransaction();
            int newPurchaseId = Convert.ToInt32(DatabaseHelper.ExecuteScalar(sql, parameters, transaction));

            // 2. Insert Items and Update Stock
            foreach (var item in items)
            {
                // Create Purchase Item
                string sqlItem = @"INSERT INTO purchase_items (purchase_id, product_id, quantity, unit_cost, subtotal) 
                                     VALUES (@pid, @prodid, @qty, @cost, @sub)";
                
                // Subtotal is stored as given, not calculated from quantity and unit cost.
                var itemParams = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "@pid", newPurchaseId },
                    { "@prodid", item.ProductId },
                    { "@qty", item.Quantity },
                    { "@cost", item.UnitCost },
                    { "@sub", item.Subtotal }
                };
                DatabaseHelper.ExecuteNonQuery(sqlItem, itemParams, transaction);

                // Update Product Stock (Increase)
                string sqlStock = "UPDATE products SET stock_quantity = stock_quantity + @qty, cost = @cost WHERE product_id = @id";
                // Stock grows by the purchased quantity, and cost is overwritten with this
                // purchase's unit cost: stock 20 at cost 3.00, buying 30 at 2.50, leaves stock 50
                // at cost 2.50. GetProfitLoss reads products.cost for cost of goods, so this also
                // shifts cost figures for sales made before the purchase.
                var stockParams = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "@qty", item.Quantity },
                    { "@cost", item.UnitCost }, 
                    { "@id", item.ProductId }
                };
                DatabaseHelper.ExecuteNonQuery(sqlStock, stockParams, transaction);
            }
            transaction.Commit();
            FastFoodSystem.BLL.Managers.CacheManager.InvalidateProducts();
        }
    }
}
