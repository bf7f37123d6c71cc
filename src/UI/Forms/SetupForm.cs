/*
 * Guides a first run through two paths chosen by the radio buttons, with only the matching panel
 * visible. On the server path, one button installs and starts a MySQL service with elevation, and
 * another runs a SQL script against localhost using the port and password typed in the panel.
 * Saving reads those same fields, or the client address and password, builds a connection
 * string, tests it through DatabaseHelper and writes it to disk only if the test passes. So saving
 * as server succeeds only after the service is running and the database exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FastFoodSystem.DAL;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class SetupForm : Form
    {
        /// <summary>
        /// A relative name, so the file lands in the process's current working directory, which
        /// need not be the executable's folder.
        /// </summary>
        private const string ConfigFile = "db_config.txt";
        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        private RadioButton rbServer;
        private RadioButton rbClient;
        private Panel pnlServer;
        private Panel pnlClient;
        private Label lblDbPort;
        private TextBox txtDbPort;
        private TextBox txtDbPassword;
        private Label lblDbPassword;
        private Button btnInstallService;
        private Label lblServerIP;
        private TextBox txtServerIP;
        private Label lblClientPassword;
        private TextBox txtClientPassword;
        private Button btnSave;
        private Button btnClose;
        private Button btnCreateDb;

        /// <summary>
        /// Forces server mode and its panel so the visible panel matches the checked radio button
        /// from the start.
        /// </summary>
        public SetupForm()
        {
            InitializeComponent();
            StyleHelper.ApplyFormStyle(this);
            rbServer.Checked = true;
            pnlServer.Visible = true;
            pnlClient.Visible = false;
        }

        /// <summary>
        /// Both radio buttons share this handler, so one switch fires it twice, once for each
        /// button; reading rbServer.Checked instead of sender gives the same result both times.
        /// </summary>
        private void Mode_CheckedChanged(object sender, EventArgs e)
        {
            if (rbServer.Checked)
            {
                pnlServer.Visible = true;
                pnlClient.Visible = false;
            }
            else
            {
                pnlServer.Visible = false;
                pnlClient.Visible = true;
            }
        }

        private void btnInstallService_Click(object sender, EventArgs e)
        {
            try
            {
                string currentDir = AppDomain.CurrentDomain.BaseDirectory;
                string mysqldPath = Path.Combine(currentDir, "mysql", "bin", "mysqld.exe");

                // Probes three locations in order: the app folder, its parent, then three levels
                // up; the error message shows only the first path.
                if (!File.Exists(mysqldPath))
                {
                    string parentPath = Path.Combine(Directory.GetParent(currentDir.TrimEnd(Path.DirectorySeparatorChar)).FullName, "mysql", "bin", "mysqld.exe");
                    if (File.Exists(parentPath))
                    {
                        mysqldPath = parentPath;
                    }
                    else
                    {
                        // Three levels up lets a build output folder nested three deep reach the
                        // folder above it.
                        string threeUpPath = Path.Combine(currentDir, "..", "..", "..", "mysql", "bin", "mysqld.exe");
                        if (File.Exists(threeUpPath))
                        {
                            mysqldPath = threeUpPath;
                        }
                        else
                        {
                            MessageBox.Show($"لم يتم العثور على ملف mysqld.exe في المسار المتوقع:\n{mysqldPath}\nيرجى التأكد من وجود مجلد mysql مع البرنامج.", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                var startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.FileName = mysqldPath;
                // The service name here must match the one passed to net start below.
                startInfo.Arguments = "--install MySQL_FastFood";
                startInfo.Verb = "runas"; // Run as administrator
                // Verb "runas" takes effect only with shell execution, so this must stay true.
                startInfo.UseShellExecute = true;
                
                using var process = System.Diagnostics.Process.Start(startInfo);
                // Waits so the service is registered before it is started; declining the elevation
                // prompt makes Process.Start throw, and the catch reports it, as it does a failed exit.
                process?.WaitForExit();
                if (process != null && process.ExitCode != 0) throw new Exception("mysqld --install: exit code " + process.ExitCode);
                
                // Now start the service
                var netStartInfo = new System.Diagnostics.ProcessStartInfo();
                netStartInfo.FileName = "net";
                netStartInfo.Arguments = "start MySQL_FastFood";
                netStartInfo.Verb = "runas";
                netStartInfo.UseShellExecute = true;
                using var netStart = System.Diagnostics.Process.Start(netStartInfo);
                netStart?.WaitForExit();
                if (netStart != null && netStart.ExitCode != 0) throw new Exception("net start: exit code " + netStart.ExitCode);

                // This appears only when both commands exit with code 0.
                MessageBox.Show("تم تثبيت وتشغيل خدمة قاعدة البيانات بنجاح!", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء التثبيت: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Connects as root on localhost with the server panel's port and password, the same fields
        /// btnSave_Click later puts in the saved string.
        /// </summary>
        private void btnCreateDb_Click(object sender, EventArgs e)
        {
            try
            {
                string port = txtDbPort.Text.Trim();
                // Trimming drops leading and trailing spaces from the password here and when
                // saving alike.
                string password = txtDbPassword.Text.Trim();

                string currentDir = AppDomain.CurrentDomain.BaseDirectory;
                
                string sqlFilePath = Path.Combine(currentDir, "Database", "FastFoodDB.sql");
                
                // Fallback path when running from source tree
                string fallbackPath = Path.Combine(currentDir, "..", "..", "..", "Database", "FastFoodDB.sql");
                
                string finalSqlPath = "";
                if (File.Exists(sqlFilePath))
                {
                    finalSqlPath = sqlFilePath;
                }
                else if (File.Exists(fallbackPath))
                {
                    finalSqlPath = fallbackPath;
                }
                else
                {
                    MessageBox.Show("لم يتم العثور على ملف السكربت Database\\FastFoodDB.sql", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                DatabaseHelper.InitializeDatabase("localhost", port, "root", password, finalSqlPath);
                MessageBox.Show("تم إنشاء قاعدة البيانات بنجاح!", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("فشل إنشاء قاعدة البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes with DialogResult.OK only after a passing test and a successful write; any
        /// failure leaves the form open.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string cs = "";
            // The password goes in quoted where it holds a quote, a semicolon or the like, so it
            // stays one value; an ordinary password is written as typed.
            var pwd = new System.Text.StringBuilder();
            if (rbServer.Checked)
            {
                string port = txtDbPort.Text.Trim();
                string password = txtDbPassword.Text.Trim();
                // Port 3307 and password abc give
                // "Server=localhost;Port=3307;Database=fastfood_db;Uid=root;Pwd=abc;Charset=utf8mb4;";
                // the port text is not checked for being numeric.
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(pwd, "Pwd", password);
                cs = $"Server=localhost;Port={port};Database=fastfood_db;Uid=root;{pwd};Charset=utf8mb4;";
            }
            else
            {
                string serverIp = txtServerIP.Text.Trim();
                if (string.IsNullOrEmpty(serverIp))
                {
                    MessageBox.Show("يرجى إدخال عنوان السيرفر", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Client mode always uses port 3306 and root, with the server's password typed in
                // the client panel, whatever the server panel holds.
                System.Data.Common.DbConnectionStringBuilder.AppendKeyValuePair(pwd, "Pwd", txtClientPassword.Text.Trim());
                cs = $"Server={serverIp};Port=3306;Database=fastfood_db;Uid=root;{pwd};Charset=utf8mb4;";
            }

            try
            {
                DatabaseHelper.SetConnectionStringDirect(cs);
                if (!DatabaseHelper.TestConnection(out string err))
                {
                    MessageBox.Show($"تعذر الاتصال بقاعدة البيانات:\n{err}\n\nيرجى التأكد من تشغيل الخدمة وإنشاء قاعدة البيانات.", "خطأ في الاتصال", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Overwrites any earlier file with the whole string, password included.
                File.WriteAllText(ConfigFile, cs);
                MessageBox.Show("تم حفظ الإعدادات بنجاح. سيتم تشغيل البرنامج.", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("فشل حفظ الإعدادات: " + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
            Application.Exit();
            // Ends the process at once with code 0, so code after the caller's ShowDialog does not
            // run.
            Environment.Exit(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels share location (50, 110) and overlap, so Visible alone decides which shows;
        /// rbServer's handler is attached after Checked is set, so building the form does not fire
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            lblTitle = new Label();
            rbServer = new RadioButton();
            rbClient = new RadioButton();
            pnlServer = new Panel();
            btnCreateDb = new Button();
            btnInstallService = new Button();
            txtDbPassword = new TextBox();
            lblDbPassword = new Label();
            txtDbPort = new TextBox();
            lblDbPort = new Label();
            pnlClient = new Panel();
            txtServerIP = new TextBox();
            lblServerIP = new Label();
            txtClientPassword = new TextBox();
            lblClientPassword = new Label();
            btnSave = new Button();
            btnClose = new Button();
            pnlServer.SuspendLayout();
            pnlClient.SuspendLayout();
            SuspendLayout();
            //
            // lblTitle
            //
            lblTitle.AutoSize = true;
            lblTitle.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
            lblTitle.ForeColor = Color.FromArgb(0, 123, 255);
            lblTitle.Location = new Point(180, 20);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(140, 30);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "إعداد النظام";
            //
            // rbServer
            //
            rbServer.AutoSize = true;
            rbServer.Checked = true;
            rbServer.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            rbServer.Location = new Point(280, 70);
            rbServer.Name = "rbServer";
            rbServer.RightToLeft = RightToLeft.Yes;
            rbServer.Size = new Size(126, 25);
            rbServer.TabIndex = 1;
            rbServer.TabStop = true;
            rbServer.Text = "خادم (Server)";
            rbServer.UseVisualStyleBackColor = true;
            rbServer.CheckedChanged += new EventHandler(Mode_CheckedChanged);
            //
            // rbClient
            //
            rbClient.AutoSize = true;
            rbClient.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            rbClient.Location = new Point(100, 70);
            rbClient.Name = "rbClient";
            rbClient.RightToLeft = RightToLeft.Yes;
            rbClient.Size = new Size(124, 25);
            rbClient.TabIndex = 2;
            rbClient.Text = "عميل (Client)";
            rbClient.UseVisualStyleBackColor = true;
            rbClient.CheckedChanged += new EventHandler(Mode_CheckedChanged);
            //
            // pnlServer
            //
            pnlServer.BorderStyle = BorderStyle.FixedSingle;
            pnlServer.Controls.Add(btnCreateDb);
            pnlServer.Controls.Add(btnInstallService);
            pnlServer.Controls.Add(txtDbPassword);
            pnlServer.Controls.Add(lblDbPassword);
            pnlServer.Controls.Add(txtDbPort);
            pnlServer.Controls.Add(lblDbPort);
            pnlServer.Location = new Point(50, 110);
            pnlServer.Name = "pnlServer";
            pnlServer.Size = new Size(400, 200);
            pnlServer.TabIndex = 3;
            //
            // btnCreateDb
            //
            btnCreateDb.BackColor = Color.Teal;
            btnCreateDb.FlatStyle = FlatStyle.Flat;
            btnCreateDb.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            btnCreateDb.ForeColor = Color.White;
            btnCreateDb.Location = new Point(20, 145);
            btnCreateDb.Name = "btnCreateDb";
            btnCreateDb.Size = new Size(360, 35);
            btnCreateDb.TabIndex = 5;
            btnCreateDb.Text = "إنشاء قاعدة البيانات والجداول";
            btnCreateDb.UseVisualStyleBackColor = false;
            btnCreateDb.Click += new EventHandler(btnCreateDb_Click);
            //
            // btnInstallService
            //
            btnInstallService.BackColor = Color.DarkOrange;
            btnInstallService.FlatStyle = FlatStyle.Flat;
            btnInstallService.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            btnInstallService.ForeColor = Color.White;
            btnInstallService.Location = new Point(20, 100);
            btnInstallService.Name = "btnInstallService";
            btnInstallService.Size = new Size(360, 35);
            btnInstallService.TabIndex = 4;
            btnInstallService.Text = "تثبيت وتشغيل خدمة قاعدة البيانات (MySQL)";
            btnInstallService.UseVisualStyleBackColor = false;
            btnInstallService.Click += new EventHandler(btnInstallService_Click);
            //
            // txtDbPassword
            //
            txtDbPassword.Location = new Point(20, 60);
            txtDbPassword.Name = "txtDbPassword";
            txtDbPassword.PasswordChar = '*';
            txtDbPassword.Size = new Size(200, 23);
            txtDbPassword.TabIndex = 3;
            //
            // lblDbPassword
            //
            lblDbPassword.AutoSize = true;
            lblDbPassword.Location = new Point(240, 63);
            lblDbPassword.Name = "lblDbPassword";
            lblDbPassword.Size = new Size(65, 15);
            lblDbPassword.TabIndex = 2;
            lblDbPassword.Text = "كلمة المرور:";
            //
            // txtDbPort
            //
            txtDbPort.Location = new Point(20, 20);
            txtDbPort.Name = "txtDbPort";
            txtDbPort.Size = new Size(200, 23);
            txtDbPort.TabIndex = 1;
            txtDbPort.Text = "3306";
            //
            // lblDbPort
            //
            lblDbPort.AutoSize = true;
            lblDbPort.Location = new Point(240, 23);
            lblDbPort.Name = "lblDbPort";
            lblDbPort.Size = new Size(38, 15);
            lblDbPort.TabIndex = 0;
            lblDbPort.Text = "المنفذ:";
            //
            // pnlClient
            //
            pnlClient.BorderStyle = BorderStyle.FixedSingle;
            pnlClient.Controls.Add(txtServerIP);
            pnlClient.Controls.Add(lblServerIP);
            pnlClient.Controls.Add(txtClientPassword);
            pnlClient.Controls.Add(lblClientPassword);
            pnlClient.Location = new Point(50, 110);
            pnlClient.Name = "pnlClient";
            pnlClient.Size = new Size(400, 150);
            pnlClient.TabIndex = 4;
            pnlClient.Visible = false;
            //
            // txtServerIP
            //
            txtServerIP.Location = new Point(20, 40);
            txtServerIP.Name = "txtServerIP";
            txtServerIP.Size = new Size(200, 23);
            txtServerIP.TabIndex = 1;
            //
            // lblServerIP
            //
            lblServerIP.AutoSize = true;
            lblServerIP.Location = new Point(240, 43);
            lblServerIP.Name = "lblServerIP";
            lblServerIP.Size = new Size(117, 15);
            lblServerIP.TabIndex = 0;
            lblServerIP.Text = "عنوان السيرفر (IP/Host):";
            //
            // txtClientPassword
            //
            txtClientPassword.Location = new Point(20, 80);
            txtClientPassword.Name = "txtClientPassword";
            txtClientPassword.PasswordChar = '*';
            txtClientPassword.Size = new Size(200, 23);
            txtClientPassword.TabIndex = 2;
            //
            // lblClientPassword
            //
            lblClientPassword.AutoSize = true;
            lblClientPassword.Location = new Point(240, 83);
            lblClientPassword.Name = "lblClientPassword";
            lblClientPassword.Size = new Size(65, 15);
            lblClientPassword.TabIndex = 3;
            lblClientPassword.Text = "كلمة المرور:";
            //
            // btnSave
            //
            btnSave.BackColor = Color.FromArgb(40, 167, 69);
            btnSave.FlatStyle = FlatStyle.Flat;
            btnSave.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            btnSave.ForeColor = Color.White;
            btnSave.Location = new Point(150, 330);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(200, 40);
            btnSave.TabIndex = 5;
            btnSave.Text = "حفظ وتشغيل";
            btnSave.UseVisualStyleBackColor = false;
            btnSave.Click += new EventHandler(btnSave_Click);
            //
            // btnClose
            //
            btnClose.BackColor = Color.Firebrick;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.ForeColor = Color.White;
            btnClose.Location = new Point(20, 340);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(80, 30);
            btnClose.TabIndex = 6;
            btnClose.Text = "خروج";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new EventHandler(btnClose_Click);
            //
            // SetupForm
            //
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(500, 400);
            Controls.Add(btnClose);
            Controls.Add(btnSave);
            Controls.Add(pnlServer);
            Controls.Add(pnlClient);
            Controls.Add(rbClient);
            Controls.Add(rbServer);
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "SetupForm";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "معالج الإعداد الأولي";
            pnlServer.ResumeLayout(false);
            pnlServer.PerformLayout();
            pnlClient.ResumeLayout(false);
            pnlClient.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
