/*
 * The login screen. A user name and password go through AuthenticationService.Login; a barcode
 * scanned into the barcode field (the scanner ends it with Enter) logs its user in through
 * UserRepository.LoginByBarcode. Either way AuthenticationService.CurrentUser is set, the user is
 * kept in LoggedInUser and the dialog closes with OK; a wrong or empty entry is refused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class LoginForm : Form
    {
        private TextBox txtUsername;
        private TextBox txtPassword;
        private TextBox txtBarcode;
        private Button btnLogin;
        private Button btnExit;

        /// <summary>
        /// Null until a login succeeds. The caller reads it after ShowDialog returns OK.
        /// </summary>
        public User LoggedInUser { get; private set; }

        public LoginForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
        }

        private void InitializeComponent()
        {
            Text = "تسجيل الدخول";
            Size = new Size(400, 380);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;

            var lblTitle = new Label { Text = "تسجيل الدخول", Location = new Point(20, 15), Size = new Size(340, 35), TextAlign = ContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 14F, FontStyle.Bold) };
            var lblUsername = new Label { Text = "اسم المستخدم:", Location = new Point(20, 65), AutoSize = true };
            txtUsername = new TextBox { Location = new Point(20, 88), Size = new Size(340, 26) };
            var lblPassword = new Label { Text = "كلمة المرور:", Location = new Point(20, 122), AutoSize = true };
            txtPassword = new TextBox { Location = new Point(20, 145), Size = new Size(340, 26), PasswordChar = '*' };
            var lblBarcode = new Label { Text = "أو امسح باركود المستخدم:", Location = new Point(20, 179), AutoSize = true };
            txtBarcode = new TextBox { Location = new Point(20, 202), Size = new Size(340, 26), PasswordChar = '*' };
            btnLogin = new Button { Text = "دخول", Location = new Point(200, 255), Size = new Size(160, 40) };
            btnExit = new Button { Text = "خروج", Location = new Point(20, 255), Size = new Size(160, 40), DialogResult = DialogResult.Cancel };

            btnLogin.Click += btnLogin_Click;
            txtBarcode.KeyDown += txtBarcode_KeyDown;
            // While the barcode box has the focus, Enter reaches its KeyDown instead of pressing btnLogin.
            txtBarcode.Enter += (s, e) => AcceptButton = null;
            txtBarcode.Leave += (s, e) => AcceptButton = btnLogin;
            AcceptButton = btnLogin;
            CancelButton = btnExit;

            Controls.AddRange(new Control[] { lblTitle, lblUsername, txtUsername, lblPassword, txtPassword, lblBarcode, txtBarcode, btnLogin, btnExit });
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // The user name needs some non-space text. The password only has to be non-empty,
            // since spaces may be part of it.
            if (string.IsNullOrWhiteSpace(txtUsername.Text) || string.IsNullOrEmpty(txtPassword.Text))
            {
                MessageBox.Show("يرجى إدخال اسم المستخدم وكلمة المرور", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // The user name is trimmed, but the password is passed exactly as typed.
                var user = new AuthenticationService().Login(txtUsername.Text.Trim(), txtPassword.Text);
                if (user == null)
                {
                    MessageBox.Show("اسم المستخدم أو كلمة المرور غير صحيحة", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Only the password is cleared, so the user can retry without retyping the
                    // name.
                    txtPassword.Clear();
                    txtPassword.Focus();
                    return;
                }
                Accept(user);
            }
            catch (Exception ex)
            {
                MessageBox.Show("تعذر تسجيل الدخول: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void txtBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Suppressing the key press keeps the Enter from the scanner from reaching the text
            // box.
            e.SuppressKeyPress = true;
            string barcode = txtBarcode.Text.Trim();
            // The box is emptied before the lookup, so it is ready for the next scan whatever
            // happens. An empty scan does nothing.
            txtBarcode.Clear();
            if (barcode.Length == 0) return;
            try
            {
                var user = new UserRepository().LoginByBarcode(barcode);
                if (user == null)
                {
                    MessageBox.Show("الباركود غير معروف أو المستخدم غير نشط", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The barcode path sets the session user here itself; Accept only records
                // LoggedInUser and closes.
                AuthenticationService.CurrentUser = user;
                Accept(user);
            }
            catch (Exception ex)
            {
                MessageBox.Show("تعذر تسجيل الدخول: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Setting DialogResult ends a modal ShowDialog with OK; Close also closes the form when it
        /// is shown without ShowDialog.
        /// </summary>
        private void Accept(User user)
        {
            LoggedInUser = user;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
