/*
 * Hosts one child screen at a time inside pnlContent and decides, from the logged-in user's role
 * and permissions, which sidebar buttons exist and which screen opens first. The constructor runs
 * branding, permission and hover setup in that order, once, before the window shows. Every sidebar
 * click goes through ActivateButton, then LoadForm, which replaces the current screen with a new
 * instance. Cashiers skip the sidebar entirely: the window becomes a borderless, topmost
 * full-screen POS, and the header close button is the only way out. After the window first
 * appears, an update check runs in the background and may open a modal dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.BLL;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;
using FastFoodSystem.UI.Forms;

namespace FastFoodSystem.UI.Forms
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Read by both layouts: its Role picks the cashier layout, it is passed to every
        /// PermissionManager check and to each PosForm, and its FullName fills the header.
        /// </summary>
        private User _currentUser;
        private readonly SettingsRepository _settingsRepo;

        /// <summary>
        /// The highlighted sidebar button, or null until the first sidebar click, so the start page
        /// chosen in ApplyPermissions never has a highlighted button.
        /// </summary>
        private Button? _currentButton;

        public MainForm(User user)
        {
            // Must run first, because every later step reads or changes the designer controls.
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            StartPosition = FormStartPosition.CenterScreen;

            // Apply native window border so the standard Windows title bar buttons
            // (Maximize, Minimize, Close) are visible and fully functional in a normal windowed state
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MinimizeBox = true;
            this.MaximizeBox = true;
            
            // Both fields must be set before LoadBranding and ApplyPermissions, which read them;
            // ApplyPermissions may then overwrite the border and box settings made above.
            _currentUser = user;
            _settingsRepo = new SettingsRepository();

            LoadBranding();
            ApplyPermissions();
            // Runs after ApplyPermissions and attaches to every sidebar button, including hidden
            // ones, so a button keeps working if it is later made visible.
            SetupHoverEffects();
            
            lblWelcome.Text = "أهلاً وسهلاً، " + user.FullName;
        }

        private void LoadBranding()
        {
            // Any failure reading settings is swallowed and leaves the designer defaults: no logo
            // and the "Fast Food" label.
            try
            {
                // Load Logo
                string logoPath = _settingsRepo.GetLogoPath();
                if (!string.IsNullOrEmpty(logoPath) && System.IO.File.Exists(logoPath))
                {
                    // If the file cannot be decoded into a Bitmap, the catch hands the path to
                    // ImageLocation so the PictureBox tries to load it itself.
                    try
                    {
                        using (var fs = new System.IO.FileStream(logoPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                        using (var logo = new Bitmap(fs))
                        {
                            // A copy, since a Bitmap read from a stream needs it open while drawn.
                            picAppLogo.Image = new Bitmap(logo);
                        }
                    }
                    catch { picAppLogo.ImageLocation = logoPath; }
                }

                // Load Company Name
                string companyName = _settingsRepo.GetSetting("CompanyName");
                // A missing or empty CompanyName keeps the designer text.
                if (!string.IsNullOrEmpty(companyName))
                {
                    lblAppName.Text = companyName;
                }
            }
            catch { }
        }

        private void ApplyPermissions()
        {
            // The role match ignores case, so "cashier" or "CASHIER" also gets the locked layout;
            // a cashier gets the POS even without the ViewPOS permission.
            if (string.Equals(_currentUser.Role, "Cashier", StringComparison.OrdinalIgnoreCase))
            {
                // Signature Full-Screen Cashier Page Layout
                this.FormBorderStyle = FormBorderStyle.None;
                // Borderless, topmost and maximized together cover the whole screen, and
                // ControlBox false removes the system menu. OnLoad later sees the None border and
                // leaves this state alone.
                this.TopMost = true;
                this.ControlBox = false;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.WindowState = FormWindowState.Maximized;

                // Hide all side navigation menus and dashboards
                pnlSidebar.Visible = false;
                // This button sits in pnlHeader, which stays visible when the sidebar is hidden.
                btnCloseApp.Visible = true;
                btnDashboard.Visible = false;

                // Load the POS form directly into the main content panel
                LoadForm(new PosForm(_currentUser));
                return;
            }

            // Standard Admin/Manager Interface Configuration
            this.FormBorderStyle = FormBorderStyle.Sizable;
            btnCloseApp.Visible = false;
            pnlSidebar.Visible = true;

            // Each button follows its own permission key; three of the results are kept to choose
            // the start page below.
            bool isDashPermitted = PermissionManager.UserHasPermission(_currentUser, "ViewDashboard");
            btnDashboard.Visible = isDashPermitted;
            bool isPosPermitted = PermissionManager.UserHasPermission(_currentUser, "ViewPOS");
            btnPOS.Visible = isPosPermitted;
            btnProducts.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewProducts");
            btnCategories.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewCategories");
            btnStock.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewStock");
            btnReports.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewReports");
            bool isUsersPermitted = PermissionManager.UserHasPermission(_currentUser, "ViewUsers");
            btnUsers.Visible = isUsersPermitted;
            btnCustomers.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewCustomers");
            btnSuppliers.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewSuppliers");
            btnPurchases.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewPurchases");
            btnExpenses.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewExpenses");
            btnSettings.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewSettings");
            btnRoles.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewRoles");
            btnTables.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewTables");
            btnDelivery.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewDelivery");
            btnLoyalty.Visible = PermissionManager.UserHasPermission(_currentUser, "ViewLoyalty");

            // The start page is chosen in priority order: dashboard, then POS, then users.
            // Example: a user with only ViewPOS and ViewUsers gets PosForm. With none of the
            // three, no screen loads until a sidebar button is clicked.
            if (isDashPermitted)
            {
                LoadForm(new DashboardForm());
            }
            else if (isPosPermitted)
            {
                LoadForm(new PosForm(_currentUser));
            }
            else if (isUsersPermitted)
            {
                LoadForm(new UserForm());
            }
        }

        /// <summary>
        /// A null sender is ignored, and clicking the already active button changes nothing.
        /// Otherwise all sidebar buttons are reset before the new one turns blue.
        /// </summary>
        private void ActivateButton(object? btnSender)
        {
            if (btnSender != null)
            {
                if (_currentButton != (Button)btnSender)
                {
                    DisableButton();
                    _currentButton = (Button)btnSender;
                    _currentButton.BackColor = Color.FromArgb(0, 123, 255); // Modern Blue active color
                    _currentButton.ForeColor = Color.White;
                    _currentButton.Font = new Font(StyleHelper.DefaultFontName, 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }

        /// <summary>
        /// Matches the exact Button type, so a Button subclass would keep its colors. It resets
        /// only direct sidebar children, btnExit included, to 12pt, while the designer fonts are
        /// 13pt.
        /// </summary>
        private void DisableButton()
        {
            foreach (Control c in pnlSidebar.Controls)
            {
                if (c.GetType() == typeof(Button))
                {
                    c.BackColor = Color.FromArgb(52, 58, 64); // Modern dark inactive color
                    c.ForeColor = Color.Gainsboro;
                    c.Font = new Font(StyleHelper.DefaultFontName, 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }

        /// <summary>
        /// Each lambda reads _currentButton when the event fires, not when it is attached, so the
        /// active button keeps its blue on hover. The leave color matches the inactive color in
        /// DisableButton.
        /// </summary>
        private void SetupHoverEffects()
        {
            foreach (Control c in pnlSidebar.Controls)
            {
                if (c is Button btn)
                {
                    btn.MouseEnter += (s, e) => {
                        if (btn != _currentButton)
                            btn.BackColor = Color.FromArgb(64, 70, 76);
                        btn.Cursor = Cursors.Hand;
                    };
                    btn.MouseLeave += (s, e) => {
                        if (btn != _currentButton)
                            btn.BackColor = Color.FromArgb(52, 58, 64);
                        btn.Cursor = Cursors.Default;
                    };
                }
            }
        }

        // Event Handlers

        private void btnExit_Click(object? sender, EventArgs e)
        {
            // Restart launches a new instance of the application, then Environment.Exit ends this
            // process at once with code 0, closing the current user's session.
            Application.Restart();
            Environment.Exit(0);
        }

        private void btnCloseApp_Click(object? sender, EventArgs e)
        {
            // Only the exact value "1" requires admin authentication; any other value, or no
            // setting at all, exits directly.
            if (_settingsRepo.GetSetting("RequireCashierClosePassword") == "1")
            {
                using (var authForm = new AdminAuthForm())
                {
                    authForm.StartPosition = FormStartPosition.CenterParent;
                    // Without this, the dialog could open behind the topmost cashier window.
                    if (this.TopMost)
                    {
                        authForm.TopMost = true;
                    }
                    authForm.ShowDialog(this);
                    // Closing the dialog without authenticating leaves the application running.
                    if (authForm.IsAuthenticated)
                    {
                        Application.Exit();
                    }
                }
            }
            else
            {
                Application.Exit();
            }
        }

        private void btnPOS_Click(object? sender, EventArgs e)
        {
            // Every sidebar handler highlights first and then loads a fresh form, so a page's
            // previous state is never kept between clicks.
            ActivateButton(sender);
            LoadForm(new PosForm(_currentUser));
        }

        private void btnProducts_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new ProductForm());
        }

        private void btnCategories_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new CategoryForm());
        }

        private void btnStock_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new StockForm());
        }

        private void btnReports_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new ReportForm());
        }

        private void btnUsers_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new UserForm());
        }

        private void btnCustomers_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new CustomerForm());
        }

        private void btnSuppliers_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new SupplierForm());
        }

        private void btnPurchases_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new PurchaseForm());
        }

        private void btnExpenses_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new ExpenseForm());
        }

        private void btnRoles_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new RoleForm());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Maximize the window to fill the whole screen
            if (this.FormBorderStyle != FormBorderStyle.None)
            {
                this.WindowState = FormWindowState.Maximized;
            }
        }

        private void btnDashboard_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new DashboardForm());
        }

        private void btnSettings_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new SettingsForm());
        }

        private void LoadForm(Form form)
        {
            // The previous screen is released; every click builds its screen anew.
            foreach (Control previous in pnlContent.Controls.Cast<Control>().ToList()) previous.Dispose();
            pnlContent.Controls.Clear();
            // A Form must stop being top-level before WinForms lets it be added to another
            // control's Controls collection.
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            // With no border and Fill docking, the child fills pnlContent and resizes with it.
            form.Dock = DockStyle.Fill;
            pnlContent.Controls.Add(form);
            form.Show();
        }

        private void btnTables_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new TableManagementForm());
        }

        private void btnDelivery_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new DeliveryManagementForm());
        }

        private void btnLoyalty_Click(object? sender, EventArgs e)
        {
            ActivateButton(sender);
            LoadForm(new LoyaltyManagementForm());
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The check starts only after the window is first displayed. Because the method is
            // async void, OnShown returns without waiting.
            CheckForUpdatesInBackground();
        }

        private async void CheckForUpdatesInBackground()
        {
            try
            {
                // Add a small artificial delay to make sure the main dashboard renders fully and smoothly
                await System.Threading.Tasks.Task.Delay(3000);

                // Await resumes on the UI thread that started the method, so the form is touched
                // only on that thread.
                var updateInfo = await FastFoodSystem.BLL.Services.UpdateService.CheckForUpdateAsync();
                // A null result or no available update does nothing.
                if (updateInfo != null && updateInfo.IsUpdateAvailable)
                {
                    // Skips the dialog if the window was closed during the delay or the check; any
                    // remaining failure is swallowed by the catch below.
                    if (!this.IsDisposed)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            using var updateForm = new FastFoodSystem.UI.Forms.UpdateForm(updateInfo);
                            updateForm.ShowDialog(this);
                        }));
                    }
                }
            }
            catch
            {
                // Silently ignore any silent check errors
            }
        }
    }
}
