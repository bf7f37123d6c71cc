/*
 * Locates a bundled MySQL server executable and controls it either as a Windows service, through
 * elevated commands, or as a plain child process. Every operation that needs the executable
 * resolves it through the same three-location search. Service install and removal pass switches to
 * that executable, while service start and stop go through the net command. Elevated commands
 * block until they finish and turn a non-zero exit code into an exception. The direct start and
 * stop methods work by process name, so they see any mysqld process on the machine, not only one
 * started here.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace FastFoodSystem.BLL.Services
{
    public class LocalServerService
    {
        private const string MysqlFolderName = "mysql";
        private const string MysqlExePath = @"bin\mysqld.exe";
        private const string ServiceName = "MySQL_FastFood";

        /// <summary>
        /// Checks in order: the folder beside the executable, then the current working directory,
        /// then three levels above the startup folder. For example, a startup folder of C:\App
        /// first gives C:\App\mysql\bin\mysqld.exe.
        /// </summary>
        public string GetMysqlPath()
        {
            // 1. Try direct in StartupPath
            string startupPath = Path.Combine(Application.StartupPath, MysqlFolderName, MysqlExePath);
            if (File.Exists(startupPath)) return startupPath;

            // 2. Try relative to Current Directory
            string workingDirPath = Path.Combine(Directory.GetCurrentDirectory(), MysqlFolderName, MysqlExePath);
            if (File.Exists(workingDirPath)) return workingDirPath;

            // 3. Try developer root (bin\Debug\net10.0-windows -> ../../.. -> root)
            string projectRootPath = Path.GetFullPath(Path.Combine(Application.StartupPath, @"..\..\..", MysqlFolderName, MysqlExePath));
            if (File.Exists(projectRootPath)) return projectRootPath;

            // Returning the first path lets the callers' existence checks raise a not-found error.
            return startupPath; // Default return 1st option even if not exists to catch error
        }

        public bool IsServiceInstalled()
        {
            // The name match is exact and case-sensitive.
            return ServiceController.GetServices().Any(s => s.ServiceName == ServiceName);
        }

        public string GetServiceStatus()
        {
            try
            {
                using (ServiceController sc = new ServiceController(ServiceName))
                {
                    // Creating the controller succeeds for any name; reading Status is what fails
                    // for a missing service. Any failure here is reported as not installed.
                    return sc.Status.ToString();
                }
            }
            catch
            {
                return "Not Installed";
            }
        }

        public void InstallService()
        {
            string exe = GetMysqlPath();
            if (!File.Exists(exe)) throw new FileNotFoundException("MySQL path not found");

            // Install Service
            RunCommand(exe, $"--install {ServiceName}");
        }

        public void UninstallService()
        {
            string exe = GetMysqlPath();
            // Stop failures are ignored, for example when the service is already stopped, so the
            // removal still runs.
            try { StopService(); } catch { }
            RunCommand(exe, $"--remove {ServiceName}");
        }

        public void StartWindowsService()
        {
            RunCommand("net", $"start {ServiceName}");
        }

        public void StopService()
        {
            RunCommand("net", $"stop {ServiceName}");
        }

        private void RunCommand(string exe, string args)
        {
            // The runas verb requires shell execution and asks for elevation; if the user
            // declines, Process.Start throws.
            var psi = new ProcessStartInfo
            {
                FileName = exe,
                Arguments = args,
                UseShellExecute = true,
                Verb = "runas", // Elevation
                WindowStyle = ProcessWindowStyle.Hidden
            };
            using (var p = Process.Start(psi))
            {
                // Blocks the caller until the command ends.
                p.WaitForExit();
                if (p.ExitCode != 0) throw new Exception($"فشل تنفيذ الأمر: {exe} {args} (Exit Code: {p.ExitCode})");
            }
        }

        public bool IsMysqlAvailable()
        {
            return File.Exists(GetMysqlPath());
        }

        public void StartServer()
        {
            try
            {
                // The working directory is set two levels above the executable, which is the mysql
                // folder itself, because the executable sits in its bin subfolder.
                string exe = GetMysqlPath();
                if (!File.Exists(exe)) throw new FileNotFoundException("لم يتم العثور على ملف السيرفر في أي من المسارات المتوقعة.");

                // Check if already running
                if (Process.GetProcessesByName("mysqld").Length > 0)
                {
                    // Returns quietly when any mysqld process is running, whether or not it came
                    // from this executable.
                    return; // Already running
                }

                // Standard Startup
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = exe,
                    Arguments = "--console",
                    UseShellExecute = false,
                    CreateNoWindow = false,
                    WindowStyle = ProcessWindowStyle.Normal,
                    WorkingDirectory = Path.GetDirectoryName(Path.GetDirectoryName(exe))
                };

                using Process p = Process.Start(startInfo);
                
                // The two-second wait gives a server that fails at startup time to exit, for
                // example when another server is already running, so the failure can be reported.
                // Disposing the handle afterwards does not stop the server.
                Thread.Sleep(2000);
                if (p.HasExited)
                {
                     throw new Exception($"عملية السيرفر بدأت ولكنها توقفت فوراً (Exit Code: {p.ExitCode}).\nتأكد من وجود ملفات msvcr100.dll أو غيرها، وتأكد من عدم وجود سيرفر آخر يعمل.");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the not-found case, is rethrown as a plain Exception
                // that carries only the message, so callers cannot tell the causes apart by type.
                throw new Exception("فشل تشغيل السيرفر المحلي: " + ex.Message);
            }
        }

         public void StopServer()
         {
            try
            {
                foreach (var p in Process.GetProcessesByName("mysqld"))
                {
                    // Kills every accessible mysqld process and waits for each one to end before
                    // moving to the next.
                    p.Kill();
                    p.WaitForExit();
                    p.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("فشل إيقاف السيرفر المحلي: " + ex.Message);
            }
        }
    }
}
