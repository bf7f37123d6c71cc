/*
 * Checks a GitHub releases endpoint for a newer build and installs it. The check reads the running
 * version, fetches the latest release JSON, picks the first .zip or .exe asset and compares
 * versions. It returns all findings, including errors, in an UpdateInfo instead of throwing.
 * Applying an update takes that UpdateInfo: with no asset it opens the release page. Otherwise it
 * downloads the asset into a fresh temp folder while reporting progress. It then either runs the
 * installer or copies the extracted archive over the application folder through a batch script,
 * and in both cases it ends the current process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using System.Windows.Forms;

namespace FastFoodSystem.BLL.Services
{
    /// <summary>
    /// Holds the result of an update check. ErrorMessage is non-empty only when the check failed,
    /// and the asset fields stay empty when no .zip or .exe asset was found.
    /// </summary>
    public class UpdateInfo
    {
        public bool IsUpdateAvailable { get; set; }
        public string CurrentVersion { get; set; } = "1.2.0";
        public string LatestVersion { get; set; } = "";
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        public string ReleaseUrl { get; set; } = "";
        public string DownloadUrl { get; set; } = "";
        public string AssetName { get; set; } = "";
        public long AssetSize { get; set; }
        public string ErrorMessage { get; set; } = "";
    }

    public static class UpdateService
    {
        public const string GitHubRepoOwner = "ixbenia";
        public const string GitHubRepoName = "FastFood";
        public const string ReleasesApiUrl = "https://api.github.com/repos/ixbenia/FastFood/releases/latest";
        public const string ReleasesPageUrl = "https://github.com/ixbenia/FastFood/releases";

        /// <summary>
        /// Returns the product version without build metadata. An empty value or any exception
        /// gives the constant below instead. A plus sign at position 0 is not stripped, because the
        /// test requires an index above zero.
        /// </summary>
        public static string GetCurrentVersion()
        {
            try
            {
                string ver = Application.ProductVersion;
                if (!string.IsNullOrEmpty(ver))
                {
                    // Strip any git commit hashes (e.g. 1.2.0+abc123d -> 1.2.0)
                    int plusIndex = ver.IndexOf('+');
                    if (plusIndex > 0)
                    {
                        ver = ver.Substring(0, plusIndex);
                    }
                    return ver.Trim();
                }
            }
            catch { }
            return "1.2.0"; // Fallback
        }

        public static async Task<UpdateInfo> CheckForUpdateAsync(CancellationToken cancellationToken = default)
        {
            string currentVersion = GetCurrentVersion();
            UpdateInfo info = new UpdateInfo
            {
                CurrentVersion = currentVersion,
                ReleaseUrl = ReleasesPageUrl
            };

            try
            {
                using var httpClient = new HttpClient();
                // The short timeout keeps a slow network from stalling the check for HttpClient's
                // default of 100 seconds.
                httpClient.Timeout = TimeSpan.FromSeconds(15);
                // The GitHub API rejects requests that have no User-Agent header.
                httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("FastFoodSystem-AutoUpdater/1.2");
                httpClient.DefaultRequestHeaders.Accept.ParseAdd("application/vnd.github.v3+json");

                // When the FASTFOOD_RELEASES_URL environment variable is set, it replaces the
                // built-in endpoint.
                using var response = await httpClient.GetAsync(Environment.GetEnvironmentVariable("FASTFOOD_RELEASES_URL") ?? ReleasesApiUrl, cancellationToken);
                // A 404 means the repository has no published release yet, which is reported as up
                // to date rather than as an error.
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    info.IsUpdateAvailable = false;
                    info.LatestVersion = currentVersion;
                    info.Description = "لا توجد إصدارات منشورة بعد على مستودع GitHub.";
                    return info;
                }

                // Any other non-success status throws and ends up in ErrorMessage through the
                // catch below.
                response.EnsureSuccessStatusCode();

                string jsonString = await response.Content.ReadAsStringAsync();
                using var doc = JsonDocument.Parse(jsonString);
                var root = doc.RootElement;

                // Missing or null fields become empty strings, except the page link, which falls
                // back to the releases page.
                string tagName = root.TryGetProperty("tag_name", out var tag) ? (tag.GetString() ?? "") : "";
                string releaseName = root.TryGetProperty("name", out var name) ? (name.GetString() ?? "") : "";
                string releaseBody = root.TryGetProperty("body", out var body) ? (body.GetString() ?? "") : "";
                string htmlUrl = root.TryGetProperty("html_url", out var html) ? (html.GetString() ?? "") : ReleasesPageUrl;

                // A leading v is removed, so the tag v1.3.0 gives 1.3.0.
                info.LatestVersion = tagName.TrimStart('v', 'V');
                info.Title = string.IsNullOrWhiteSpace(releaseName) ? $"الإصدار {tagName}" : releaseName;
                info.Description = releaseBody;
                info.ReleaseUrl = htmlUrl;

                if (root.TryGetProperty("assets", out var assets) && assets.ValueKind == JsonValueKind.Array)
                {
                    foreach (var asset in assets.EnumerateArray())
                    {
                        string assetName = asset.TryGetProperty("name", out var aName) ? (aName.GetString() ?? "") : "";
                        string downloadUrl = asset.TryGetProperty("browser_download_url", out var aUrl) ? (aUrl.GetString() ?? "") : "";
                        long assetSize = asset.TryGetProperty("size", out var aSize) ? aSize.GetInt64() : 0;

                        // Assets are taken in the order the JSON lists them, and the first .zip or
                        // .exe wins. A size that is not a number makes GetInt64 throw, which the
                        // outer catch turns into an error result.
                        if (assetName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ||
                            assetName.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                        {
                            info.AssetName = assetName;
                            info.DownloadUrl = downloadUrl;
                            info.AssetSize = assetSize;
                            break;
                        }
                    }
                }

                // If the release has no tag, the latest version is empty and IsNewer returns
                // false.
                info.IsUpdateAvailable = IsNewer(info.LatestVersion, currentVersion);
            }
            catch (Exception ex)
            {
                // Network, timeout, cancellation and JSON failures all land here instead of
                // reaching the caller.
                info.ErrorMessage = ex.Message;
                info.IsUpdateAvailable = false;
            }

            return info;
        }

        /// <summary>
        /// Compares numerically when both sides parse as a Version, so 1.10.0 beats 1.9.0. In that
        /// comparison 1.2 counts as older than 1.2.0, because a missing build part sorts lower.
        /// Otherwise it falls back to an ordinal string comparison, where 1.10-beta against 1.9
        /// compares '1' with '9' and returns false.
        /// </summary>
        public static bool IsNewer(string latestVersionStr, string currentVersionStr)
        {
            if (string.IsNullOrWhiteSpace(latestVersionStr)) return false;

            string v1 = latestVersionStr.Trim().TrimStart('v', 'V');
            string v2 = currentVersionStr.Trim().TrimStart('v', 'V');

            if (Version.TryParse(v1, out Version? parsed1) && Version.TryParse(v2, out Version? parsed2))
            {
                return parsed1 > parsed2;
            }
            return string.Compare(v1, v2, StringComparison.OrdinalIgnoreCase) > 0;
        }

        public static async Task DownloadAndApplyUpdateAsync(
            UpdateInfo update,
            IProgress<int>? progress,
            CancellationToken cancellationToken = default)
        {
            // Without a direct asset, the release page opens in the default browser and nothing is
            // downloaded.
            if (string.IsNullOrEmpty(update.DownloadUrl))
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = update.ReleaseUrl,
                    UseShellExecute = true
                });
                return;
            }

            // A GUID-named folder keeps each run's download separate from earlier runs.
            string tempDir = Path.Combine(Path.GetTempPath(), "FastFoodUpdate_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempDir);
            string downloadedFile = Path.Combine(tempDir, update.AssetName);

            // Download file with progress
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.UserAgent.ParseAdd("FastFoodSystem-AutoUpdater/1.2");
                // Reading only the headers first lets the body stream to disk in 8 KB chunks
                // instead of being buffered in memory.
                using var response = await httpClient.GetAsync(update.DownloadUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                response.EnsureSuccessStatusCode();

                var totalBytes = response.Content.Headers.ContentLength;

                using var contentStream = await response.Content.ReadAsStreamAsync();
                using var fileStream = new FileStream(downloadedFile, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true);

                var buffer = new byte[8192];
                long totalRead = 0;
                int read;
                while ((read = await contentStream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                {
                    await fileStream.WriteAsync(buffer, 0, read, cancellationToken);
                    totalRead += read;

                    if (totalBytes.HasValue && totalBytes.Value > 0)
                    {
                        // Reports an integer percentage of the declared length; for example, 4096
                        // of 8192 bytes reports 50. With no Content-Length, only the final 100 is
                        // reported.
                        int pct = (int)((totalRead * 100) / totalBytes.Value);
                        progress?.Report(pct);
                    }
                }
            }

            // The file stream is closed when the block above ends, which must happen before the
            // file is extracted or run.
            progress?.Report(100);

            // Apply update
            string currentDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            // This is the path the batch script uses to restart the application. It falls back to
            // FastFoodSystem.exe in the base folder when the module name is unavailable.
            string mainExe = Process.GetCurrentProcess().MainModule?.FileName ?? Path.Combine(currentDir, "FastFoodSystem.exe");
            int myPid = Process.GetCurrentProcess().Id;

            if (downloadedFile.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            {
                // Direct installer
                Process.Start(new ProcessStartInfo
                {
                    FileName = downloadedFile,
                    UseShellExecute = true
                });
                // The process exits immediately after starting the installer, which frees the
                // application's files for it.
                Environment.Exit(0);
            }
            else if (downloadedFile.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                string extractDir = Path.Combine(tempDir, "extracted");
                Directory.CreateDirectory(extractDir);
                ZipFile.ExtractToDirectory(downloadedFile, extractDir);

                string[] dirs = Directory.GetDirectories(extractDir);
                string[] files = Directory.GetFiles(extractDir);
                string sourceDir = extractDir;
                // When an archive wraps everything in one top-level folder, the copy starts inside
                // that folder, so the files land directly in the application folder.
                if (files.Length == 0 && dirs.Length == 1)
                {
                    sourceDir = dirs[0];
                }

                // Write a self-updating batch script
                string batchPath = Path.Combine(tempDir, "updater.bat");
                // The script waits, force-ends this process by its id, and copies every file and
                // subfolder over the application folder with overwrite. It then restarts the main
                // executable and finally deletes the temp folder, including the script itself.
                // Code page 65001 lets its UTF-8 messages display.
                string batchContent = $"@echo off\nchcp 65001 > nul\necho جاري تحديث نظام FastFood... يرجى الانتظار\ntimeout /t 2 /nobreak > nul\ntaskkill /F /PID {myPid} > nul 2>&1\ntimeout /t 1 /nobreak > nul\nxcopy \"{sourceDir}\\*\" \"{currentDir}\\\" /Y /E /H /C /I /Q > nul\necho تم التحديث بنجاح! جاري تشغيل البرنامج...\nstart \"\" \"{mainExe}\"\ntimeout /t 2 /nobreak > nul\nrd /s /q \"{tempDir}\"\n";
                File.WriteAllText(batchPath, batchContent, Encoding.UTF8);

                Process.Start(new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/c \"" + batchPath + "\"",
                    CreateNoWindow = true,
                    UseShellExecute = true
                });
                // This process must be gone before the script's copy step, so it exits at once.
                Environment.Exit(0);
            }
        }
    }
}
