/*
 * Runs the program's start (FastFoodSystem.Program.Main) for the tests in a process of its own, since
 * logging out (MainForm's exit button: Application.Restart, then Environment.Exit) ends the process and
 * starts the program anew. It meets each window: the splash is closed, the trial continued, admin logs
 * in and the main window's exit button is clicked. At each login screen it appends a line to
 * $FASTFOOD_START_RECORD: "login", after "server" while a mysqld.exe --console it started runs. The
 * restarted instance (the same program, arguments and environment) finds the record and ends there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastFoodSystem.UI.Forms;

static class Program
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    [STAThread]
    static void Main()
    {
        string record = Environment.GetEnvironmentVariable("FASTFOOD_START_RECORD");
        bool restarted = File.Exists(record);
        var seen = new HashSet<Form>();
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.TopLevel && seen.Add(f)).ToList())
            {
                if (f is SplashForm) f.Close();
                else if (f is ActivationForm) Field<Button>(f, "btnTrial").PerformClick();
                else if (f is LoginForm)
                {
                    File.AppendAllText(record, (ServerStarted() ? "server " : "") + "login\n");
                    if (restarted) Environment.Exit(0);
                    Field<TextBox>(f, "txtUsername").Text = "admin";
                    Field<TextBox>(f, "txtPassword").Text = "admin123";
                    Field<Button>(f, "btnLogin").PerformClick();
                }
                else if (f is MainForm) Field<Button>(f, "btnExit").PerformClick();
                else
                {
                    File.AppendAllText(record, "unexpected " + f.Text + "\n");
                    Environment.Exit(1);
                }
            }
        };
        timer.Start();
        typeof(MainForm).Assembly.GetType("FastFoodSystem.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    static T Field<T>(Form form, string name) => (T)form.GetType().GetField(name, Any).GetValue(form);

    static bool ServerStarted()
    {
        string me = Process.GetCurrentProcess().Id.ToString();
        return Directory.GetDirectories("/proc").Any(d =>
        {
            try { return File.ReadAllText(d + "/cmdline").Contains("mysqld.exe\0--console") && File.ReadAllText(d + "/stat").Split(' ')[3] == me; }
            catch { return false; }
        });
    }
}
