/*
 * Checks three features against the shared database: picking a theme in SettingsForm restyles
 * already open screens and is saved for the next start; the update check in AboutForm, run against
 * a local release server started per test through python3, offers only newer releases, and its
 * "update now" path runs in a separate driver process whose cmd calls are recorded; and an invoice
 * opened from the delivery invoices list. Each test gives Ui an OnDialog handler that fills in or
 * records the dialogs that open, while message boxes are collected in Ui.Messages. Serve sets
 * FASTFOOD_RELEASES_URL for this process and the processes it starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Forms;
using FastFoodSystem.UI.Helpers;
using Xunit;

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Shares the database fixture and runs alone, so the process-wide environment variable and
    /// theme can be changed here.
    /// </summary>
    [Collection("db")]
    public class ThemeUpdateInvoiceTests
    {
        /// <summary>
        /// Five levels up from the test binaries: holds release_server.py and the commands put
        /// ahead on the driver's PATH.
        /// </summary>
        static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
        /// <summary>
        /// Passed to the release server and expected back in UpdateForm's notes box.
        /// </summary>
        const string Notes = "إصلاح طباعة الفواتير";

        [Fact]
        public void ChosenThemeRestylesOpenScreensAndLoadsAtNextStart()
        {
            // Logs in as admin and loads permissions before the screens are created.
            Ui.Login();
            using (var ui = new Ui())
            {
                var settings = Ui.Show(new SettingsForm());
                var suppliers = Ui.Show(new SupplierForm()); // its grid sits in the wrapper styling put it in
                // Single throws unless exactly one tile's Tag is Dark; returning true keeps Ui
                // from cancelling the dialog that Apply handles.
                ui.OnDialog = f =>
                {
                    Ui.Click(Ui.Get<FlowLayoutPanel>(f, "flpThemes").Controls.Cast<Control>().Single(c => (AppTheme)c.Tag == AppTheme.Dark));
                    Ui.Click(Ui.Get<Button>(f, "btnApply"));
                    return true;
                };
                Ui.Click(Ui.Get<Button>(settings, "btnThemeSelector"));
                // Exactly one dialog, the theme selector, opened.
                Assert.IsType<ThemeSelectorForm>(ui.Dialogs.Single());
                Assert.Equal(StyleHelper.GetThemeColors(AppTheme.Dark).Background, settings.BackColor);
                // Both forms were open before the theme changed, so both were restyled in place.
                Assert.Equal(StyleHelper.GetThemeColors(AppTheme.Dark).Background, Ui.Get<DataGridView>(suppliers, "dgvSuppliers").BackgroundColor);
            }
            // The next start: a fresh default theme in memory, then the saved settings.
            typeof(StyleHelper).GetProperty("CurrentTheme").SetValue(null, AppTheme.Default);
            // CurrentTheme was reset to Default first, so Dark here can only come from the saved
            // settings.
            StyleHelper.LoadSettings();
            Assert.Equal(AppTheme.Dark, StyleHelper.CurrentTheme);
            // Sets the theme back so later tests see the default styling.
            StyleHelper.SetTheme(AppTheme.Default);
        }

        /// <summary>Starts the release server stand-in and points the update check at it.</summary>
        static Process Serve(string version, params string[] files)
        {
            // The server prints its URL as its first output line; ReadLine waits for it, and child
            // processes started afterwards inherit the variable.
            var server = Process.Start(new ProcessStartInfo("python3", $"\"{Stubs}/release_server.py\" --version {version} --notes \"{Notes}\" " + string.Join(" ", files.Select(f => $"\"{f}\"")))
            { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("FASTFOOD_RELEASES_URL", server.StandardOutput.ReadLine());
            return server;
        }

        /// <summary>Clicks About's update check and waits until it is over (its button is enabled again).</summary>
        static void CheckFromAbout()
        {
            // The check finishes asynchronously; pumping messages with DoEvents lets its work on
            // this thread run until the button is enabled again or 30 seconds pass.
            var button = Ui.Get<Button>(Ui.Show(new AboutForm()), "btnCheckUpdate");
            Ui.Click(button);
            for (var watch = Stopwatch.StartNew(); !button.Enabled && watch.Elapsed.TotalSeconds < 30;) Application.DoEvents();
        }

        [Fact]
        public void NewerReleaseOpensUpdateDialogAndUpdateNowHandsItsScriptToCmd()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ffs-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "update.txt"), "الإصدار الجديد");
            // 3 << 20 is 3,145,728 bytes, shown as 3.00 in the asset label; seed 1 makes the
            // contents repeatable.
            var bytes = new byte[3 << 20];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(dir, "big.bin"), bytes);
            // Version 99.1.0 is newer than the app's 1.2.0, so the update dialog should open.
            using (var server = Serve("99.1.0", Path.Combine(dir, "update.txt"), Path.Combine(dir, "big.bin")))
            using (var ui = new Ui())
            {
                try
                {
                    string shown = null;
                    // Records the four texts joined by "|" and returns false, so Ui cancels the
                    // UpdateForm without updating.
                    ui.OnDialog = f => { shown = string.Join("|", new[] { "lblLatestVersion", "lblTitle", "txtNotes", "lblAsset" }.Select(n => Ui.Get<Control>(f, n).Text)); return false; };
                    CheckFromAbout();
                    Assert.IsType<UpdateForm>(ui.Dialogs.Single());
                    Assert.Equal($"الإصدار الجديد: 99.1.0|الإصدار v99.1.0|{Notes}|الملف: FastFoodSystem-99.1.0.zip (3.00 ميجابايت)", shown);

                    // "Update now" ends its process, so the driver runs it in one of its own.
                    string record = Path.Combine(dir, "cmd.record");
                    var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateDriver.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                    // The stubs folder goes first on PATH so cmd.exe resolves there and is
                    // recorded into FASTFOOD_CMD_RECORD.
                    start.EnvironmentVariables["PATH"] = Stubs + ":" + Environment.GetEnvironmentVariable("PATH");
                    start.EnvironmentVariables["FASTFOOD_CMD_RECORD"] = record;
                    using (var driver = Process.Start(start))
                    {
                        // Reading all output before WaitForExit keeps a full pipe from blocking
                        // the driver.
                        string output = driver.StandardOutput.ReadToEnd();
                        Assert.True(driver.WaitForExit(60000));
                        Assert.Equal(0, driver.ExitCode);
                        // At least one "progress N" line must have N above 0.
                        Assert.Contains(Regex.Matches(output, @"progress (\d+)").Cast<Match>(), m => int.Parse(m.Groups[1].Value) > 0);
                    }
                    // The script may still be running after the driver exits, so this waits up to
                    // 10 seconds for its "rd /s /q" step.
                    for (var watch = Stopwatch.StartNew(); !(File.Exists(record) && File.ReadAllText(record).Contains("rd /s /q")) && watch.Elapsed.TotalSeconds < 10;) System.Threading.Thread.Sleep(100);
                    string script = File.ReadAllText(record);
                    Assert.Matches(@"^cmd.exe /c \S+/FastFoodUpdate_\w+/updater.bat\n", script);
                    // Captures the folder named before the literal "\*" in the xcopy command,
                    // where the release zip was extracted.
                    string extracted = Regex.Match(script, "xcopy \"(.*?)\\\\\\*\"").Groups[1].Value;
                    Assert.Equal("الإصدار الجديد", File.ReadAllText(Path.Combine(extracted, "update.txt")));
                    // Removes the folder above the extracted one, the FastFoodUpdate_ folder
                    // holding updater.bat.
                    Directory.Delete(Path.GetDirectoryName(extracted), true);
                }
                finally
                {
                    // In finally so the server ends even when an assertion fails.
                    server.Kill();
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void OlderReleaseIsNotOfferedAndServerDownFailsQuietly()
        {
            using (var ui = new Ui())
            {
                // Version 1.1.0 is older than the app's 1.2.0, so only a message is expected.
                using (var server = Serve("1.1.0"))
                {
                    CheckFromAbout();
                    server.Kill();
                }
                Assert.Equal("أنت تستخدم أحدث إصدار من البرنامج (1.2.0).\nلا توجد تحديثات جديدة حالياً.", ui.Messages.Single());

                // Port 0 takes a free port from the system; stopping the listener at once leaves
                // nothing there, so the check's connection fails.
                var port = new TcpListener(IPAddress.Loopback, 0);
                port.Start();
                Environment.SetEnvironmentVariable("FASTFOOD_RELEASES_URL", $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/releases/latest");
                port.Stop();
                // At start MainForm opens the dialog only for IsUpdateAvailable and ignores the rest.
                var atStart = Task.Run(() => UpdateService.CheckForUpdateAsync()).Result;
                Assert.False(atStart.IsUpdateAvailable);
                Assert.NotEmpty(atStart.ErrorMessage);
                CheckFromAbout();
                Assert.StartsWith("تعذر التحقق من التحديثات", ui.Messages.Last());
                Assert.Empty(ui.Dialogs);
            }
        }

        [Fact]
        public void DeliveryOrderMadeInTheInvoicesListIsShownAndPrintedFromItsRow()
        {
            Ui.Login();
            // A unique phone picks the new order out of all orders in the shared database.
            string phone = "09" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var rows = new List<string>();
            int unselected = -1;
            bool listedAtOpen = false;
            using (var ui = new Ui())
            {
                var board = Ui.Show(new DeliveryManagementForm());
                ui.OnDialog = f =>
                {
                    // The dialog is filled and submitted later; creating the order shows the first
                    // recorded message.
                    if (f is DeliveryOrderDialog) return Ui.Later(f, () =>
                    {
                        Ui.Get<TextBox>(f, "_txtName").Text = "زبون الفاتورة";
                        Ui.Get<TextBox>(f, "_txtPhone").Text = phone;
                        Ui.Get<TextBox>(f, "_txtAddress").Text = "حي النصر";
                        Ui.Get<NumericUpDown>(f, "_numOrderAmount").Value = 1200;
                        Ui.Get<NumericUpDown>(f, "_numDeliveryFee").Value = 150;
                        Ui.Click(Ui.Find<Button>(f, "إنشاء الطلب"));
                    });
                    // The invoice's labels are recorded, then Ui cancels it because the handler
                    // returns false.
                    if (f is InvoiceForm) rows.Add(string.Join("|", new[] { "lblTitle", "lblDetails", "lblTotals" }.Select(n => Ui.Get<Label>(f, n).Text)));
                    if (f is PrintPreviewDialog p) rows.Add(p.Document.DocumentName);
                    // Every dialog except DeliveryForm is cancelled once recorded.
                    if (!(f is DeliveryForm)) return false;
                    return Ui.Later(f, () =>
                    {
                        try
                        {
                            var grid = Ui.Get<DataGridView>(f, "dgvOrders");
                            // A set DataSource shows the orders were listed as soon as the form
                            // opened.
                            listedAtOpen = grid.DataSource != null;
                            Ui.Click(Ui.Get<Button>(f, "btnNewOrder"));
                            // Cell 2 holds the phone; Single fails unless exactly one row matches.
                            var row = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == phone);
                            // With no row selected, both print buttons must open nothing, so
                            // unselected stays at 0.
                            grid.ClearSelection();
                            Ui.Click(Ui.Get<Button>(f, "btnPrintInvoice"));
                            Ui.Click(Ui.Get<Button>(f, "btnPrint"));
                            unselected = rows.Count;
                            // With the row selected, btnPrintInvoice opens the InvoiceForm
                            // (rows[0]) and btnPrint the PrintPreviewDialog (rows[1]).
                            row.Selected = true;
                            Ui.Click(Ui.Get<Button>(f, "btnPrintInvoice"));
                            Ui.Click(Ui.Get<Button>(f, "btnPrint"));
                        }
                        finally { f.Close(); }
                    });
                };
                Ui.Click(Ui.Find<Button>(board, "🧾 الفواتير"));
                // The board's private order list supplies the id of the new order.
                var order = Ui.Get<List<DeliveryOrder>>(board, "_allOrders").Single(o => o.CustomerPhone == phone);
                Assert.Equal(new[] { typeof(DeliveryForm), typeof(DeliveryOrderDialog), typeof(InvoiceForm), typeof(PrintPreviewDialog) }, ui.Dialogs.Select(d => d.GetType()));
                // Listed at open, nothing printed without a selection, two rows after it.
                Assert.Equal((true, 0, 2), (listedAtOpen, unselected, rows.Count));
                Assert.StartsWith("فاتورة طلب توصيل رقم " + order.DeliveryOrderId + "|", rows[0]);
                Assert.Contains("العميل: زبون الفاتورة", rows[0]);
                // 1200 order amount plus 150 delivery fee gives 1350.00.
                Assert.EndsWith("الإجمالي: 1350.00 دج", rows[0]);
                Assert.Equal("فاتورة رقم " + order.DeliveryOrderId, rows[1]);

                // An id 1000 above the new one, which the second message shows was not found.
                Ui.Show(new InvoiceForm(order.DeliveryOrderId + 1000));
                Assert.Equal(new[] { "تم إنشاء طلب التوصيل بنجاح", "لم يتم العثور على طلب التوصيل" }, ui.Messages);
            }
        }
    }
}
