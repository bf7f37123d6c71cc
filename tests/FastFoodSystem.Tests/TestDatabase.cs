using System;
using System.IO;
using FastFoodSystem.DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Builds fastfood_db anew on the local MariaDB from Database/FastFoodDB.sql, as SetupForm does,
    /// then points DatabaseHelper at it. FASTFOOD_DB_PASSWORD gives root's password (empty by default).
    /// </summary>
    public class TestDatabase
    {
        public static readonly string Password = Environment.GetEnvironmentVariable("FASTFOOD_DB_PASSWORD") ?? "";

        public TestDatabase()
        {
            DatabaseHelper.SetConnectionStringDirect($"Server=localhost;Port=3306;Uid=root;Pwd={Password};Charset=utf8mb4;");
            DatabaseHelper.ExecuteNonQuery("DROP DATABASE IF EXISTS fastfood_db");
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "FastFoodDB.sql");
            DatabaseHelper.InitializeDatabase("localhost", "3306", "root", Password, script);
            DatabaseHelper.SetConnectionStringDirect($"Server=localhost;Port=3306;Database=fastfood_db;Uid=root;Pwd={Password};Charset=utf8mb4;");
        }
    }

    [CollectionDefinition("db")]
    public class DatabaseCollection : ICollectionFixture<TestDatabase> { }
}
