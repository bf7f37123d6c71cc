/*
 * Decides whether the application may run, first from an encrypted license record and otherwise
 * from an encrypted trial start time, both kept in files under the current working directory. Keys
 * are SHA-256 hashes of a hardware ID and a constant, some also hashing the current date or year,
 * and FormatKey turns them into text; ValidateKey accepts a key by regenerating each variant and
 * comparing. Activate checks a key against this machine's ID, then either records a trial start or
 * writes a 'key|hardwareId|timestamp[|expiry]' record and deletes the trial file. CheckLicense
 * later reads that record back through ValidateLicense, which rechecks the machine, the expiry and
 * the key. EncryptData and DecryptData share one AES key and IV, so any file one writes the other
 * can read.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using MySql.Data.MySqlClient;

namespace FastFoodSystem.BLL.Managers
{
    public static class LicenseManager
    {
        /// <summary>
        /// Relative name, so it resolves against the process's current directory; holds the
        /// AES-encrypted license record written by Activate.
        /// </summary>
        private const string LICENSE_FILE = "app_license.dat";
        /// <summary>
        /// Holds the encrypted trial start time in round-trip format; SaveTrialInfo also marks it
        /// hidden and system.
        /// </summary>
        private const string TRIAL_FILE = "trial_info.dat";
        /// <summary>
        /// Only the first 16 characters are used, as the AES key bytes in EncryptData and
        /// DecryptData; changing them leaves existing files undecryptable, which CheckLicense
        /// reports as Invalid for a license and as TrialExpired for a trial.
        /// </summary>
        private const string SECRET = "FF-SYSTEM-2024-SECURE-LICENSE";
        /// <summary>
        /// Hashed into every generated key, so changing it invalidates all keys already issued,
        /// including those inside saved license records, because ValidateLicense runs ValidateKey
        /// again on each check.
        /// </summary>
        private const string SECRET_KEY = "FASTFOOD-SYSTEM-2024-SECURE-ACTIVATION"; // مفتاح التوليد
        /// <summary>
        /// Part of the hardware ID hash; changing it changes GetHardwareId, so saved records stop
        /// matching this machine.
        /// </summary>
        private const string HARDWARE_SALT = "HARDWARE-IDENTIFICATION-SALT-2024";
        /// <summary>
        /// Trial length in whole days, also the default day count hashed into trial keys.
        /// </summary>
        private const int TRIAL_DAYS = 5;

        public enum LicenseStatus
        {
            Valid,
            TrialActive,
            TrialExpired,
            Invalid,
            Error
        }

        /// <summary>
        /// forceActivation returns Invalid without reading any file. Otherwise a license file takes
        /// precedence: if it exists but fails validation it is deleted and Invalid is returned even
        /// when a trial would still be running, and the trial is consulted only when no license
        /// file exists. Any exception escaping the checks becomes Error.
        /// </summary>
        public static LicenseStatus CheckLicense(bool forceActivation = false)
        {
            if (forceActivation)
                return LicenseStatus.Invalid;

            try
            {
                // التحقق من ترخيص مفعل
                if (File.Exists(LICENSE_FILE))
                {
                    string encryptedLicense = File.ReadAllText(LICENSE_FILE);
                    if (ValidateLicense(encryptedLicense))
                        return LicenseStatus.Valid;
                    else
                    {
                        // Removing the rejected record means the next call falls through to the
                        // trial check.
                        File.Delete(LICENSE_FILE);
                        return LicenseStatus.Invalid;
                    }
                }

                // التحقق من الفترة التجريبية
                return CheckTrialStatus();
            }
            catch
            {
                return LicenseStatus.Error;
            }
        }

        /// <summary>
        /// Validates the key against this machine's ID, then picks a branch by the prefix FormatKey
        /// gave it: 'TRIAL' restarts the trial clock from now without writing a license, 'ANNUAL'
        /// writes a record expiring 365 days from now, and anything else, including the 'FF'
        /// hardware, legacy and universal keys, writes a record with no expiry. A null or empty key
        /// fails in ValidateKey before StartsWith is reached.
        /// </summary>
        public static bool Activate(string key)
        {
            try
            {
                string hardwareId = GetHardwareId();

                if (ValidateKey(key, hardwareId))
                {
                    // التحقق من نوع الترخيص
                    if (key.StartsWith("TRIAL"))
                    {
                        // ترخيص تجريبي - حفظ كـ trial
                        SaveTrialInfo(DateTime.Now);
                        return true;
                    }
                    else if (key.StartsWith("ANNUAL"))
                    {
                        // ترخيص سنوي
                        string encryptedData = EncryptLicenseData(key, hardwareId, DateTime.Now.AddDays(365));
                        // The license is written before the trial file is removed, so a failure
                        // during deletion leaves the license in place while Activate returns
                        // false.
                        File.WriteAllText(LICENSE_FILE, encryptedData);

                        // حذف ملف الفترة التجريبية
                        if (File.Exists(TRIAL_FILE))
                            File.Delete(TRIAL_FILE);

                        return true;
                    }
                    else
                    {
                        // ترخيص دائم
                        string encryptedData = EncryptLicenseData(key, hardwareId);
                        File.WriteAllText(LICENSE_FILE, encryptedData);

                        // حذف ملف الفترة التجريبية
                        if (File.Exists(TRIAL_FILE))
                            File.Delete(TRIAL_FILE);

                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Reports the remaining trial days without starting the trial: a missing file gives the
        /// full TRIAL_DAYS, an unreadable one gives 0.
        /// </summary>
        public static int GetTrialDaysLeft()
        {
            if (!File.Exists(TRIAL_FILE))
                return TRIAL_DAYS;

            try
            {
                string encryptedData = File.ReadAllText(TRIAL_FILE);
                string saved = DecryptData(encryptedData);
                DateTime trialStart = DateTime.Parse(saved);
                // Truncation counts whole elapsed days: a start 2.7 days ago gives daysUsed 2 and
                // 3 days left; 5.0 days or more clamps to 0.
                int daysUsed = (int)(DateTime.Now - trialStart).TotalDays;
                int daysLeft = TRIAL_DAYS - daysUsed;
                return daysLeft > 0 ? daysLeft : 0;
            }
            catch
            {
                return 0;
            }
        }





        /// <summary>
        /// Builds a machine ID from the machine name and the root of the system directory's drive,
        /// so renaming the machine or moving the system drive changes it.
        /// </summary>
        public static string GetHardwareId()
        {
            try
            {
                string machineName = Environment.MachineName;
                string drive = Path.GetPathRoot(Environment.SystemDirectory);
                string uniqueId = machineName + drive + HARDWARE_SALT;

                using (SHA256 sha256 = SHA256.Create())
                {
                    byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(uniqueId));
                    StringBuilder sb = new StringBuilder();
                    // Ten hash bytes give 20 hex digits, which the return splits into four groups
                    // of five, such as 'A1B2C-3D4E5-F6071-82930'.
                    for (int i = 0; i < 10; i++)
                    {
                        sb.Append(hashBytes[i].ToString("X2"));
                    }
                    string rawId = sb.ToString();
                    return $"{rawId.Substring(0, 5)}-{rawId.Substring(5, 5)}-{rawId.Substring(10, 5)}-{rawId.Substring(15, 5)}";
                }
            }
            catch
            {
                // An int has at most 8 hex digits, so padding to 10 gives two leading zeros; the
                // two fixed trailing groups keep the same four-group shape.
                string fallback = Math.Abs(Environment.MachineName.GetHashCode()).ToString("X10");
                return fallback.Substring(0, 5) + "-" + fallback.Substring(5, 5) + "-FFFF-FFFF";
            }
        }

        // توليد مفتاح التفعيل للمطور (موسع لتكون المفاتيح فريدة لكل جهاز)
        public static string GenerateActivationKey()
        {
            // Returns the same key each time on a given machine, since GenerateHardwareKey hashes
            // no date.
            string hardwareId = GetHardwareId();
            return GenerateHardwareKey(hardwareId);
        }



        // توليد مفتاح دائم مرتبط بالجهاز الحالي
        public static string GenerateHardwareKey(string hardwareId)
        {
            // الصيغة الثابتة: Hardware ID + Secret Key
            string input = hardwareId + SECRET_KEY;

            // Deterministic for a given hardware ID, so a stored key of this kind keeps matching
            // in ValidateLicense on every later start.
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                return FormatKey(hash);
            }
        }

        private static string GenerateLegacyHardwareKey(string hardwareId)
        {
            // The local date is part of the hash, so the key matches only when it is validated on
            // the same calendar day it was generated.
            string today = DateTime.Now.ToString("yyyyMMdd");
            string input = $"{hardwareId}{SECRET_KEY}{today}";
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                return FormatKey(hash);
            }
        }

        // تفعيل فوري بمفتاح الجهاز الحالي
        public static bool ActivatePermanent()
        {
            try
            {
                // Produces an 'FF' key, so Activate takes its permanent branch and writes a record
                // without expiry.
                string hwId = GetHardwareId();
                string key = GenerateHardwareKey(hwId);
                return Activate(key);
            }
            catch { return false; }
        }

        /// <summary>
        /// Hashes no hardware ID, only the constant and the current year, so every machine computes
        /// the same key within a calendar year and a different one once the year changes.
        /// </summary>
        public static string GenerateUniversalKey()
        {
            string input = $"{SECRET_KEY}-UNIVERSAL-{DateTime.Now.ToString("yyyy")}";

            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                return FormatKey(hash);
            }
        }

        // توليد مفتاح تجريبي مقيد بالفترة التجريبية (للمطور فقط)
        public static string GenerateTrialKey(string hardwareId, int days = TRIAL_DAYS)
        {
            // نضيف مفتاح خاص للتجربة
            string input = $"{hardwareId}{SECRET_KEY}TRIAL{days}DAYS{DateTime.Now.ToString("yyyyMMdd")}";

            // The day count is hashed in, and ValidateKey regenerates trial keys only with the
            // default TRIAL_DAYS, so a key made with another days value never validates; the date
            // likewise limits matching to the day of generation.
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                return FormatKey(hash, "TRIAL");
            }
        }

        // توليد مفتاح سنوي مرتبط بعتاد الجهاز
        private static string GenerateAnnualKey(string hardwareId)
        {
            // نضيف مفتاح خاص للسنة
            string input = $"{hardwareId}{SECRET_KEY}ANNUAL{DateTime.Now.ToString("yyyy")}{DateTime.Now.ToString("yyyyMMdd")}";

            // Both the year and the full date are hashed, so the key matches only on the day it
            // was generated; its 'ANNUAL' prefix selects the 365-day branch in Activate.
            using (SHA256 sha256 = SHA256.Create())
            {
                byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(input));
                return FormatKey(hash, "ANNUAL");
            }
        }

        /// <summary>
        /// Returns true on the first variant below that equals the key and false for null or empty
        /// input. The comparison is exact and case-sensitive, so lower-case letters or surrounding
        /// spaces cause rejection. ValidateLicense passes the saved hardware ID, Activate the
        /// current one.
        /// </summary>
        public static bool ValidateKey(string key, string hardwareId)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(hardwareId))
                return false;

            // 1. التحقق من المفتاح الجديد (الثابت)
            string hardwareKey = GenerateHardwareKey(hardwareId);
            if (key == hardwareKey) return true;

            // 2. التحقق من المفتاح القديم (التوافق مع الإصدارات السابقة أثناء الترحيل)
            string legacyKey = GenerateLegacyHardwareKey(hardwareId);
            if (key == legacyKey) return true;

            // 2.5. التحقق من المفتاح العالمي (للتفعيل السريع)
            string universalKey = GenerateUniversalKey();
            if (key == universalKey) return true;

            // 3. التحقق من مفتاح تجريبي (للمطور)
            string trialKey = GenerateTrialKey(hardwareId);
            if (key == trialKey) return true;

            // 4. التحقق من مفتاح سنوي مرتبط بعتاد الجهاز
            string annualKey = GenerateAnnualKey(hardwareId);
            if (key == annualKey) return true;

            return false;
        }

        /// <summary>
        /// Appends the first 16 hash bytes as uppercase hex after the prefix, with a dash after
        /// every second byte except the last: eight groups of four digits, such as
        /// 'FF1A2B-3C4D-...-7E8F', 41 characters with 'FF'. The prefix joins the first group
        /// without a dash, and Activate tells key kinds apart by it.
        /// </summary>
        private static string FormatKey(byte[] hash, string prefix = "FF")
        {
            StringBuilder sb = new StringBuilder(prefix);
            for (int i = 0; i < 16; i++)
            {
                sb.Append(hash[i].ToString("X2"));
                if ((i + 1) % 2 == 0 && i < 15)
                    sb.Append("-");
            }
            return sb.ToString();
        }

        /// <summary>
        /// A missing file is taken as a first run and starts the trial now. A start time later than
        /// the clock, or a file that cannot be read, decrypted or parsed, reports TrialExpired.
        /// </summary>
        private static LicenseStatus CheckTrialStatus()
        {
            if (!File.Exists(TRIAL_FILE))
            {
                // أول تشغيل - بدء الفترة التجريبية
                SaveTrialInfo(DateTime.Now);
                return LicenseStatus.TrialActive;
            }

            try
            {
                string encryptedData = File.ReadAllText(TRIAL_FILE);
                string saved = DecryptData(encryptedData);
                DateTime trialStart = DateTime.Parse(saved);
                int daysUsed = (int)(DateTime.Now - trialStart).TotalDays;

                // التحقق من وجود تحايل
                if (DateTime.Now < trialStart)
                    return LicenseStatus.TrialExpired;

                // With TRIAL_DAYS at 5, 4.9 elapsed days truncates to 4 and is still active, while
                // 5.0 days is expired.
                if (daysUsed < TRIAL_DAYS)
                    return LicenseStatus.TrialActive;
                else
                    return LicenseStatus.TrialExpired;
            }
            catch
            {
                return LicenseStatus.TrialExpired;
            }
        }

        private static void SaveTrialInfo(DateTime startDate)
        {
            try
            {
                // The 'o' round-trip format is what DateTime.Parse reads back in GetTrialDaysLeft
                // and CheckTrialStatus. Errors are swallowed, so callers cannot tell whether the
                // start time was stored.
                string data = startDate.ToString("o");
                string encryptedData = EncryptData(data);
                File.WriteAllText(TRIAL_FILE, encryptedData);
                File.SetAttributes(TRIAL_FILE, FileAttributes.Hidden | FileAttributes.System);
            }
            catch { }
        }

        /// <summary>
        /// Expects 'key|hardwareId|timestamp' with an optional fourth expiry field, and the saved
        /// ID must equal this machine's current ID as a string.
        /// </summary>
        private static bool ValidateLicense(string licenseData)
        {
            try
            {
                string decryptedData = DecryptLicenseData(licenseData);
                string[] parts = decryptedData.Split('|');

                // الصيغة: key|hardwareId|timestamp| [expirationDate]
                if (parts.Length < 3)
                    return false;

                string key = parts[0];
                string savedHardwareId = parts[1];
                string timestamp = parts[2];

                string currentHardwareId = GetHardwareId();

                // التحقق من تطابق عتاد الجهاز
                if (savedHardwareId != currentHardwareId)
                    return false;

                // التحقق من انتهاء الصلاحية (إذا وجد المكون الرابع)
                if (parts.Length >= 4)
                {
                    // An expiry that does not parse as yyyyMMddHHmmss is ignored and the record
                    // counts as permanent; a past expiry deletes the file here, so CheckLicense's
                    // own delete finds nothing.
                    if (DateTime.TryParseExact(parts[3], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out DateTime expiration))
                    {
                        if (DateTime.Now > expiration)
                        {
                            // الترخيص منتهي
                            if (File.Exists(LICENSE_FILE))
                                File.Delete(LICENSE_FILE);
                            return false;
                        }
                    }
                }

                // The key is checked against the ID stored in the record, which by now equals the
                // current one.
                return ValidateKey(key, savedHardwareId);
            }
            catch
            {
                return false;
            }
        }

        private static string EncryptLicenseData(string key, string hardwareId)
        {
            // Timestamps use yyyyMMddHHmmss, the same format ValidateLicense and GetLicenseInfo
            // parse for the expiry.
            string data = $"{key}|{hardwareId}|{DateTime.Now.ToString("yyyyMMddHHmmss")}";
            return EncryptData(data);
        }

        private static string EncryptLicenseData(string key, string hardwareId, DateTime expirationDate)
        {
            string data = $"{key}|{hardwareId}|{DateTime.Now.ToString("yyyyMMddHHmmss")}|{expirationDate.ToString("yyyyMMddHHmmss")}";
            return EncryptData(data);
        }

        /// <summary>
        /// Reads the record without checking hardware or key, so it reports only what the file
        /// says. Annual days are truncated and go negative once the expiry has passed; a missing
        /// expiry reports 'Permanent' with -1, and a missing or unreadable file reports 'Invalid'
        /// with 0.
        /// </summary>
        public static (string licenseType, int daysLeft) GetLicenseInfo()
        {
            if (!File.Exists(LICENSE_FILE))
                return ("Invalid", 0);

            try
            {
                string encryptedData = File.ReadAllText(LICENSE_FILE);
                string decryptedData = DecryptLicenseData(encryptedData);
                string[] parts = decryptedData.Split('|');

                if (parts.Length >= 4 && DateTime.TryParseExact(parts[3], "yyyyMMddHHmmss", null,
                    System.Globalization.DateTimeStyles.None, out DateTime expiration))
                {
                    // ترخيص سنوي
                    int daysLeft = (int)(expiration - DateTime.Now).TotalDays;
                    return ("Annual", daysLeft);
                }
                else
                {
                    // ترخيص دائم
                    return ("Permanent", -1);
                }
            }
            catch
            {
                return ("Invalid", 0);
            }
        }

        private static string DecryptLicenseData(string encryptedData)
        {
            return DecryptData(encryptedData);
        }

        /// <summary>
        /// Aes.Create defaults to CBC mode with PKCS7 padding; the text goes through a StreamWriter
        /// as UTF-8 with no byte order mark and comes back as Base64.
        /// </summary>
        private static string EncryptData(string data)
        {
            byte[] key = Encoding.UTF8.GetBytes(SECRET.Substring(0, 16));
            byte[] iv = new byte[16];

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    using (StreamWriter writer = new StreamWriter(cs))
                    {
                        writer.Write(data);
                    }
                    // Read only after the writer and CryptoStream are disposed, since disposing
                    // flushes the final padded block into the memory stream.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Reverses EncryptData; bad Base64, a different key or damaged padding throw, and each
        /// caller wraps the call in a try and maps that to its own failure result.
        /// </summary>
        private static string DecryptData(string encryptedData)
        {
            byte[] key = Encoding.UTF8.GetBytes(SECRET.Substring(0, 16));
            byte[] iv = new byte[16];
            byte[] buffer = Convert.FromBase64String(encryptedData);

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream ms = new MemoryStream(buffer))
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                using (StreamReader reader = new StreamReader(cs))
                {
                    return reader.ReadToEnd();
                }
            }
        }


    }
}
