/*
 * Stores shop settings as key/value rows in a settings table and finds a logo file on disk.
 * Constructing the class talks to the database, because it seeds a company name and phone when
 * they are missing. GetSetting turns an absent key or any query error into an empty string.
 * SaveSetting upserts a value and lets errors through. GetLogoPath tries the stored path, then a
 * copy remapped to the current drive, then logo.png next to the program and in up to four parent
 * folders, and stores whatever it finds.
 */
using System;
using System.Collections.Generic;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class SettingsRepository
    {
        public SettingsRepository()
        {
            SeedDefaults();
        }

        /// <summary>
        /// Any failure, such as an unreachable database, is swallowed so the constructor never
        /// throws; the defaults are then simply not written.
        /// </summary>
        private void SeedDefaults()
        {
            try
            {
                // An empty stored value counts as missing too, because GetSetting gives empty text
                // for an absent key, an empty value and a failed query alike.
                if (string.IsNullOrEmpty(GetSetting("CompanyName")))
                {
                    SaveSetting("CompanyName", "مطعم المثال");
                }

                if (string.IsNullOrEmpty(GetSetting("CompanyPhone")))
                {
                    SaveSetting("CompanyPhone", "0500000000");
                }

                // Auto-detect and save logo path on first run if not set
                string logoPath = GetLogoPath();
                if (!string.IsNullOrEmpty(logoPath))
                {
                    // Save the detected path if none is stored or the stored file no longer exists
                    if (string.IsNullOrEmpty(GetSetting("LogoPath")) || !System.IO.File.Exists(GetSetting("LogoPath")))
                    {
                        SaveSetting("LogoPath", logoPath);
                    }
                }
            }
            catch
            {
                // Silent catch if db is down during setup
            }
        }

        /// <summary>
        /// Returns the first existing logo file in the search order, or an empty string if none is
        /// found or anything throws. Every hit other than an already valid stored path is written
        /// back, so later calls succeed at the first check.
        /// </summary>
        public string GetLogoPath()
        {
            try
            {
                // 1. Check database settings
                string path = GetSetting("LogoPath");
                if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
                {
                    return path;
                }

                // If path is host-absolute in database but the machine uses different drive letters or paths
                if (!string.IsNullOrEmpty(path))
                {
                    try
                    {
                        string currentRoot = System.IO.Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory); // e.g. "C:\"
                        // Only drive-letter paths are remapped: the first two characters are
                        // replaced by the program's own drive root, so "D:\Shop\logo.png" becomes
                        // "C:\Shop\logo.png" when the program runs from C:. A path without a colon
                        // second skips this step.
                        if (!string.IsNullOrEmpty(currentRoot) && path.Length >= 2 && path[1] == ':')
                        {
                            string remappedPath = currentRoot.TrimEnd('\\', '/') + "\\" + path.Substring(2).TrimStart('\\', '/');
                            if (System.IO.File.Exists(remappedPath))
                            {
                                SaveSetting("LogoPath", remappedPath);
                                return remappedPath;
                            }
                        }
                    }
                    catch { }
                }

                // 2. Check next to executable (BaseDirectory)
                string logoPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logo.png");
                if (System.IO.File.Exists(logoPath))
                {
                    SaveSetting("LogoPath", logoPath);
                    return logoPath;
                }

                // 3. Fallback search StartupPath
                string deployPath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "logo.png");
                if (System.IO.File.Exists(deployPath))
                {
                    SaveSetting("LogoPath", deployPath);
                    return deployPath;
                }

                // 4. Searching parent directories automatically for development layout
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs at most four levels above the program folder and stops early at the drive
                // root, where GetParent returns null.
                for (int i = 0; i < 4; i++)
                {
                    var parent = System.IO.Directory.GetParent(dir);
                    if (parent == null)
                        break;
                    
                    dir = parent.FullName;
                    string p = System.IO.Path.Combine(dir, "logo.png");
                    if (System.IO.File.Exists(p))
                    {
                        SaveSetting("LogoPath", p);
                        return p;
                    }
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// A null scalar becomes an empty string, and a database NULL also prints as empty, so
        /// callers cannot tell an absent key from an empty value.
        /// </summary>
        public string GetSetting(string key)
        {
            try
            {
                string query = "SELECT setting_value FROM settings WHERE setting_key = @key";
                var parameters = new Dictionary<string, object> { { "@key", key } };
                object? result = DatabaseHelper.ExecuteScalar(query, parameters);
                return result != null ? result.ToString()! : string.Empty;
            }
            catch (Exception)
            {
                // If table doesn't exist yet, return empty
                return string.Empty;
            }
        }

        /// <summary>
        /// The upsert keeps one row per key only because setting_key must be a primary or unique
        /// key for ON DUPLICATE KEY to fire; a second save then overwrites the value. A null value
        /// is stored as an empty string, and database errors are not caught here.
        /// </summary>
        public void SaveSetting(string key, string value)
        {
            string query = @"INSERT INTO settings (setting_key, setting_value) 
                             VALUES (@key, @val) 
                             ON DUPLICATE KEY UPDATE setting_value = @val";
            var parameters = new Dictionary<string, object>
            {
                { "@key", key },
                { "@val", value ?? string.Empty }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }
    }
}
