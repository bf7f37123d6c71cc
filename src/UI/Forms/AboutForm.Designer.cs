namespace FastFoodSystem.UI.Forms
{
    partial class AboutForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblAppName = new System.Windows.Forms.Label();
            lblVersion = new System.Windows.Forms.Label();
            lblLicensedTo = new System.Windows.Forms.Label();
            lblActivationStatus = new System.Windows.Forms.Label();
            lblVersionInfo = new System.Windows.Forms.Label();
            lblDeveloper = new System.Windows.Forms.Label();
            lblPhone = new System.Windows.Forms.Label();
            btnClose = new System.Windows.Forms.Button();
            btnCheckUpdate = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // lblAppName
            // 
            lblAppName.AutoSize = true;
            lblAppName.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Bold);
            lblAppName.ForeColor = System.Drawing.Color.FromArgb(0, 123, 255);
            lblAppName.Location = new System.Drawing.Point(80, 20);
            lblAppName.Name = "lblAppName";
            lblAppName.Size = new System.Drawing.Size(262, 30);
            lblAppName.TabIndex = 0;
            lblAppName.Text = "نظام إدارة الوجبات السريعة";
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.Font = new System.Drawing.Font("Segoe UI", 10F);
            lblVersion.Location = new System.Drawing.Point(160, 60);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new System.Drawing.Size(95, 19);
            lblVersion.TabIndex = 1;
            lblVersion.Text = "الإصدار: 1.2.0";
            // 
            // lblLicensedTo
            // 
            lblLicensedTo.AutoSize = true;
            lblLicensedTo.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            lblLicensedTo.Location = new System.Drawing.Point(80, 100);
            lblLicensedTo.Name = "lblLicensedTo";
            lblLicensedTo.Size = new System.Drawing.Size(52, 19);
            lblLicensedTo.TabIndex = 6;
            lblLicensedTo.Text = "الشركة:";
            // 
            // lblActivationStatus
            // 
            lblActivationStatus.AutoSize = true;
            lblActivationStatus.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            lblActivationStatus.Location = new System.Drawing.Point(40, 130);
            lblActivationStatus.Name = "lblActivationStatus";
            lblActivationStatus.Size = new System.Drawing.Size(68, 19);
            lblActivationStatus.TabIndex = 7;
            lblActivationStatus.Text = "التفعيل:";
            // 
            // lblVersionInfo
            // 
            lblVersionInfo.AutoSize = true;
            lblVersionInfo.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblVersionInfo.Location = new System.Drawing.Point(40, 160);
            lblVersionInfo.Name = "lblVersionInfo";
            lblVersionInfo.Size = new System.Drawing.Size(87, 15);
            lblVersionInfo.TabIndex = 8;
            lblVersionInfo.Text = "معلومات الإصدار:";
            // 
            // lblDeveloper
            // 
            lblDeveloper.AutoSize = true;
            lblDeveloper.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            lblDeveloper.Location = new System.Drawing.Point(110, 190);
            lblDeveloper.Name = "lblDeveloper";
            lblDeveloper.Size = new System.Drawing.Size(130, 20);
            lblDeveloper.TabIndex = 2;
            lblDeveloper.Text = "تطوير: كريم بلال";
            // 
            // lblPhone
            // 
            lblPhone.AutoSize = true;
            lblPhone.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold);
            lblPhone.Location = new System.Drawing.Point(135, 220);
            lblPhone.Name = "lblPhone";
            lblPhone.Size = new System.Drawing.Size(130, 20);
            lblPhone.TabIndex = 5;
            lblPhone.Text = "هاتف: 0500000000";
            // 
            // btnCheckUpdate
            // 
            btnCheckUpdate.BackColor = System.Drawing.Color.FromArgb(0, 123, 255);
            btnCheckUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCheckUpdate.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            btnCheckUpdate.ForeColor = System.Drawing.Color.White;
            btnCheckUpdate.Location = new System.Drawing.Point(50, 285);
            btnCheckUpdate.Name = "btnCheckUpdate";
            btnCheckUpdate.Size = new System.Drawing.Size(165, 35);
            btnCheckUpdate.TabIndex = 9;
            btnCheckUpdate.Text = "التحقق من التحديثات 🔄";
            btnCheckUpdate.UseVisualStyleBackColor = false;
            btnCheckUpdate.Click += btnCheckUpdate_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new System.Drawing.Point(235, 285);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(115, 35);
            btnClose.TabIndex = 3;
            btnClose.Text = "إغلاق";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(135, 250);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(134, 15);
            label1.TabIndex = 4;
            label1.Text = "جميع الحقوق محفوظة ©";
            // 
            // AboutForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(400, 345);
            Controls.Add(btnCheckUpdate);
            Controls.Add(lblVersionInfo);
            Controls.Add(lblActivationStatus);
            Controls.Add(lblLicensedTo);
            Controls.Add(lblPhone);
            Controls.Add(label1);
            Controls.Add(btnClose);
            Controls.Add(lblDeveloper);
            Controls.Add(lblVersion);
            Controls.Add(lblAppName);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "AboutForm";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "حول البرنامج";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblAppName;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblLicensedTo;
        private System.Windows.Forms.Label lblActivationStatus;
        private System.Windows.Forms.Label lblVersionInfo;
        private System.Windows.Forms.Label lblDeveloper;
        private System.Windows.Forms.Label lblPhone;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCheckUpdate;
        private System.Windows.Forms.Label label1;
    }
}
