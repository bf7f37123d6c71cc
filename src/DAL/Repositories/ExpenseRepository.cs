/*
 * Stores shop expenses in the expenses table, creating that table on first use, and converts
 * between table rows and Expense objects. Every query and command goes through DatabaseHelper with
 * named parameters. The read methods share MapTableToList. The write methods send a null Category
 * or Notes as a database NULL, so the mapper can turn it back into null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class ExpenseRepository
    {
        /// <summary>
        /// Each new instance runs the CREATE TABLE IF NOT EXISTS statement, so the other methods
        /// can assume the table exists; when it already exists, the statement leaves its rows
        /// untouched.
        /// </summary>
        public ExpenseRepository()
        {
            // Tabloyu oluştur (eğer yoksa)
            EnsureTableExists();
        }

        private void EnsureTableExists()
        {
            // DECIMAL(10, 2) keeps two decimal places, so the largest amount the column holds is
            // 99999999.99.
            string sql = @"
                CREATE TABLE IF NOT EXISTS expenses (
                    expense_id INT AUTO_INCREMENT PRIMARY KEY,
                    description VARCHAR(255) NOT NULL,
                    amount DECIMAL(10, 2) NOT NULL,
                    expense_date DATETIME NOT NULL,
                    category VARCHAR(100),
                    notes TEXT
                ) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;";
            
            DatabaseHelper.ExecuteNonQuery(sql);
        }

        public List<Expense> GetAllExpenses()
        {
            string sql = "SELECT * FROM expenses ORDER BY expense_date DESC";
            DataTable dt = DatabaseHelper.ExecuteQuery(sql);
            return MapTableToList(dt);
        }

        public List<Expense> GetExpensesByDate(DateTime from, DateTime to)
        {
            // Only the upper bound is widened. A to value of 14:30 on some day becomes
            // 23:59:59.9999999 of that day, so all of that day's expenses fall inside the
            // inclusive BETWEEN. From keeps its time part, so with 09:00 the earlier entries of
            // that day are left out.
            to = to.Date.AddDays(1).AddTicks(-1); // Gün sonuna kadar
            string sql = "SELECT * FROM expenses WHERE expense_date BETWEEN @from AND @to ORDER BY expense_date DESC";
            
            var parameters = new Dictionary<string, object>
            {
                { "@from", from },
                { "@to", to }
            };
            
            DataTable dt = DatabaseHelper.ExecuteQuery(sql, parameters);
            return MapTableToList(dt);
        }

        public void AddExpense(Expense expense)
        {
            string sql = @"INSERT INTO expenses (description, amount, expense_date, category, notes) 
                             VALUES (@desc, @amt, @date, @cat, @note)";

            var parameters = new Dictionary<string, object>
            {
                { "@desc", expense.Description },
                { "@amt", expense.Amount },
                { "@date", expense.ExpenseDate },
                { "@cat", expense.Category ?? (object)DBNull.Value },
                { "@note", expense.Notes ?? (object)DBNull.Value }
            };
            
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
        }

        public void UpdateExpense(Expense expense)
        {
            string sql = @"UPDATE expenses SET 
                             description = @desc, 
                             amount = @amt, 
                             expense_date = @date, 
                             category = @cat, 
                             notes = @note 
                             WHERE expense_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", expense.ExpenseId },
                { "@desc", expense.Description },
                { "@amt", expense.Amount },
                { "@date", expense.ExpenseDate },
                { "@cat", expense.Category ?? (object)DBNull.Value },
                { "@note", expense.Notes ?? (object)DBNull.Value }
            };

            DatabaseHelper.ExecuteNonQuery(sql, parameters);
        }

        public void DeleteExpense(int expenseId)
        {
            string sql = "DELETE FROM expenses WHERE expense_id = @id";
            var parameters = new Dictionary<string, object> { { "@id", expenseId } };
            DatabaseHelper.ExecuteNonQuery(sql, parameters);
        }

        private List<Expense> MapTableToList(DataTable dt)
        {
            var list = new List<Expense>();
            foreach (DataRow row in dt.Rows)
            {
                // Category and notes may be NULL and come back as null rather than an empty
                // string; the other columns are NOT NULL in the schema and are converted directly.
                list.Add(new Expense
                {
                    ExpenseId = Convert.ToInt32(row["expense_id"]),
                    Description = row["description"].ToString(),
                    Amount = Convert.ToDecimal(row["amount"]),
                    ExpenseDate = Convert.ToDateTime(row["expense_date"]),
                    Category = row["category"] != DBNull.Value ? row["category"].ToString() : null,
                    Notes = row["notes"] != DBNull.Value ? row["notes"].ToString() : null
                });
            }
            return list;
        }
    }
}
