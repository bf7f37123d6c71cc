using System.Drawing;
using System.Windows.Forms;

namespace FastFoodSystem.UI.Forms
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private Panel pnlSidebar;
        private Panel panelLogo;
        private Label lblAppName;
        private PictureBox picAppLogo;
        private Button btnPOS;
        private Button btnProducts;
        private Button btnCategories;
        private Button btnStock;
        private Button btnReports;
        private Button btnTables;
        private Button btnDelivery;
        private Button btnLoyalty;
        private Button btnUsers;
        private Button btnRoles;
        private Button btnDashboard;
        private Button btnCustomers;
        private Button btnSuppliers;
        private Button btnPurchases;
        private Button btnExpenses;
        private Button btnSettings;
        private Button btnExit;
        private Panel pnlHeader;
        private Panel pnlContent;
        private Label lblWelcome;
        private Button btnCloseApp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pnlSidebar = new Panel();
            btnExit = new Button();
            btnPurchases = new Button();
            btnExpenses = new Button();
            btnUsers = new Button();
            btnSuppliers = new Button();
            btnCustomers = new Button();
            btnSettings = new Button();
            btnDashboard = new Button();
            btnReports = new Button();
            btnStock = new Button();
            btnCategories = new Button();
            btnProducts = new Button();
            btnRoles = new Button();
            btnTables = new Button();
            btnDelivery = new Button();
            btnLoyalty = new Button();
            btnPOS = new Button();
            panelLogo = new Panel();
            picAppLogo = new PictureBox();
            lblAppName = new Label();
            pnlHeader = new Panel();
            lblWelcome = new Label();
            btnCloseApp = new Button();
            pnlContent = new Panel();
            pnlSidebar.SuspendLayout();
            panelLogo.SuspendLayout();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // pnlSidebar
            // 
            pnlSidebar.BackColor = Color.FromArgb(52, 58, 64);
            pnlSidebar.Padding = new Padding(0, 0, 0, 30);
            pnlSidebar.Controls.Add(btnExit);
            pnlSidebar.Controls.Add(btnExpenses);
            pnlSidebar.Controls.Add(btnPurchases);
            pnlSidebar.Controls.Add(btnUsers);
            pnlSidebar.Controls.Add(btnSuppliers);
            pnlSidebar.Controls.Add(btnCustomers);
            pnlSidebar.Controls.Add(btnRoles);
            pnlSidebar.Controls.Add(btnSettings);
            pnlSidebar.Controls.Add(btnTables);
            pnlSidebar.Controls.Add(btnDelivery);
            pnlSidebar.Controls.Add(btnLoyalty);
            pnlSidebar.Controls.Add(btnReports);
            pnlSidebar.Controls.Add(btnStock);
            pnlSidebar.Controls.Add(btnCategories);
            pnlSidebar.Controls.Add(btnProducts);
            pnlSidebar.Controls.Add(btnPOS);
            pnlSidebar.Controls.Add(btnDashboard);
            pnlSidebar.Controls.Add(panelLogo);
            pnlSidebar.Dock = DockStyle.Right;
            pnlSidebar.Location = new Point(800, 0);
            pnlSidebar.Name = "pnlSidebar";
            pnlSidebar.Size = new Size(220, 600);
            pnlSidebar.TabIndex = 0;
            // 
            // btnSettings
            // 
            btnSettings.Dock = DockStyle.Bottom;
            btnSettings.FlatAppearance.BorderSize = 0;
            btnSettings.FlatStyle = FlatStyle.Flat;
            btnSettings.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnSettings.ForeColor = Color.White;
            btnSettings.Location = new Point(0, 500);
            btnSettings.Name = "btnSettings";
            btnSettings.Size = new Size(220, 60);
            btnSettings.TabIndex = 8;
            btnSettings.Text = "  ⚙\uFE0F  الإعدادات";
            btnSettings.TextAlign = ContentAlignment.MiddleLeft;
            btnSettings.Padding = new Padding(10, 0, 0, 0);
            btnSettings.UseVisualStyleBackColor = true;
            btnSettings.Click += btnSettings_Click;
            // 
            // btnExit
            // 
            btnExit.Dock = DockStyle.Bottom;
            btnExit.FlatAppearance.BorderSize = 0;
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnExit.ForeColor = Color.White;
            btnExit.Location = new Point(0, 550);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(220, 60);
            btnExit.TabIndex = 6;
            btnExit.Text = "  🚪  خروج";
            btnExit.TextAlign = ContentAlignment.MiddleLeft;
            btnExit.Padding = new Padding(10, 0, 0, 0);
            btnExit.UseVisualStyleBackColor = true;
            btnExit.Click += btnExit_Click;
            // 
            // btnReports
            // 
            btnReports.Dock = DockStyle.Top;
            btnReports.FlatAppearance.BorderSize = 0;
            btnReports.FlatStyle = FlatStyle.Flat;
            btnReports.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnReports.ForeColor = Color.White;
            btnReports.Location = new Point(0, 300);
            btnReports.Name = "btnReports";
            btnReports.Size = new Size(220, 60);
            btnReports.TabIndex = 5;
            btnReports.Text = "  📈  التقارير";
            btnReports.TextAlign = ContentAlignment.MiddleLeft;
            btnReports.Padding = new Padding(10, 0, 0, 0);
            btnReports.UseVisualStyleBackColor = true;
            btnReports.Click += btnReports_Click;
            // 
            // btnTables
            // 
            btnTables.Dock = DockStyle.Top;
            btnTables.FlatAppearance.BorderSize = 0;
            btnTables.FlatStyle = FlatStyle.Flat;
            btnTables.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnTables.ForeColor = Color.White;
            btnTables.Location = new Point(0, 300);
            btnTables.Name = "btnTables";
            btnTables.Size = new Size(220, 60);
            btnTables.TabIndex = 25;
            btnTables.Text = "  🪑  الطاولات";
            btnTables.TextAlign = ContentAlignment.MiddleLeft;
            btnTables.Padding = new Padding(10, 0, 0, 0);
            btnTables.UseVisualStyleBackColor = true;
            btnTables.Click += btnTables_Click;
            // 
            // btnDelivery
            // 
            btnDelivery.Dock = DockStyle.Top;
            btnDelivery.FlatAppearance.BorderSize = 0;
            btnDelivery.FlatStyle = FlatStyle.Flat;
            btnDelivery.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnDelivery.ForeColor = Color.White;
            btnDelivery.Location = new Point(0, 360);
            btnDelivery.Name = "btnDelivery";
            btnDelivery.Size = new Size(220, 60);
            btnDelivery.TabIndex = 26;
            btnDelivery.Text = "  🚚  التوصيل";
            btnDelivery.TextAlign = ContentAlignment.MiddleLeft;
            btnDelivery.Padding = new Padding(10, 0, 0, 0);
            btnDelivery.UseVisualStyleBackColor = true;
            btnDelivery.Click += btnDelivery_Click;
            // 
            // btnLoyalty
            // 
            btnLoyalty.Dock = DockStyle.Top;
            btnLoyalty.FlatAppearance.BorderSize = 0;
            btnLoyalty.FlatStyle = FlatStyle.Flat;
            btnLoyalty.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnLoyalty.ForeColor = Color.White;
            btnLoyalty.Location = new Point(0, 420);
            btnLoyalty.Name = "btnLoyalty";
            btnLoyalty.Size = new Size(220, 60);
            btnLoyalty.TabIndex = 27;
            btnLoyalty.Text = "  💎  الولاء";
            btnLoyalty.TextAlign = ContentAlignment.MiddleLeft;
            btnLoyalty.Padding = new Padding(10, 0, 0, 0);
            btnLoyalty.UseVisualStyleBackColor = true;
            btnLoyalty.Click += btnLoyalty_Click;
            // 
            // btnUsers
            // 
            btnUsers.Dock = DockStyle.Top;
            btnUsers.FlatAppearance.BorderSize = 0;
            btnUsers.FlatStyle = FlatStyle.Flat;
            btnUsers.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnUsers.ForeColor = Color.White;
            btnUsers.Location = new Point(0, 350);
            btnUsers.Name = "btnUsers";
            btnUsers.Size = new Size(220, 60);
            btnUsers.TabIndex = 6;
            btnUsers.Text = "  👥  المستخدمين";
            btnUsers.TextAlign = ContentAlignment.MiddleLeft;
            btnUsers.Padding = new Padding(10, 0, 0, 0);
            btnUsers.UseVisualStyleBackColor = true;
            btnUsers.Click += btnUsers_Click;
            // 
            // btnRoles
            // 
            btnRoles.Dock = DockStyle.Top;
            btnRoles.FlatAppearance.BorderSize = 0;
            btnRoles.FlatStyle = FlatStyle.Flat;
            btnRoles.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnRoles.ForeColor = Color.White;
            btnRoles.Location = new Point(0, 400);
            btnRoles.Name = "btnRoles";
            btnRoles.Size = new Size(220, 60);
            btnRoles.TabIndex = 20;
            btnRoles.Text = "  🔒  الصلاحيات";
            btnRoles.TextAlign = ContentAlignment.MiddleLeft;
            btnRoles.Padding = new Padding(10, 0, 0, 0);
            btnRoles.UseVisualStyleBackColor = true;
            btnRoles.Click += btnRoles_Click;
            // 
            // btnCustomers
            // 
            btnCustomers.Dock = DockStyle.Top;
            btnCustomers.FlatAppearance.BorderSize = 0;
            btnCustomers.FlatStyle = FlatStyle.Flat;
            btnCustomers.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnCustomers.ForeColor = Color.Gainsboro;
            btnCustomers.Location = new Point(0, 400);
            btnCustomers.Name = "btnCustomers";
            btnCustomers.Padding = new Padding(10, 0, 0, 0);
            btnCustomers.Size = new Size(220, 60);
            btnCustomers.TabIndex = 7;
            btnCustomers.Text = "  👤  العملاء";
            btnCustomers.TextAlign = ContentAlignment.MiddleLeft;
            btnCustomers.UseVisualStyleBackColor = true;
            btnCustomers.Click += btnCustomers_Click;
            // 
            // btnSuppliers
            // 
            btnSuppliers.Dock = DockStyle.Top;
            btnSuppliers.FlatAppearance.BorderSize = 0;
            btnSuppliers.FlatStyle = FlatStyle.Flat;
            btnSuppliers.Font = new Font("Segoe UI", 12F);
            btnSuppliers.ForeColor = Color.Gainsboro;
            btnSuppliers.Location = new Point(0, 405);
            btnSuppliers.Name = "btnSuppliers";
            btnSuppliers.Padding = new Padding(10, 0, 0, 0);
            btnSuppliers.Size = new Size(200, 45);
            btnSuppliers.TabIndex = 8;
            btnSuppliers.Text = "  🚚  الموردين";
            btnSuppliers.TextAlign = ContentAlignment.MiddleLeft;
            btnSuppliers.UseVisualStyleBackColor = true;
            btnSuppliers.Click += btnSuppliers_Click;
            // 
            // btnPurchases
            // 
            btnPurchases.Dock = DockStyle.Top;
            btnPurchases.FlatAppearance.BorderSize = 0;
            btnPurchases.FlatStyle = FlatStyle.Flat;
            btnPurchases.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnPurchases.ForeColor = Color.Gainsboro;
            btnPurchases.Location = new Point(0, 450);
            btnPurchases.Name = "btnPurchases";
            btnPurchases.Padding = new Padding(10, 0, 0, 0);
            btnPurchases.Size = new Size(220, 60);
            btnPurchases.TabIndex = 9;
            btnPurchases.Text = "  🛒  المشتريات";
            btnPurchases.TextAlign = ContentAlignment.MiddleLeft;
            btnPurchases.UseVisualStyleBackColor = true;
            btnPurchases.Click += btnPurchases_Click;
            // 
            // btnExpenses
            // 
            btnExpenses.Dock = DockStyle.Top;
            btnExpenses.FlatAppearance.BorderSize = 0;
            btnExpenses.FlatStyle = FlatStyle.Flat;
            btnExpenses.Font = new Font("Segoe UI", 12F);
            btnExpenses.ForeColor = Color.Gainsboro;
            btnExpenses.Location = new Point(0, 495);
            btnExpenses.Name = "btnExpenses";
            btnExpenses.Padding = new Padding(10, 0, 0, 0);
            btnExpenses.Size = new Size(200, 45);
            btnExpenses.TabIndex = 10;
            btnExpenses.Text = "  💸  المصاريف";
            btnExpenses.TextAlign = ContentAlignment.MiddleLeft;
            btnExpenses.UseVisualStyleBackColor = true;
            btnExpenses.Click += btnExpenses_Click;
            // 
            // btnStock
            // 
            btnStock.Dock = DockStyle.Top;
            btnStock.FlatAppearance.BorderSize = 0;
            btnStock.FlatStyle = FlatStyle.Flat;
            btnStock.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnStock.ForeColor = Color.White;
            btnStock.Location = new Point(0, 250);
            btnStock.Name = "btnStock";
            btnStock.Size = new Size(220, 60);
            btnStock.TabIndex = 4;
            btnStock.Text = "  📦  المخزون";
            btnStock.TextAlign = ContentAlignment.MiddleLeft;
            btnStock.Padding = new Padding(10, 0, 0, 0);
            btnStock.UseVisualStyleBackColor = true;
            btnStock.Click += btnStock_Click;
            // 
            // btnCategories
            // 
            btnCategories.Dock = DockStyle.Top;
            btnCategories.FlatAppearance.BorderSize = 0;
            btnCategories.FlatStyle = FlatStyle.Flat;
            btnCategories.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnCategories.ForeColor = Color.White;
            btnCategories.Location = new Point(0, 200);
            btnCategories.Name = "btnCategories";
            btnCategories.Size = new Size(220, 60);
            btnCategories.TabIndex = 3;
            btnCategories.Text = "  📂  التصنيفات";
            btnCategories.TextAlign = ContentAlignment.MiddleLeft;
            btnCategories.Padding = new Padding(10, 0, 0, 0);
            btnCategories.UseVisualStyleBackColor = true;
            btnCategories.Click += btnCategories_Click;
            // 
            // btnProducts
            // 
            btnProducts.Dock = DockStyle.Top;
            btnProducts.FlatAppearance.BorderSize = 0;
            btnProducts.FlatStyle = FlatStyle.Flat;
            btnProducts.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnProducts.ForeColor = Color.White;
            btnProducts.Location = new Point(0, 150);
            btnProducts.Name = "btnProducts";
            btnProducts.Size = new Size(220, 60);
            btnProducts.TabIndex = 2;
            btnProducts.Text = "  🍔  الأصناف";
            btnProducts.TextAlign = ContentAlignment.MiddleLeft;
            btnProducts.Padding = new Padding(10, 0, 0, 0);
            btnProducts.UseVisualStyleBackColor = true;
            btnProducts.Click += btnProducts_Click;
            // 
            // btnDashboard
            // 
            btnDashboard.Dock = DockStyle.Top;
            btnDashboard.FlatAppearance.BorderSize = 0;
            btnDashboard.FlatStyle = FlatStyle.Flat;
            btnDashboard.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnDashboard.ForeColor = Color.White;
            btnDashboard.Location = new Point(0, 100);
            btnDashboard.Name = "btnDashboard";
            btnDashboard.Size = new Size(220, 60);
            btnDashboard.TabIndex = 0;
            btnDashboard.Text = "  🏠  لوحة التحكم";
            btnDashboard.TextAlign = ContentAlignment.MiddleLeft;
            btnDashboard.Padding = new Padding(10, 0, 0, 0);
            btnDashboard.UseVisualStyleBackColor = true;
            btnDashboard.Click += btnDashboard_Click;
            // 
            // btnPOS
            // 
            btnPOS.Dock = DockStyle.Top;
            btnPOS.FlatAppearance.BorderSize = 0;
            btnPOS.FlatStyle = FlatStyle.Flat;
            btnPOS.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            btnPOS.ForeColor = Color.White;
            btnPOS.Location = new Point(0, 100);
            btnPOS.Name = "btnPOS";
            btnPOS.Size = new Size(220, 60);
            btnPOS.TabIndex = 1;
            btnPOS.Text = "  🖥\uFE0F  نقطة البيع (POS)";
            btnPOS.TextAlign = ContentAlignment.MiddleLeft;
            btnPOS.Padding = new Padding(10, 0, 0, 0);
            btnPOS.UseVisualStyleBackColor = true;
            btnPOS.Click += btnPOS_Click;
            // 
            // panelLogo
            // 
            panelLogo.BackColor = Color.FromArgb(40, 40, 40);
            panelLogo.Controls.Add(picAppLogo);
            panelLogo.Controls.Add(lblAppName);
            panelLogo.Dock = DockStyle.Top;
            panelLogo.Location = new Point(0, 0);
            panelLogo.Name = "panelLogo";
            panelLogo.Size = new Size(220, 140);
            panelLogo.TabIndex = 0;
            // 
            // picAppLogo
            // 
            picAppLogo.Location = new Point(60, 10);
            picAppLogo.Name = "picAppLogo";
            picAppLogo.Size = new Size(100, 80);
            picAppLogo.SizeMode = PictureBoxSizeMode.Zoom;
            picAppLogo.TabIndex = 1;
            picAppLogo.TabStop = false;
            // 
            // lblAppName
            // 
            lblAppName.AutoSize = true;
            lblAppName.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            lblAppName.ForeColor = Color.FromArgb(255, 193, 7);
            lblAppName.Location = new Point(10, 100);
            lblAppName.Name = "lblAppName";
            lblAppName.Size = new Size(200, 25);
            lblAppName.TabIndex = 0;
            lblAppName.TextAlign = ContentAlignment.MiddleCenter;
            lblAppName.Text = "Fast Food";
            lblAppName.AutoSize = false;
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = Color.WhiteSmoke;
            pnlHeader.Controls.Add(btnCloseApp);
            pnlHeader.Controls.Add(lblWelcome);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(800, 60);
            pnlHeader.TabIndex = 1;
            // 
            // lblWelcome
            // 
            lblWelcome.AutoSize = true;
            lblWelcome.Font = new Font("Segoe UI", 12F);
            lblWelcome.Location = new Point(670, 20);
            lblWelcome.Name = "lblWelcome";
            lblWelcome.Size = new Size(94, 21);
            lblWelcome.TabIndex = 0;
            lblWelcome.Text = "أهلاً وسهلاً...";
            // 
            // btnCloseApp
            // 
            btnCloseApp.BackColor = Color.FromArgb(220, 53, 69);
            btnCloseApp.FlatAppearance.BorderSize = 0;
            btnCloseApp.FlatStyle = FlatStyle.Flat;
            btnCloseApp.Font = new Font("Segoe UI", 11F, FontStyle.Bold);
            btnCloseApp.ForeColor = Color.White;
            btnCloseApp.Location = new Point(20, 10);
            btnCloseApp.Name = "btnCloseApp";
            btnCloseApp.Size = new Size(120, 40);
            btnCloseApp.TabIndex = 1;
            btnCloseApp.Text = "إغلاق النظام";
            btnCloseApp.UseVisualStyleBackColor = false;
            btnCloseApp.Click += btnCloseApp_Click;
            btnCloseApp.Visible = false;
            // 
            // pnlContent
            // 
            pnlContent.Dock = DockStyle.Fill;
            pnlContent.Location = new Point(0, 60);
            pnlContent.Name = "pnlContent";
            pnlContent.Size = new Size(800, 540);
            pnlContent.TabIndex = 2;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(1020, 600);
            Controls.Add(pnlContent);
            Controls.Add(pnlHeader);
            Controls.Add(pnlSidebar);
            Name = "MainForm";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "نظام إدارة الوجبات السريعة";
            WindowState = FormWindowState.Maximized;
            pnlSidebar.ResumeLayout(false);
            panelLogo.ResumeLayout(false);
            panelLogo.PerformLayout();
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            ResumeLayout(false);
        }
    }
}
