/*
 * Reads, adds and edits rows of the customers table. Customers come in id order, so the cash customer
 * (customer 1, seeded by the schema) is listed first wherever the screens show customers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class CustomerRepository
    {
        public List<Customer> GetAllCustomers()
        {
            string sql = "SELECT * FROM customers ORDER BY customer_id";
            var list = new List<Customer>();
            foreach (DataRow row in DatabaseHelper.ExecuteQuery(sql).Rows)
            {
                list.Add(MapRow(row));
            }
            return list;
        }

        /// <summary>
        /// Exact match on the stored phone; null when no customer has it.
        /// </summary>
        public Customer GetCustomerByPhone(string phone)
        {
            string sql = "SELECT * FROM customers WHERE phone = @phone LIMIT 1";
            var dt = DatabaseHelper.ExecuteQuery(sql, new Dictionary<string, object> { { "@phone", phone } });
            return dt.Rows.Count > 0 ? MapRow(dt.Rows[0]) : null;
        }

        public void AddCustomer(Customer customer)
        {
            string sql = @"INSERT INTO customers (name, phone, address, balance, points)
                           VALUES (@name, @phone, @addr, @bal, @pts)";
            var parameters = new Dictionary<string, object>
            {
                { "@name", customer.Name },
                { "@phone", customer.Phone },
                { "@addr", customer.Address },
                { "@bal", customer.Balance },
                { "@pts", customer.Points }
            };
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
        }

        /// <summary>
        /// Balance and points are not in the SET list, so editing a customer never changes them;
        /// AddCustomer sets them, and sales add the points.
        /// </summary>
        public void UpdateCustomer(Customer customer)
        {
            string sql = "UPDATE customers SET name = @name, phone = @phone, address = @addr WHERE customer_id = @id";
            var parameters = new Dictionary<string, object>
            {
                { "@id", customer.CustomerId },
                { "@name", customer.Name },
                { "@phone", customer.Phone },
                { "@addr", customer.Address }
            };
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
        }

        private Customer MapRow(DataRow row)
        {
            return new Customer
            {
                CustomerId = Convert.ToInt32(row["customer_id"]),
                Name = row["name"].ToString(),
                Phone = row["phone"].ToString(),
                Address = row["address"].ToString(),
                Balance = Convert.ToDecimal(row["balance"]),
                Points = Convert.ToInt32(row["points"])
            };
        }
    }
}
