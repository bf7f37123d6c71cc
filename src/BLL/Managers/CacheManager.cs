using System;
using System.Collections.Generic;
using FastFoodSystem.Models;
using FastFoodSystem.DAL.Repositories;

namespace FastFoodSystem.BLL.Managers
{
    /// <summary>
    /// مدير الكاش لتخزين وإدارة البيانات المؤقتة في النظام
    /// </summary>
    public static class CacheManager
    {
        private class CacheItem
        {
            public object Value { get; set; }
            public DateTime ExpirationTime { get; set; }
            public bool IsExpired => DateTime.Now > ExpirationTime;
        }

        private static readonly Dictionary<string, CacheItem> _cache;
        private static readonly System.Timers.Timer _cleanupTimer;

        public const string PRODUCTS_KEY = "Products_All";
        public const string CATEGORIES_KEY = "Categories_All";
        public const string CUSTOMERS_KEY = "Customers_All";
        public const string SETTINGS_KEY = "System_Settings";
        public const string THEMES_KEY = "UI_Themes";

        static CacheManager()
        {
            _cache = new Dictionary<string, CacheItem>();
            _cleanupTimer = new System.Timers.Timer(60000); // Cleanup every minute
            _cleanupTimer.Elapsed += CleanupExpiredItems;
            _cleanupTimer.Start();
        }

        /// <summary>
        /// إضافة عنصر إلى الكاش
        /// </summary>
        public static void Add(string key, object value, TimeSpan? expiration = null)
        {
            var cacheItem = new CacheItem
            {
                Value = value,
                ExpirationTime = DateTime.Now.Add(expiration ?? TimeSpan.FromMinutes(30))
            };
            lock (_cache) _cache[key] = cacheItem;
        }

        /// <summary>
        /// الحصول على عنصر من الكاش
        /// </summary>
        public static T? Get<T>(string key)
        {
            lock (_cache)
            if (_cache.TryGetValue(key, out var cacheItem) && !cacheItem.IsExpired)
            {
                return (T?)cacheItem.Value;
            }
            return default;
        }

        /// <summary>
        /// محاولة الحصول على عنصر من الكاش
        /// </summary>
        public static bool TryGet<T>(string key, out T? value)
        {
            lock (_cache)
            if (_cache.TryGetValue(key, out var cacheItem) && !cacheItem.IsExpired)
            {
                value = (T?)cacheItem.Value;
                return true;
            }
            value = default;
            return false;
        }

        /// <summary>
        /// حذف عنصر من الكاش
        /// </summary>
        public static void Remove(string key)
        {
            lock (_cache) _cache.Remove(key);
        }

        /// <summary>
        /// حذف جميع عناصر الكاش
        /// </summary>
        public static void Clear()
        {
            lock (_cache) _cache.Clear();
        }

        /// <summary>
        /// التحقق من وجود عنصر في الكاش
        /// </summary>
        public static bool Contains(string key)
        {
            lock (_cache) return _cache.ContainsKey(key) && !_cache[key].IsExpired;
        }

        /// <summary>
        /// الحصول على إحصائيات الكاش
        /// </summary>
        public static Dictionary<string, object> GetStatistics()
        {
            int activeItems = 0;
            lock (_cache)
            foreach (var item in _cache.Values)
            {
                if (!item.IsExpired) activeItems++;
            }

            return new Dictionary<string, object>
            {
                { "TotalItems", activeItems },
                { "TotalEntries", _cache.Count }
            };
        }

        /// <summary>
        /// تنظيف العناصر المنتهية الصلاحية
        /// </summary>
        private static void CleanupExpiredItems(object? sender, System.Timers.ElapsedEventArgs? e)
        {
            var expiredKeys = new List<string>();
            lock (_cache)
            {
                foreach (var kvp in _cache)
                {
                    if (kvp.Value.IsExpired)
                    {
                        expiredKeys.Add(kvp.Key);
                    }
                }

                foreach (string key in expiredKeys)
                {
                    _cache.Remove(key);
                }
            }
        }

        /// <summary>
        /// تخزين بيانات المنتجات مؤقتاً
        /// </summary>
        public static void CacheProducts(List<Product> products)
        {
            Add(PRODUCTS_KEY, products, TimeSpan.FromHours(1));
        }

        /// <summary>
        /// الحصول على المنتجات من الكاش
        /// </summary>
        public static List<Product>? GetCachedProducts()
        {
            return Get<List<Product>>(PRODUCTS_KEY);
        }

        /// <summary>
        /// تخزين بيانات الفئات مؤقتاً
        /// </summary>
        public static void CacheCategories(List<Category> categories)
        {
            Add(CATEGORIES_KEY, categories, TimeSpan.FromHours(2));
        }

        /// <summary>
        /// الحصول على الفئات من الكاش
        /// </summary>
        public static List<Category>? GetCachedCategories()
        {
            return Get<List<Category>>(CATEGORIES_KEY);
        }

        /// <summary>
        /// تخزين بيانات العملاء مؤقتاً
        /// </summary>
        public static void CacheCustomers(List<Customer> customers)
        {
            Add(CUSTOMERS_KEY, customers, null);
        }

        /// <summary>
        /// الحصول على العملاء من الكاش
        /// </summary>
        public static List<Customer>? GetCachedCustomers()
        {
            return Get<List<Customer>>(CUSTOMERS_KEY);
        }

        /// <summary>
        /// تخزين إعدادات النظام مؤقتاً
        /// </summary>
        public static void CacheSettings(Dictionary<string, string> settings)
        {
            Add(SETTINGS_KEY, settings, TimeSpan.FromHours(6));
        }

        /// <summary>
        /// الحصول على الإعدادات من الكاش
        /// </summary>
        public static Dictionary<string, string>? GetCachedSettings()
        {
            return Get<Dictionary<string, string>>(SETTINGS_KEY);
        }

        /// <summary>
        /// تحديث بيانات المنتجات في الكاش
        /// </summary>
        public static void InvalidateProducts()
        {
            Remove(PRODUCTS_KEY);
        }

        /// <summary>
        /// تحديث بيانات الفئات في الكاش
        /// </summary>
        public static void InvalidateCategories()
        {
            Remove(CATEGORIES_KEY);
        }

        /// <summary>
        /// تحديث بيانات العملاء في الكاش
        /// </summary>
        public static void InvalidateCustomers()
        {
            Remove(CUSTOMERS_KEY);
        }

        /// <summary>
        /// تحديث بيانات الإعدادات في الكاش
        /// </summary>
        public static void InvalidateSettings()
        {
            Remove(SETTINGS_KEY);
        }

        /// <summary>
        /// تحديث جميع البيانات المخزنة مؤقتاً
        /// </summary>
        public static void InvalidateAllData()
        {
            InvalidateProducts();
            InvalidateCategories();
            InvalidateCustomers();
            // لا نحدث الإعدادات هنا لأنها قد لا تتغير كثيراً
        }
    }
}
