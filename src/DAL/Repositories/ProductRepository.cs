/*
 * Reads and writes rows of the products table and maps them to Product objects. The readers return
 * only rows with is_active = 1, and deleting a product just clears that flag. GetAllProducts is
 * served from CacheManager when an entry exists. AddProduct, UpdateProduct, DeleteProduct and UpdateStock call
 * CacheManager.InvalidateProducts so that the next GetAllProducts call rereads the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;
using FastFoodSystem.BLL.Managers;

namespace FastFoodSystem.DAL.Repositories
{
    /// <summary>
    /// Handles CRUD operations for products and stock management.
    /// </summary>
    public class ProductRepository
    {
        /// <summary>
        /// Gets all active products belonging to a specific category.
        /// </summary>
        public List<Product> GetProductsByCategory(int categoryId)
        {
            // Filters in SQL and never consults the cache.
            string sql = "SELECT * FROM products WHERE category_id = @catId AND is_active = 1";
            var parameters = new Dictionary<string, object> { { "@catId", categoryId } };
            return MapTableToList(DatabaseHelper.ExecuteQuery(sql, parameters));
        }

        /// <summary>
        /// Gets all active products in the system.
        /// </summary>
        public List<Product> GetAllProducts()
        {
            // On a hit no query runs. On a miss the freshly mapped list is handed to
            // CacheManager.CacheProducts before it is returned.
            if (CacheManager.TryGet<List<Product>>(CacheManager.PRODUCTS_KEY, out var cached))
                return cached;
                
            string sql = "SELECT * FROM products WHERE is_active = 1";
            var dt = DatabaseHelper.ExecuteQuery(sql);
            var list = MapTableToList(dt);
            
            CacheManager.CacheProducts(list);
            return list;
        }

        /// <summary>
        /// Adds a new product to the database.
        /// </summary>
        public void AddProduct(Product product)
        {
            // is_active is written as the literal 1, so a new product is active whatever
            // product.IsActive holds. ProductId is neither sent nor read back here.
            string sql = @"INSERT INTO products (category_id, name_ar, name_en, price, cost, stock_quantity, barcode, image_path, is_active) 
                             VALUES (@cid, @nar, @nen, @pr, @co, @stk, @bar, @img, 1)";
            
            var parameters = new Dictionary<string, object>
            {
                { "@cid", product.CategoryId },
                { "@nar", product.NameAr },
                { "@nen", product.NameEn },
                { "@pr", product.Price },
                { "@co", product.Cost },
                { "@stk", product.StockQuantity },
                { "@bar", product.Barcode },
                { "@img", product.ImagePath }
            };
            
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
            CacheManager.InvalidateProducts();
        }

        /// <summary>
        /// Updates an existing product in the database.
        /// </summary>
        public void UpdateProduct(Product product)
        {
            // is_active is left untouched, so updating a soft-deleted product does not reactivate
            // it. stock_quantity is overwritten with the given absolute value, not adjusted.
            string sql = @"UPDATE products SET 
                            category_id = @cid, 
                            name_ar = @nar, 
                            name_en = @nen, 
                            price = @pr, 
                            cost = @co, 
                            stock_quantity = @stk, 
                            barcode = @bar, 
                            image_path = @img 
                            WHERE product_id = @pid";
            
            var parameters = new Dictionary<string, object>
            {
                { "@pid", product.ProductId },
                { "@cid", product.CategoryId },
                { "@nar", product.NameAr },
                { "@nen", product.NameEn },
                { "@pr", product.Price },
                { "@co", product.Cost },
                { "@stk", product.StockQuantity },
                { "@bar", product.Barcode },
                { "@img", product.ImagePath }
            };
            
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
            CacheManager.InvalidateProducts();
        }

        /// <summary>
        /// Deactivates a product in the database (soft delete).
        /// </summary>
        public void DeleteProduct(int productId)
        {
            // The row stays in the table, so sale_items and purchase_items rows that reference it
            // keep resolving in report joins, while every reader in this class skips it.
            string sql = "UPDATE products SET is_active = 0 WHERE product_id = @pid";
            var parameters = new Dictionary<string, object> { { "@pid", productId } };
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
            CacheManager.InvalidateProducts();
        }

        /// <summary>
        /// Increases or decreases the stock quantity of a specific product.
        /// </summary>
        public void UpdateStock(int productId, int quantityChange)
        {
            // The change is applied in SQL relative to the stored value, so a negative change
            // subtracts: stock 12 with quantityChange -3 becomes 9. An unknown productId matches
            // no row and changes nothing.
            string sql = "UPDATE products SET stock_quantity = stock_quantity + @qty WHERE product_id = @pid";
            var parameters = new Dictionary<string, object>
            {
                { "@qty", quantityChange },
                { "@pid", productId }
            };
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
            CacheManager.InvalidateProducts();
        }

        /// <summary>
        /// Gets products whose stock is at or below a certain threshold.
        /// </summary>
        public List<Product> GetLowStockProducts(int threshold)
        {
            // The comparison is inclusive: with threshold 5, a product holding exactly 5 is
            // listed, as is any product with negative stock.
            string sql = "SELECT * FROM products WHERE stock_quantity <= @th AND is_active = 1";
            var parameters = new Dictionary<string, object> { { "@th", threshold } };
            return MapTableToList(DatabaseHelper.ExecuteQuery(sql, parameters));
        }

        /// <summary>
        /// Retrieves a specific product by its barcode.
        /// </summary>
        public Product? GetProductByBarcode(string barcode)
        {
            // If several active products share a barcode, LIMIT 1 means only the first row MySQL
            // returns is used. When nothing matches, the method returns null.
            string sql = "SELECT * FROM products WHERE barcode = @bar AND is_active = 1 LIMIT 1";
            var parameters = new Dictionary<string, object> { { "@bar", barcode } };
            var dt = DatabaseHelper.ExecuteQuery(sql, parameters);

            if (dt.Rows.Count > 0)
            {
                var row = dt.Rows[0];
                // This mapping repeats MapTableToList column for column, so both must change
                // together when the product columns change.
                return new Product
                {
                    ProductId = Convert.ToInt32(row["product_id"]),
                    CategoryId = row["category_id"] != DBNull.Value ? Convert.ToInt32(row["category_id"]) : null,
                    NameAr = row["name_ar"].ToString()!,
                    NameEn = row["name_en"].ToString()!,
                    Price = Convert.ToDecimal(row["price"]),
                    Cost = Convert.ToDecimal(row["cost"]),
                    StockQuantity = Convert.ToInt32(row["stock_quantity"]),
                    Barcode = row["barcode"].ToString()!,
                    ImagePath = row["image_path"].ToString()!,
                    IsActive = Convert.ToBoolean(row["is_active"])
                };
            }
            return null;
        }

        // Mapper: Converts DataTable rows to Product object
        private List<Product> MapTableToList(DataTable dt)
        {
            List<Product> list = new List<Product>();
            foreach (DataRow row in dt.Rows)
            {
                // NULL text columns become empty strings because DBNull.ToString() returns an
                // empty string. Only category_id keeps a null, through the nullable CategoryId.
                list.Add(new Product
                {
                    ProductId = Convert.ToInt32(row["product_id"]),
                    CategoryId = row["category_id"] != DBNull.Value ? Convert.ToInt32(row["category_id"]) : null,
                    NameAr = row["name_ar"].ToString()!,
                    NameEn = row["name_en"].ToString()!,
                    Price = Convert.ToDecimal(row["price"]),
                    Cost = Convert.ToDecimal(row["cost"]),
                    StockQuantity = Convert.ToInt32(row["stock_quantity"]),
                    Barcode = row["barcode"].ToString()!,
                    ImagePath = row["image_path"].ToString()!,
                    IsActive = Convert.ToBoolean(row["is_active"])
                });
            }
            return list;
        }
    }
}
