/*
 * Keeps role-based permissions as rows pairing a role name with a permission key in
 * role_permissions. It creates that table and seeds Admin, Cashier and Manager defaults whenever
 * an instance is constructed. A role exists only through its rows: SavePermissions replaces a
 * role's whole set by deleting and then re-inserting, GetPermissions and GetAllRoles read the rows
 * back, and DeleteRole removes them. All SQL goes through DatabaseHelper with named parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.BLL;

namespace FastFoodSystem.DAL.Repositories
{
    /// <summary>
    /// Repository for managing RBAC roles and their granular permissions.
    /// </summary>
    public class PermissionRepository
    {
        /// <summary>
        /// Every construction runs both steps in this order, so each new instance costs a CREATE
        /// TABLE IF NOT EXISTS and a count query. The table must exist before the seeding check can
        /// read it.
        /// </summary>
        public PermissionRepository()
        {
            EnsureTableExists();
            SeedDefaultRoles();
        }

        private void EnsureTableExists()
        {
            string sql = @"
                CREATE TABLE IF NOT EXISTS role_permissions (
                    role_name VARCHAR(50) NOT NULL,
                    permission_key VARCHAR(50) NOT NULL,
                    PRIMARY KEY (role_name, permission_key)
                );";
            DatabaseHelper.ExecuteNonQuery(sql);
        }

        private void SeedDefaultRoles()
        {
            // Check if already seeded
            DataTable dt = DatabaseHelper.ExecuteQuery("SELECT COUNT(*) FROM role_permissions");
            // Seeding runs only when the table has no rows at all. Once any role has a permission,
            // a deleted Admin, Cashier or Manager role is not recreated on a later construction.
            if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0][0]) > 0)
            {
                return; // Already has roles
            }

            // Admin gets everything
            List<string> allPerms = new List<string>
            {
                "ViewDashboard", "ViewPOS", "ViewProducts", "ViewCategories", "ViewStock", 
                "ViewReports", "ViewUsers", "ViewCustomers", "ViewSuppliers", "ViewPurchases", 
                "ViewExpenses", "ViewSettings", "ViewRoles", "ViewTables", "ViewDelivery", "ViewLoyalty"
            };
            SavePermissions("Admin", allPerms);

            // Cashier gets POS basic
            SavePermissions("Cashier", new List<string> { "ViewPOS" });

            // Manager gets POS, Inventory, basic reports
            List<string> managerPerms = new List<string>
            {
                "ViewDashboard", "ViewPOS", "ViewProducts", "ViewCategories", "ViewStock", 
                "ViewReports", "ViewCustomers", "ViewSuppliers", "ViewPurchases", "ViewExpenses"
            };
            SavePermissions("Manager", managerPerms);
        }

        public List<string> GetPermissions(string roleName)
        {
            // An unknown role yields an empty list, not null.
            string sql = "SELECT permission_key FROM role_permissions WHERE role_name = @role";
            var p = new Dictionary<string, object> { { "@role", roleName } };
            DataTable dt = DatabaseHelper.ExecuteQuery(sql, p);
            List<string> list = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(row["permission_key"].ToString());
            }
            return list;
        }

        public List<string> GetAllRoles()
        {
            // DISTINCT collapses each role's many permission rows into one name. A role saved with
            // an empty list has no rows, so it does not appear here.
            string sql = "SELECT DISTINCT role_name FROM role_permissions";
            DataTable dt = DatabaseHelper.ExecuteQuery(sql);
            List<string> list = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(row["role_name"].ToString());
            }
            return list;
        }

        public void SavePermissions(string roleName, List<string> permissions)
        {
            // Replaces rather than merges: the role's old rows go first, then one insert per key.
            // A key repeated in the list collides with the (role_name, permission_key) primary
            // key, and that insert fails.
            string deleteSql = "DELETE FROM role_permissions WHERE role_name = @role";
            DatabaseHelper.ExecuteNonQuery(deleteSql, new Dictionary<string, object> { { "@role", roleName } });

            foreach (string perm in permissions)
            {
                string insertSql = "INSERT INTO role_permissions (role_name, permission_key) VALUES (@role, @perm)";
                var p = new Dictionary<string, object> { { "@role", roleName }, { "@perm", perm } };
                DatabaseHelper.ExecuteNonQuery(insertSql, p);
            }
        }

        public void DeleteRole(string roleName)
        {
            string sql = "DELETE FROM role_permissions WHERE role_name = @role";
            DatabaseHelper.ExecuteNonQuery(sql, new Dictionary<string, object> { { "@role", roleName } });
        }
    }
}
