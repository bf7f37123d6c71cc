using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FastFoodSystem.Tests
{
    /// <summary>
    /// Drives the program's screens as a user would, on this thread: shows a form, types into and
    /// clicks its controls, and meets every modal dialog that opens meanwhile. A message box is
    /// answered with Answer (Yes or OK, whichever it offers, by default) and its text kept in
    /// Messages; any other modal form goes to OnDialog, which fills it in and closes it, or is
    /// cancelled when OnDialog is null or returns false. With OnForm set, a top-level form shown
    /// without ShowDialog (the main window under Application.Run) goes to OnForm, after the tick.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public readonly List<string> Messages = new List<string>();
        public bool Confirm = true;
        public Func<Form, bool> OnDialog;
        public Action<Form> OnForm;
        public readonly List<Form> Dialogs = new List<Form>();

        readonly Timer _timer = new Timer { Interval = 20 };
        readonly HashSet<Form> _seen = new HashSet<Form>();

        public Ui()
        {
            _timer.Tick += (s, e) => Meet();
            _timer.Start();
        }

        void Meet()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => (f.Modal || OnForm != null && f.TopLevel) && f.Visible && !_seen.Contains(f)).ToList())
            {
                _seen.Add(f);
                if (!f.Modal)
                {
                    Later(f, () => OnForm(f));
                    continue;
                }
                if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                    var buttons = (MessageBoxButtons)f.GetType().GetFields(Any).First(x => x.FieldType == typeof(MessageBoxButtons)).GetValue(f);
                    bool yesNo = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel;
                    f.DialogResult = Confirm ? (yesNo ? DialogResult.Yes : DialogResult.OK) : (yesNo ? DialogResult.No : DialogResult.Cancel);
                    continue;
                }
                Dialogs.Add(f);
                Application.DoEvents();
                if (OnDialog == null || !OnDialog(f))
                {
                    if (f.Visible) f.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>Logs in through the login service, as the login screen does (Admin by default).</summary>
        public static void Login(string user = "admin", string password = "admin123")
        {
            Assert.NotNull(new FastFoodSystem.BLL.Services.AuthenticationService().Login(user, password));
            FastFoodSystem.BLL.PermissionManager.LoadPermissions();
        }

        /// <summary>Shows the form (its Load runs) and lets it settle.</summary>
        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>Runs steps after the tick (or OnDialog) returns, so message boxes they open are met:
        /// under Mono one opened inside the timer's tick blocks. True, for OnDialog.</summary>
        public static bool Later(Form form, Action steps)
        {
            form.BeginInvoke(steps);
            return true;
        }

        /// <summary>Raises a control's Click as a mouse click would.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Presses a key in a control as the message loop hands it on: first the form's key
        /// handling (ProcessCmdKey, then ProcessDialogKey with its AcceptButton), then, unless that took
        /// the key, the control's own KeyDown.</summary>
        public static void Key(Control control, Keys key)
        {
            var msg = Message.Create(control.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero); // WM_KEYDOWN
            if (!control.PreProcessMessage(ref msg)) typeof(Control).GetMethod("WndProc", Any).Invoke(control, new object[] { msg });
            Application.DoEvents();
        }

        /// <summary>A private field of a form, such as one of its controls.</summary>
        public static T Get<T>(object owner, string field)
        {
            for (var t = owner.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Any | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, Any).SetValue(owner, value);
        }

        /// <summary>Runs a private method of a form, such as an event handler with no button of its own.</summary>
        public static object Call(object owner, string method, params object[] args)
        {
            var m = owner.GetType().GetMethods(Any).Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { return m.Invoke(owner, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary>The first control of type T under root whose Text is text (or any, for null).</summary>
        public static T Find<T>(Control root, string text = null) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t && (text == null || c.Text == text)) return t;
                var inner = Find<T>(c, text);
                if (inner != null) return inner;
            }
            return null;
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
        }
    }
}
