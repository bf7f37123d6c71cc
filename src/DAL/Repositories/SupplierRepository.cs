/*
 * Keeps the supplier list, with a balance per supplier, in a suppliers table. GetAllSuppliers
 * creates the table if it does not exist and then reads every supplier sorted by name. The write
 * methods assume the table is already there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class SupplierRepository
    {
        /// <summary>
        /// Any exception, from the create or the read, returns an empty list, so a database failure
        /// looks the same as having no suppliers.
        /// </summary>
        public List<Supplier> GetAllSuppliers()
        {
            try
            {
                DatabaseHelper.ExecuteNonQuery(@"CREATE TABLE IF NOT EXISTS suppliers (
                                        supplier_id INT AUTO_INCREMENT PRIMARY KEY,
                                        name VARCHAR(100) NOT NULL,
                                        phone VARCHAR(20),
                                        company_name VARCHAR(100),
                                        balance DECIMAL(10,2) DEFAULT 0,
                                        created_at DATETIME DEFAULT CURRENT_TIMESTAMP
                                      )");

                DataTable dt = DatabaseHelper.ExecuteQuery("SELECT * FROM suppliers ORDER BY name");
                var list = new List<Supplier>();
                foreach (DataRow row in dt.Rows)
                {
                    // A NULL phone or company name comes back as an empty string, because DBNull
                    // prints as empty rather than null.
                    list.Add(new Supplier
                    {
                        SupplierId = Convert.ToInt32(row["supplier_id"]),
                        Name = row["name"].ToString()!,
                        Phone = row["phone"].ToString(),
                        CompanyName = row["company_name"].ToString(),
                        Balance = Convert.ToDecimal(row["balance"]),
                        CreatedAt = Convert.ToDateTime(row["created_at"])
                    });
                }
                return list;
            }
            catch (Exception) { return new List<Supplier>(); }
        }

        /// <summary>
        /// created_at is not sent, so the column default fills in the current timestamp at insert.
        /// </summary>
        public void AddSupplier(Supplier supplier)
        {
            string query = "INSERT INTO suppliers (name, phone, company_name, balance) VALUES (@name, @phone, @comp, @bal)";
            var p = new Dictionary<string, object>
            {
                { "@name", supplier.Name }, { "@phone", supplier.Phone! },
                { "@comp", supplier.CompanyName! }, { "@bal", supplier.Balance }
            };
            DatabaseHelper.ExecuteNonQuery(query, p);
        }

        /// <summary>
        /// Balance is not in the SET list, so editing a supplier never changes its balance; only
        /// AddSupplier sets it.
        /// </summary>
        public void UpdateSupplier(Supplier supplier)
        {
            string query = "UPDATE suppliers SET name = @name, phone = @phone, company_name = @comp WHERE supplier_id = @id";
            var p = new Dictionary<string, object>
            {
                { "@id", supplier.SupplierId }, { "@name", supplier.Name }, { "@phone", supplier.Phone! },
                { "@comp", supplier.CompanyName! }
            };
            DatabaseHelper.ExecuteNonQuery(query, p);
        }

        /// <summary>
        /// The row is removed outright, unlike DeleteTable, which only flags a table inactive.
        /// </summary>
        public void DeleteSupplier(int supplierId)
        {
            string query = "DELETE FROM suppliers WHERE supplier_id = @id";
            var p = new Dictionary<string, object> { { "@id", supplierId } };
            DatabaseHelper.ExecuteNonQuery(query, p);
        }
    }
}
