/*
 * Answers role-based permission checks from an in-memory map of role name to permission names,
 * filled from the repository on first use or by an explicit reload. Both check methods take a
 * role, trim it, load the map if it is still empty and then look the role up. One reads the role
 * from the signed-in user held by the authentication service; the other reads it from a user
 * passed in. The string constants name the permissions and are also returned together as one list.
 */
using System;
using System.Collections.Generic;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.Models;

namespace FastFoodSystem.BLL
{
    public static class PermissionManager
    {
        /// <summary>
        /// A single repository instance is shared by every call and is created when the class is
        /// first used.
        /// </summary>
        private static readonly PermissionRepository _repo = new PermissionRepository();

        // cache of role -> permissions
        private static Dictionary<string, List<string>> _rolePermissions = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        // Standard Permission Constants
        public const string ViewDashboard = "ViewDashboard";
        public const string ViewPOS = "ViewPOS";
        public const string ViewProducts = "ViewProducts";
        public const string ViewCategories = "ViewCategories";
        public const string ViewStock = "ViewStock";
        public const string ViewReports = "ViewReports";
        public const string ViewUsers = "ViewUsers";
        public const string ViewCustomers = "ViewCustomers";
        public const string ViewSuppliers = "ViewSuppliers";
        public const string ViewPurchases = "ViewPurchases";
        public const string ViewExpenses = "ViewExpenses";
        public const string ViewSettings = "ViewSettings";
        public const string ViewRoles = "ViewRoles";
        public const string ViewTables = "ViewTables";
        public const string ViewDelivery = "ViewDelivery";
        public const string ViewLoyalty = "ViewLoyalty";

        /// <summary>
        /// The map is cleared before it is refilled, so roles that are no longer in the store
        /// disappear. Each role costs one repository call for its permissions.
        /// </summary>
        public static void LoadPermissions()
        {
            _rolePermissions.Clear();
            var roles = _repo.GetAllRoles();
            foreach (var role in roles)
            {
                var perms = _repo.GetPermissions(role);
                _rolePermissions[role] = perms;
            }
        }

        public static bool CanView(string permission)
        {
            if (AuthenticationService.CurrentUser == null) return false;

            string role = AuthenticationService.CurrentUser.Role?.Trim();
            if (string.IsNullOrEmpty(role)) return false;

            // An empty map means nothing has been loaded yet, so the first check triggers the
            // load.
            if (_rolePermissions.Count == 0) LoadPermissions();

            // The role lookup ignores case because of the map's comparer, but the permission match
            // uses the list's default, case-sensitive comparison.
            return _rolePermissions.ContainsKey(role) && _rolePermissions[role].Contains(permission);
        }

        public static bool UserHasPermission(User user, string permission)
        {
            if (user == null || string.IsNullOrEmpty(user.Role)) return false;
            string role = user.Role.Trim();

            if (_rolePermissions.Count == 0) LoadPermissions();
            return _rolePermissions.ContainsKey(role) && _rolePermissions[role].Contains(permission);
        }

        public static List<string> GetAllDefinedPermissions()
        {
            // Builds a new list of the sixteen constants on each call, so callers may change it
            // freely.
            return new List<string>
            {
                ViewDashboard, ViewPOS, ViewProducts, ViewCategories, ViewStock,
                ViewReports, ViewUsers, ViewCustomers, ViewSuppliers, ViewPurchases,
                ViewExpenses, ViewSettings, ViewRoles, ViewTables, ViewDelivery, ViewLoyalty
            };
        }
    }
}
