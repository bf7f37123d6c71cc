/*
 * Reads and writes rows of the users table through the shared database helper and maps them to
 * User objects. Creating the repository first makes sure a barcode column exists and adds it if
 * needed, so barcode sign-in and the insert and update statements can use it. The sign-in lookups
 * return the first active matching row and check no password. Deleting a user only clears the
 * active flag, which hides that user from both lookups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class UserRepository
    {
        public UserRepository()
        {
            // Runs on every construction, so each new repository costs at least one schema query.
            EnsureBarcodeColumn();
        }

        private void EnsureBarcodeColumn()
        {
            // Any failure, such as missing rights to alter the table, is swallowed, so
            // construction never fails at this step.
            try
            {
                // DATABASE() limits the check to the current schema. Convert.ToInt64 accepts
                // whatever numeric type the count comes back as.
                var countObj = DatabaseHelper.ExecuteScalar("SELECT count(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'users' AND COLUMN_NAME = 'barcode'", null);
                if (Convert.ToInt64(countObj) == 0)
                {
                    DatabaseHelper.ExecuteNonQuery("ALTER TABLE users ADD COLUMN barcode VARCHAR(50) DEFAULT NULL", null);
                }
            }
            catch { }
        }

        public User Login(string username)
        {
            string query = "SELECT * FROM users WHERE username = @username AND is_active = 1";
            var param = new Dictionary<string, object> { { "@username", username } };

            DataTable dt = DatabaseHelper.ExecuteQuery(query, param);
            // Only the first row is used when several active users share the name.
            if (dt.Rows.Count > 0)
            {
                return MapRowToUser(dt.Rows[0]);
            }
            return null;
        }

        public User LoginByBarcode(string barcode)
        {
            string query = "SELECT * FROM users WHERE barcode = @barcode AND is_active = 1";
            var param = new Dictionary<string, object> { { "@barcode", barcode } };

            DataTable dt = DatabaseHelper.ExecuteQuery(query, param);
            if (dt.Rows.Count > 0)
            {
                return MapRowToUser(dt.Rows[0]);
            }
            return null;
        }

        public List<User> GetAllUsers()
        {
            // Includes inactive users, unlike the sign-in lookups.
            string query = "SELECT * FROM users";
            DataTable dt = DatabaseHelper.ExecuteQuery(query, null);
            List<User> list = new List<User>();

            foreach (DataRow row in dt.Rows)
            {
                list.Add(MapRowToUser(row));
            }
            return list;
        }

        public void AddUser(User user)
        {
            // PasswordHash is stored exactly as given, so callers hash it first, for example with
            // the authentication service's HashPassword.
            string query = "INSERT INTO users (username, password_hash, full_name, role, is_active, barcode) VALUES (@u, @p, @f, @r, @a, @b)";
            var param = new Dictionary<string, object>
            {
                { "@u", user.Username },
                { "@p", user.PasswordHash }, // Expecting Hashed Password
                { "@f", user.FullName },
                { "@r", user.Role },
                { "@a", user.IsActive },
                { "@b", user.Barcode }
            };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        public void UpdateUser(User user)
        {
            string query = "UPDATE users SET username=@u, full_name=@f, role=@r, is_active=@a, barcode=@b WHERE user_id=@id";
            var param = new Dictionary<string, object>
            {
                { "@id", user.UserId },
                { "@u", user.Username },
                { "@f", user.FullName },
                { "@r", user.Role },
                { "@a", user.IsActive },
                { "@b", user.Barcode }
            };

            // If PasswordHash is not empty, we assume we should update it.
            if (!string.IsNullOrEmpty(user.PasswordHash))
            {
                // An empty PasswordHash keeps the stored hash; any other value replaces it using
                // the same statement with password_hash added.
                query = "UPDATE users SET username=@u, password_hash=@p, full_name=@f, role=@r, is_active=@a, barcode=@b WHERE user_id=@id";
                param.Add("@p", user.PasswordHash);
            }

            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        public void DeleteUser(int userId)
        {
            // Soft Delete
            string query = "UPDATE users SET is_active=0 WHERE user_id=@id";
            // The row stays in the table; with is_active set to 0 it no longer matches either
            // sign-in query.
            var param = new Dictionary<string, object> { { "@id", userId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        private User MapRowToUser(DataRow row)
        {
            // Barcode is null when the column is absent from the result or holds NULL. The other
            // columns are read directly, so a NULL created_at makes Convert.ToDateTime throw.
            return new User
            {
                UserId = Convert.ToInt32(row["user_id"]),
                Username = row["username"].ToString(),
                PasswordHash = row["password_hash"].ToString(),
                FullName = row["full_name"].ToString(),
                Role = row["role"].ToString(),
                IsActive = Convert.ToBoolean(row["is_active"]),
                Barcode = (row.Table.Columns.Contains("barcode") && row["barcode"] != DBNull.Value) ? row["barcode"].ToString() : null,
                CreatedAt = Convert.ToDateTime(row["created_at"])
            };
        }
    }
}
