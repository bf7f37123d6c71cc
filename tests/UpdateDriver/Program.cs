/*
 * Drives "update now" for the tests in a process of its own, since DownloadAndApplyUpdateAsync ends
 * its process with Environment.Exit. It checks for an update (FASTFOOD_RELEASES_URL points at
 * stubs/release_server.py), opens UpdateForm with the result, clicks "update now" and writes every
 * progress bar value it sees to stdout. stubs/ first on PATH gives it the cmd.exe stand-in.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.UI.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        var info = UpdateService.CheckForUpdateAsync().Result;
        var form = new UpdateForm(info);
        var bar = form.Controls.OfType<ProgressBar>().Single();
        int seen = -1;
        var timer = new Timer { Interval = 1 };
        timer.Tick += (s, e) => { if (bar.Value != seen) Console.WriteLine("progress " + (seen = bar.Value)); };
        form.Shown += (s, e) => { timer.Start(); ((Button)form.Controls["btnUpdateNow"]).PerformClick(); };
        Application.Run(form);
    }
}
