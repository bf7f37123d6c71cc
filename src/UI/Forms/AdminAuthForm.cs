/*
 * Asks for a password and records in IsAuthenticated whether it matches the BCrypt hash of any
 * active user whose role is Admin. Confirm loads all users through UserRepository and checks them
 * one by one. A match sets the flag and closes the form; a miss clears the box and keeps the
 * dialog open. Cancel, or closing the window any other way, leaves IsAuthenticated false, and the
 * outcome is carried by that property, not by DialogResult.
 */
using FastFoodSystem.BLL.Services;
using System;
using System.Windows.Forms;

namespace FastFoodSystem.UI.Forms
{
    public partial class AdminAuthForm : Form
    {
        private readonly AuthenticationService _authService;
        public bool IsAuthenticated { get; private set; } = false;

        public AdminAuthForm()
        {
            InitializeComponent();
            _authService = new AuthenticationService();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Forcing TopMost and activation once the form is shown keeps the prompt above other
            // windows, so it receives keyboard input.
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string password = txtPassword.Text;

            // التحقق من كلمة المرور مباشرة في قاعدة البيانات
            if (CheckAdminPassword(password))
            {
                IsAuthenticated = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, "كلمة المرور غير صحيحة أو ليست لمسؤول", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtPassword.Text = "";
                txtPassword.Focus();
            }
        }

        private bool CheckAdminPassword(string password)
        {
            // التحقق من كلمة المرور مباشرة في قاعدة البيانات
            var userRepo = new FastFoodSystem.DAL.Repositories.UserRepository();
            var users = userRepo.GetAllUsers();

            // البحث عن مسؤول نشط
            foreach (var user in users)
            {
                // Role must equal exactly "Admin", and inactive admins are skipped even if their
                // password would match.
                if (user.Role == "Admin" && user.IsActive)
                {
                    if (VerifyPassword(password, user.PasswordHash))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool VerifyPassword(string password, string passwordHash)
        {
            // Empty input or a missing hash fails here, before BCrypt is called.
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(passwordHash))
                return false;

            try
            {
                return BCrypt.Net.BCrypt.Verify(password, passwordHash);
            }
            catch (BCrypt.Net.SaltParseException)
            {
                // A stored hash that BCrypt cannot parse counts as a mismatch rather than an
                // error, so one malformed record does not stop the loop over the other admins.
                return false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            IsAuthenticated = false;
            this.Close();
        }
    }
}
