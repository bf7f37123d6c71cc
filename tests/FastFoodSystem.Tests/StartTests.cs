/*
 * Runs the program's real start, Program.Main, found by reflection, inside a fresh temporary
 * working folder and drives its start-up screens through Ui: database setup, licence activation,
 * login and the main window. Start installs the Ui callbacks that skip the splash and continue a
 * running trial, hands the remaining dialogs to each test's onDialog and the main window to its
 * main action, then rethrows any assertion they raised once Main has returned. The tests share the
 * "db" fixture's database, and those that drop it, change DatabaseHelper's connection string or
 * change root's password restore them in finally blocks. The last test starts a separate driver
 * process instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using FastFoodSystem.BLL.Managers;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Forms;
using Xunit;

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Joins the fixture that builds fastfood_db once; with parallelization disabled for the
    /// assembly, these tests never overlap while changing the process-wide working directory and
    /// DatabaseHelper's static connection string.
    /// </summary>
    [Collection("db")]
    public class StartTests
    {
        /// <summary>
        /// Program.Main and LicenseManager.SaveTrialInfo are non-public static members, so they are
        /// reached through reflection with these flags.
        /// </summary>
        const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// Guid in "N" format gives 32 hex digits, so every call gets an empty folder in which
        /// db_config.txt and the licence files do not exist yet.
        /// </summary>
        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ffs-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs the program's start (Program.Main) in a new working folder, where the licence files and
        /// db_config.txt go; before runs there first. The splash is closed at once and a running trial
        /// continued; onDialog meets the other dialogs and main the main window, which is then closed.
        /// An assertion failing in either is thrown here. Returns the db_config.txt saved, if any.
        /// </summary>
        static string Start(Ui ui, Func<Form, bool> onDialog, Action<MainForm> main = null, Action before = null)
        {
            // Callbacks run from Ui's timer tick or a BeginInvoke, so an exception thrown there
            // would not come out of Main; it is kept here and rethrown after Main returns, and a
            // later failure replaces an earlier one.
            Exception failed = null;
            ui.OnDialog = f =>
            {
                // An ActivationForm whose btnTrial is enabled (trial still running) is handled
                // here and closed; when the button is disabled, as after an expired trial, the
                // form reaches onDialog instead.
                var trial = f is ActivationForm ? Ui.Get<Button>(f, "btnTrial") : null;
                // Returning false makes Ui cancel the splash at once.
                if (f is SplashForm) return false;
                if (trial != null && trial.Enabled) return Then(f, () => Ui.Click(trial));
                // A handler that throws still returns false, so the dialog is cancelled and the
                // start can finish before the failure is rethrown.
                try { return onDialog(f); } catch (Exception ex) { failed = ex; return false; }
            };
            // Setting OnForm makes Ui also pass visible non-modal top-level forms here; tests that
            // give no main must never reach the main window, because calling a null main throws
            // and is reported as a failure.
            ui.OnForm = f =>
            {
                try { main((MainForm)f); } catch (Exception ex) { failed = ex; }
                // Closing the main window lets the program's message loop end so Main can return.
                f.Close();
            };
            // The runner's own working directory is kept so the finally block restores it even if
            // Main throws.
            string old = Directory.GetCurrentDirectory(), dir = NewFolder();
            try
            {
                Directory.SetCurrentDirectory(dir);
                // Runs after the switch, so anything it writes, such as a trial record, lands in
                // the new folder that Main will read.
                before?.Invoke();
                // Invoke with null arguments needs a parameterless Main; exceptions from Main
                // itself arrive wrapped in TargetInvocationException.
                typeof(MainForm).Assembly.GetType("FastFoodSystem.Program").GetMethod("Main", Static).Invoke(null, null);
            }
            finally { Directory.SetCurrentDirectory(old); }
            // ExceptionDispatchInfo keeps the original stack trace, so a failing assertion reads
            // as thrown in the callback.
            if (failed != null) ExceptionDispatchInfo.Capture(failed).Throw();
            // The config is read before the folder is deleted; null means the start saved none.
            string config = Path.Combine(dir, "db_config.txt"), saved = File.Exists(config) ? File.ReadAllText(config) : null;
            Directory.Delete(dir, true);
            return saved;
        }

        /// <summary>Runs a dialog's steps after OnDialog, then closes it (cancelled, unless they closed it), so
        /// a dialog that stays does not hold the start.</summary>
        static bool Then(Form f, Action steps) => Ui.Later(f, () => { steps(); f.Close(); });

        /// <summary>
        /// The fields are filled at once, but the click is deferred through Then so a message box
        /// the login opens is met by Ui's timer; returns true.
        /// </summary>
        static bool LogIn(Form f, string user, string password)
        {
            Ui.Get<TextBox>(f, "txtUsername").Text = user;
            Ui.Get<TextBox>(f, "txtPassword").Text = password;
            return Then(f, () => Ui.Click(Ui.Get<Button>(f, "btnLogin")));
        }

        /// <summary>
        /// The name is the role plus 8 hex digits, for example "Manager" plus "3f9a1c2e", so it is
        /// unique in the shared database; the password "pw" is hashed by the same service that
        /// checks logins.
        /// </summary>
        static string NewUser(string role, string barcode = null)
        {
            string name = role + Guid.NewGuid().ToString("N").Substring(0, 8);
            new UserRepository().AddUser(new User { Username = name, PasswordHash = new AuthenticationService().HashPassword("pw"), FullName = name, Role = role, IsActive = true, Barcode = barcode });
            return name;
        }

        /// <summary>The main window's visible sidebar buttons but the exit (logout).</summary>
        static List<Button> Sidebar(MainForm m) =>
            Ui.Get<Panel>(m, "pnlSidebar").Controls.OfType<Button>().Where(b => b.Visible && b.Name != "btnExit").ToList();

        /// <summary>
        /// Single throws unless the content panel holds exactly one control, so it also checks that
        /// exactly one screen is shown; it returns a type name such as "PosForm".
        /// </summary>
        static string Screen(MainForm m) => Ui.Get<Panel>(m, "pnlContent").Controls.Cast<Control>().Single().GetType().Name;

        [Fact]
        public void FirstStartSetsUpTheDatabaseStartsTheTrialAndAdminOpensEveryScreen()
        {
            // Restored in finally so later tests reach the database that SetupForm rebuilds.
            string saved = DatabaseHelper.ConnectionString;
            // Dropping the fixture's database forces the program to behave as on a first
            // installation, and btnCreateDb below must build it again.
            DatabaseHelper.ExecuteNonQuery("DROP DATABASE fastfood_db");
            DatabaseHelper.SetConnectionStringDirect(null); // read from db_config.txt again, as at a first start
            var screens = new List<string>();
            using (var ui = new Ui())
            {
                try
                {
                    string config = Start(ui, f =>
                    {
                        // Splash and activation are handled in Start, so any dialog other than the
                        // login here is the SetupForm.
                        if (f is LoginForm) return LogIn(f, "admin", "admin123");
                        Ui.Get<TextBox>(f, "txtDbPassword").Text = TestDatabase.Password;
                        // Create and save run in one deferred step; each opens a message box, and
                        // both are recorded in this order.
                        return Then(f, () => { Ui.Click(Ui.Get<Button>(f, "btnCreateDb")); Ui.Click(Ui.Get<Button>(f, "btnSave")); });
                    }, m =>
                    {
                        foreach (var b in Sidebar(m))
                        {
                            // The screen shown before the click; if it is not disposed after the
                            // click, the entry ends in " kept".
                            var before = Ui.Get<Panel>(m, "pnlContent").Controls[0];
                            Ui.Click(b);
                            // Entries look like "btnPOS:PosForm".
                            screens.Add(b.Name + ":" + Screen(m) + (before.IsDisposed ? "" : " kept"));
                        }
                    });
                    // Dialogs holds only non-message-box modal forms, in the order they opened,
                    // including the splash that Start cancelled.
                    Assert.Equal(new[] { typeof(SplashForm), typeof(SetupForm), typeof(ActivationForm), typeof(LoginForm) }, ui.Dialogs.Select(d => d.GetType()));
                    Assert.Equal($"Server=localhost;Port=3306;Database=fastfood_db;Uid=root;Pwd={TestDatabase.Password};Charset=utf8mb4;", config);
                    // Dialogs[2] is the ActivationForm, read after the trial was continued.
                    Assert.Equal("⏳ فترة تجريبية نشطة: متبقي 5 أيام", Ui.Get<Label>(ui.Dialogs[2], "lblStatus").Text);
                    Assert.Equal(new[] { "تم إنشاء قاعدة البيانات بنجاح!", "تم حفظ الإعدادات بنجاح. سيتم تشغيل البرنامج." }, ui.Messages);
                }
                finally { DatabaseHelper.SetConnectionStringDirect(saved); }
            }
            // Sorted ordinally so sidebar layout order does not matter; none of the 16 entries
            // ends in " kept", so every screen disposed the one it replaced.
            Assert.Equal("btnCategories:CategoryForm btnCustomers:CustomerForm btnDashboard:DashboardForm btnDelivery:DeliveryManagementForm " +
                "btnExpenses:ExpenseForm btnLoyalty:LoyaltyManagementForm btnPOS:PosForm btnProducts:ProductForm btnPurchases:PurchaseForm " +
                "btnReports:ReportForm btnRoles:RoleForm btnSettings:SettingsForm btnStock:StockForm btnSuppliers:SupplierForm " +
                "btnTables:TableManagementForm btnUsers:UserForm", string.Join(" ", screens.OrderBy(s => s, StringComparer.Ordinal)));
        }

        [Fact]
        public void ManagerSeesOnlyTheManagersButtons()
        {
            // The user is created before the start, since the database persists across starts
            // while the licence files do not.
            string manager = NewUser("Manager");
            string shown = null;
            using (var ui = new Ui())
                Start(ui, f => LogIn(f, manager, "pw"), m => shown = string.Join(" ", Sidebar(m).Select(b => b.Name).OrderBy(n => n, StringComparer.Ordinal)));
            // Ten buttons, taken from the Manager role's permissions in the rebuilt database.
            Assert.Equal("btnCategories btnCustomers btnDashboard btnExpenses btnPOS btnProducts btnPurchases btnReports btnStock btnSuppliers", shown);
        }

        [Fact]
        public void UserWithoutDashboardPosAndUsersStartsOnNoScreen()
        {
            // The Storekeeper role's permissions are saved as ViewStock alone and reloaded into
            // PermissionManager before the start.
            new PermissionRepository().SavePermissions("Storekeeper", new List<string> { "ViewStock" });
            FastFoodSystem.BLL.PermissionManager.LoadPermissions();
            string keeper = NewUser("Storekeeper"), shown = null;
            using (var ui = new Ui())
                Start(ui, f => LogIn(f, keeper, "pw"), m => shown = string.Join(" ", Sidebar(m).Select(b => b.Name)) + ":" + Ui.Get<Panel>(m, "pnlContent").Controls.Count);
            // "btnStock:0" means one visible sidebar button and an empty content panel: no screen
            // opens at start.
            Assert.Equal("btnStock:0", shown);
        }

        [Fact]
        public void ClientSetUpWithTheServersPasswordConnects()
        {
            string saved = DatabaseHelper.ConnectionString, config = null;
            // The same dictionary is reused to set the password back.
            var password = new Dictionary<string, object> { ["@p"] = "server-pw" };
            // After this, root authenticates only with "server-pw", so the start succeeds only if
            // the client setup uses the typed password.
            DatabaseHelper.ExecuteNonQuery("SET PASSWORD FOR root@localhost = PASSWORD(@p)", password);
            DatabaseHelper.SetConnectionStringDirect(null); // no db_config.txt: the setup screen opens
            try
            {
                using (var ui = new Ui())
                    config = Start(ui, f =>
                    {
                        // Cancelling the login ends the start without a main window, so no main
                        // action is needed.
                        if (f is LoginForm) return false;
                        Ui.Get<RadioButton>(f, "rbClient").Checked = true;
                        Ui.Get<TextBox>(f, "txtServerIP").Text = "localhost";
                        Ui.Get<TextBox>(f, "txtClientPassword").Text = "server-pw";
                        return Then(f, () => Ui.Click(Ui.Get<Button>(f, "btnSave")));
                    });
            }
            finally
            {
                // Connects with the new password first, since only it works now, sets root's
                // password back, then restores the fixture's string; Replace needs the exact
                // "Pwd=…;" text of the saved string.
                DatabaseHelper.SetConnectionStringDirect(saved.Replace($"Pwd={TestDatabase.Password};", "Pwd=server-pw;"));
                password["@p"] = TestDatabase.Password;
                DatabaseHelper.ExecuteNonQuery("SET PASSWORD FOR root@localhost = PASSWORD(@p)", password);
                DatabaseHelper.SetConnectionStringDirect(saved);
            }
            Assert.Equal("Server=localhost;Port=3306;Database=fastfood_db;Uid=root;Pwd=server-pw;Charset=utf8mb4;", config);
        }

        [Fact]
        public void WrongAndEmptyPasswordsRefusedThenACashiersBarcodeOpensThePosThatAWrongAdminPasswordKeepsOpen()
        {
            // The barcode is "C-" plus 8 hex digits, unique in the shared database.
            string barcode = "C-" + Guid.NewGuid().ToString("N").Substring(0, 8), cashier = NewUser("Cashier", barcode);
            // With this setting, btnCloseApp in the cashier's window opens AdminAuthForm, as the
            // last assertion checks.
            new SettingsRepository().SaveSetting("RequireCashierClosePassword", "1");
            string layout = null;
            bool stillOpen = false;
            using (var ui = new Ui())
            {
                Start(ui, f =>
                {
                    // The wrong admin password adds the third message; Then then cancels the form,
                    // so the main window is not closed.
                    if (f is AdminAuthForm)
                    {
                        Ui.Get<TextBox>(f, "txtPassword").Text = "wrong";
                        return Then(f, () => Ui.Click(Ui.Get<Button>(f, "btnConfirm")));
                    }
                    var login = Ui.Get<Button>(f, "btnLogin");
                    var code = Ui.Get<TextBox>(f, "txtBarcode");
                    // The first click refuses "wrong", the second meets the cleared password
                    // field, then the barcode followed by Enter logs the cashier in.
                    return Then(f, () =>
                    {
                        Ui.Get<TextBox>(f, "txtUsername").Text = "admin";
                        Ui.Get<TextBox>(f, "txtPassword").Text = "wrong";
                        Ui.Click(login);
                        Ui.Click(login); // the refused password was cleared: now it is empty
                        code.Focus();
                        code.Text = barcode;
                        Ui.Key(code, Keys.Enter); // the scanner ends the code with Enter
                    });
                }, m =>
                {
                    // Recorded before the close attempt: welcome text, border style, TopMost,
                    // sidebar count and screen, expected as borderless, topmost, no sidebar, POS.
                    layout = $"{Ui.Get<Label>(m, "lblWelcome").Text} {m.FormBorderStyle} {m.TopMost} {Sidebar(m).Count} {Screen(m)}";
                    Ui.Click(Ui.Get<Button>(m, "btnCloseApp"));
                    // Still in Application.OpenForms means the refused admin password kept the
                    // window open.
                    stillOpen = Application.OpenForms.Cast<Form>().Contains(m);
                });
                Assert.Equal(new[] { "اسم المستخدم أو كلمة المرور غير صحيحة", "يرجى إدخال اسم المستخدم وكلمة المرور", "كلمة المرور غير صحيحة أو ليست لمسؤول" }, ui.Messages);
                Assert.IsType<AdminAuthForm>(ui.Dialogs.Last());
            }
            Assert.Equal($"أهلاً وسهلاً، {cashier} None True 0 PosForm", layout);
            Assert.True(stillOpen);
        }

        [Fact]
        public void ExpiredTrialStopsAtActivationWhereAWrongKeyIsRefused()
        {
            // Starts true, so the false check below proves the handler ran and saw a disabled
            // button.
            bool trialButton = true;
            using (var ui = new Ui())
            {
                // before writes a trial record dated six days back into the new folder, through
                // the private SaveTrialInfo, ahead of Main.
                Start(ui, f =>
                {
                    // Only the ActivationForm is expected here; any other dialog lacks btnTrial,
                    // so Get throws and the test fails.
                    trialButton = Ui.Get<Button>(f, "btnTrial").Enabled;
                    Ui.Get<TextBox>(f, "txtActivationKey").Text = "FF-12345-67890-ABCDE";
                    return Then(f, () => Ui.Click(Ui.Get<Button>(f, "btnActivate")));
                }, before: () => typeof(LicenseManager).GetMethod("SaveTrialInfo", Static).Invoke(null, new object[] { DateTime.Now.AddDays(-6) }));
                // No login follows the refused key: the start ends at activation.
                Assert.Equal(new[] { typeof(SplashForm), typeof(ActivationForm) }, ui.Dialogs.Select(d => d.GetType()));
                Assert.Equal("❌ انتهت الفترة التجريبية - التفعيل إلزامي", Ui.Get<Label>(ui.Dialogs[1], "lblStatus").Text);
                Assert.Equal(new[] { "❌ كود التفعيل غير صحيح أو منتهي الصلاحية" }, ui.Messages);
            }
            Assert.False(trialButton);
        }

        [Fact]
        public void StartRunsTheBundledServerAndLogoutRestartsAtTheLogin()
        {
            // The program's folder holds the bundled server (the stand-in) and the saved connection.
            string dir = NewFolder(), record = Path.Combine(dir, "record");
            // The saved connection lets the started instance reach the test database without
            // setup.
            File.WriteAllText(Path.Combine(dir, "db_config.txt"), DatabaseHelper.ConnectionString);
            // Five levels up from the test binaries lies the repository's stubs folder.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/mysql"));
            // A symbolic link puts the stubs' mysql folder beside the program in its working
            // folder.
            Process.Start("ln", $"-s \"{stubs}\" \"{dir}/mysql\"").WaitForExit();
            // UseShellExecute must be false for EnvironmentVariables and WorkingDirectory to
            // apply.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StartDriver.exe") + "\"") { UseShellExecute = false, WorkingDirectory = dir };
            // MONO_IOMAP=all makes Mono resolve paths regardless of case and backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["FASTFOOD_START_RECORD"] = record;
            using (var driver = Process.Start(start))
            {
                // WaitForExit returns false after 60 seconds, failing the test instead of hanging.
                Assert.True(driver.WaitForExit(60000));
                Assert.Equal(0, driver.ExitCode);
            }
            // The restarted instance starts while the database server runs, and comes to the login.
            for (var watch = Stopwatch.StartNew(); File.ReadAllLines(record).Length < 2 && watch.Elapsed.TotalSeconds < 60;) System.Threading.Thread.Sleep(200);
            // Read after waiting up to 60 seconds for the second line, written by the restarted
            // instance after the driver has exited.
            var lines = File.ReadAllLines(record);
            Assert.Equal("server login", lines[0]);
            Assert.EndsWith("login", lines[1]);
            Directory.Delete(dir, true);
        }
    }
}
