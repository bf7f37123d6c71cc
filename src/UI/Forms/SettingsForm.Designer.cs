namespace FastFoodSystem.UI.Forms
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.GroupBox grpGeneral;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Button btnBrowseLogo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label labelFooter;
        private System.Windows.Forms.TextBox txtFooterNote;
        private System.Windows.Forms.GroupBox grpAppearance;
        private System.Windows.Forms.ComboBox cmbFontName;
        private System.Windows.Forms.NumericUpDown numFontSize;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button btnThemeSelector;
        private System.Windows.Forms.Button btnInvoiceSettings;
        private System.Windows.Forms.GroupBox grpLoyalty;
        private System.Windows.Forms.CheckBox chkLoyaltyEnabled;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numLoyaltyRate;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numLoyaltyPointsValue;
        private System.Windows.Forms.GroupBox grpPrinters;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbPrinters;
        private System.Windows.Forms.CheckBox chkAutoPrint;
        private System.Windows.Forms.CheckBox chkRequireCashierClosePassword;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.grpGeneral = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.btnBrowseLogo = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.labelFooter = new System.Windows.Forms.Label();
            this.txtFooterNote = new System.Windows.Forms.TextBox();
            this.grpAppearance = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbFontName = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.numFontSize = new System.Windows.Forms.NumericUpDown();
            this.btnThemeSelector = new System.Windows.Forms.Button();
            this.btnInvoiceSettings = new System.Windows.Forms.Button();
            this.grpLoyalty = new System.Windows.Forms.GroupBox();
            this.chkLoyaltyEnabled = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.numLoyaltyRate = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.numLoyaltyPointsValue = new System.Windows.Forms.NumericUpDown();
            this.grpPrinters = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbPrinters = new System.Windows.Forms.ComboBox();
            this.chkAutoPrint = new System.Windows.Forms.CheckBox();
            this.chkRequireCashierClosePassword = new System.Windows.Forms.CheckBox();
            this.pnlBottom.SuspendLayout();
            this.grpGeneral.SuspendLayout();
            this.grpAppearance.SuspendLayout();
            this.grpLoyalty.SuspendLayout();
            this.grpPrinters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoyaltyRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoyaltyPointsValue)).BeginInit();
            this.SuspendLayout();
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.btnAbout);
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 711);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(584, 50);
            this.pnlBottom.TabIndex = 4;
            //
            // btnSave
            //
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(12, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(120, 35);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "حفظ الكل";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            //
            // btnAbout
            //
            this.btnAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAbout.Location = new System.Drawing.Point(140, 8);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(120, 35);
            this.btnAbout.TabIndex = 1;
            this.btnAbout.Text = "حول البرنامج";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            //
            // grpGeneral
            //
            this.grpGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpGeneral.Controls.Add(this.label10);
            this.grpGeneral.Controls.Add(this.picLogo);
            this.grpGeneral.Controls.Add(this.btnBrowseLogo);
            this.grpGeneral.Controls.Add(this.label6);
            this.grpGeneral.Controls.Add(this.txtCompanyName);
            this.grpGeneral.Controls.Add(this.label8);
            this.grpGeneral.Controls.Add(this.txtPhone);
            this.grpGeneral.Controls.Add(this.label7);
            this.grpGeneral.Controls.Add(this.txtAddress);
            this.grpGeneral.Controls.Add(this.labelFooter);
            this.grpGeneral.Controls.Add(this.txtFooterNote);
            this.grpGeneral.Location = new System.Drawing.Point(12, 12);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Size = new System.Drawing.Size(560, 320);
            this.grpGeneral.TabIndex = 0;
            this.grpGeneral.TabStop = false;
            this.grpGeneral.Text = "بيانات المؤسسة";
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label10.Location = new System.Drawing.Point(400, 40);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 15);
            this.label10.Text = "شعار المطعم:";
            //
            // picLogo
            //
            this.picLogo.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.picLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picLogo.Location = new System.Drawing.Point(170, 30);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(100, 80);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 5;
            this.picLogo.TabStop = false;
            //
            // btnBrowseLogo
            //
            this.btnBrowseLogo.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnBrowseLogo.Location = new System.Drawing.Point(70, 50);
            this.btnBrowseLogo.Name = "btnBrowseLogo";
            this.btnBrowseLogo.Size = new System.Drawing.Size(90, 30);
            this.btnBrowseLogo.TabIndex = 6;
            this.btnBrowseLogo.Text = "تغيير الشعار";
            this.btnBrowseLogo.UseVisualStyleBackColor = true;
            this.btnBrowseLogo.Click += new System.EventHandler(this.btnBrowseLogo_Click);
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label6.Location = new System.Drawing.Point(400, 130);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 15);
            this.label6.Text = "اسم المطعم:";
            //
            // txtCompanyName
            //
            this.txtCompanyName.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.txtCompanyName.Location = new System.Drawing.Point(70, 127);
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Size = new System.Drawing.Size(300, 23);
            this.txtCompanyName.TabIndex = 1;
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label8.Location = new System.Drawing.Point(400, 165);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 15);
            this.label8.Text = "رقم الهاتف:";
            //
            // txtPhone
            //
            this.txtPhone.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.txtPhone.Location = new System.Drawing.Point(70, 162);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(300, 23);
            this.txtPhone.TabIndex = 2;
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label7.Location = new System.Drawing.Point(400, 200);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 15);
            this.label7.Text = "العنوان:";
            //
            // txtAddress
            //
            this.txtAddress.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.txtAddress.Location = new System.Drawing.Point(70, 197);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(300, 23);
            this.txtAddress.TabIndex = 3;
            //
            // labelFooter
            //
            this.labelFooter.AutoSize = true;
            this.labelFooter.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.labelFooter.Location = new System.Drawing.Point(400, 235);
            this.labelFooter.Name = "labelFooter";
            this.labelFooter.Size = new System.Drawing.Size(80, 15);
            this.labelFooter.Text = "ملاحظة الوصل:";
            //
            // txtFooterNote
            //
            this.txtFooterNote.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.txtFooterNote.Location = new System.Drawing.Point(70, 232);
            this.txtFooterNote.Name = "txtFooterNote";
            this.txtFooterNote.Size = new System.Drawing.Size(300, 23);
            this.txtFooterNote.TabIndex = 4;
            //
            // grpAppearance
            //
            this.grpAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAppearance.Controls.Add(this.label13);
            this.grpAppearance.Controls.Add(this.cmbFontName);
            this.grpAppearance.Controls.Add(this.label14);
            this.grpAppearance.Controls.Add(this.numFontSize);
            this.grpAppearance.Controls.Add(this.btnThemeSelector);
            this.grpAppearance.Controls.Add(this.btnInvoiceSettings);
            this.grpAppearance.Location = new System.Drawing.Point(12, 340);
            this.grpAppearance.Name = "grpAppearance";
            this.grpAppearance.Size = new System.Drawing.Size(560, 120);
            this.grpAppearance.TabIndex = 1;
            this.grpAppearance.TabStop = false;
            this.grpAppearance.Text = "المظهر";
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label13.Location = new System.Drawing.Point(400, 30);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(60, 15);
            this.label13.Text = "نوع الخط:";
            //
            // cmbFontName
            //
            this.cmbFontName.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.cmbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontName.Location = new System.Drawing.Point(230, 27);
            this.cmbFontName.Name = "cmbFontName";
            this.cmbFontName.Size = new System.Drawing.Size(140, 23);
            this.cmbFontName.TabIndex = 0;
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label14.Location = new System.Drawing.Point(160, 30);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(60, 15);
            this.label14.Text = "حجم الخط:";
            //
            // numFontSize
            //
            this.numFontSize.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.numFontSize.Location = new System.Drawing.Point(70, 27);
            this.numFontSize.Name = "numFontSize";
            this.numFontSize.Size = new System.Drawing.Size(80, 23);
            this.numFontSize.TabIndex = 1;
            this.numFontSize.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numFontSize.Minimum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numFontSize.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            //
            // btnThemeSelector
            //
            this.btnThemeSelector.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnThemeSelector.Location = new System.Drawing.Point(70, 70);
            this.btnThemeSelector.Name = "btnThemeSelector";
            this.btnThemeSelector.Size = new System.Drawing.Size(140, 35);
            this.btnThemeSelector.TabIndex = 2;
            this.btnThemeSelector.Text = "اختيار الثيم";
            this.btnThemeSelector.UseVisualStyleBackColor = true;
            this.btnThemeSelector.Click += new System.EventHandler(this.btnThemeSelector_Click);
            //
            // btnInvoiceSettings
            //
            this.btnInvoiceSettings.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.btnInvoiceSettings.Location = new System.Drawing.Point(220, 70);
            this.btnInvoiceSettings.Name = "btnInvoiceSettings";
            this.btnInvoiceSettings.Size = new System.Drawing.Size(140, 35);
            this.btnInvoiceSettings.TabIndex = 3;
            this.btnInvoiceSettings.Text = "إعدادات الفاتورة";
            this.btnInvoiceSettings.UseVisualStyleBackColor = true;
            this.btnInvoiceSettings.Click += new System.EventHandler(this.btnInvoiceSettings_Click);
            //
            // grpLoyalty
            //
            this.grpLoyalty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLoyalty.Controls.Add(this.chkLoyaltyEnabled);
            this.grpLoyalty.Controls.Add(this.label11);
            this.grpLoyalty.Controls.Add(this.numLoyaltyRate);
            this.grpLoyalty.Controls.Add(this.label12);
            this.grpLoyalty.Controls.Add(this.numLoyaltyPointsValue);
            this.grpLoyalty.Location = new System.Drawing.Point(12, 470);
            this.grpLoyalty.Name = "grpLoyalty";
            this.grpLoyalty.Size = new System.Drawing.Size(560, 140);
            this.grpLoyalty.TabIndex = 2;
            this.grpLoyalty.TabStop = false;
            this.grpLoyalty.Text = "نظام الولاء";
            //
            // chkLoyaltyEnabled
            //
            this.chkLoyaltyEnabled.AutoSize = true;
            this.chkLoyaltyEnabled.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.chkLoyaltyEnabled.Location = new System.Drawing.Point(70, 30);
            this.chkLoyaltyEnabled.Name = "chkLoyaltyEnabled";
            this.chkLoyaltyEnabled.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkLoyaltyEnabled.Size = new System.Drawing.Size(96, 19);
            this.chkLoyaltyEnabled.TabIndex = 0;
            this.chkLoyaltyEnabled.Text = "تفعيل نظام الولاء";
            this.chkLoyaltyEnabled.UseVisualStyleBackColor = true;
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label11.Location = new System.Drawing.Point(400, 65);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(125, 15);
            this.label11.Text = "معدل كسب (مبلغ/نقطة):";
            //
            // numLoyaltyRate
            //
            this.numLoyaltyRate.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.numLoyaltyRate.Location = new System.Drawing.Point(70, 62);
            this.numLoyaltyRate.Name = "numLoyaltyRate";
            this.numLoyaltyRate.Size = new System.Drawing.Size(120, 23);
            this.numLoyaltyRate.TabIndex = 1;
            this.numLoyaltyRate.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numLoyaltyRate.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label12.Location = new System.Drawing.Point(400, 100);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(120, 15);
            this.label12.Text = "قيمة النقطة (عملة):";
            //
            // numLoyaltyPointsValue
            //
            this.numLoyaltyPointsValue.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.numLoyaltyPointsValue.Location = new System.Drawing.Point(70, 97);
            this.numLoyaltyPointsValue.Name = "numLoyaltyPointsValue";
            this.numLoyaltyPointsValue.DecimalPlaces = 2;
            this.numLoyaltyPointsValue.Size = new System.Drawing.Size(120, 23);
            this.numLoyaltyPointsValue.TabIndex = 2;
            this.numLoyaltyPointsValue.Value = new decimal(new int[] { 10, 0, 0, 0 });
            //
            // grpPrinters
            //
            this.grpPrinters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPrinters.Controls.Add(this.label9);
            this.grpPrinters.Controls.Add(this.cmbPrinters);
            this.grpPrinters.Controls.Add(this.chkAutoPrint);
            this.grpPrinters.Controls.Add(this.chkRequireCashierClosePassword);
            this.grpPrinters.Location = new System.Drawing.Point(12, 620);
            this.grpPrinters.Name = "grpPrinters";
            this.grpPrinters.Size = new System.Drawing.Size(560, 120);
            this.grpPrinters.TabIndex = 3;
            this.grpPrinters.TabStop = false;
            this.grpPrinters.Text = "الطابعات";
            //
            // label9
            //
            this.label9.AutoSize = true;
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.label9.Location = new System.Drawing.Point(400, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 15);
            this.label9.Text = "طابعة الفواتير:";
            //
            // cmbPrinters
            //
            this.cmbPrinters.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.cmbPrinters.FormattingEnabled = true;
            this.cmbPrinters.Location = new System.Drawing.Point(70, 27);
            this.cmbPrinters.Name = "cmbPrinters";
            this.cmbPrinters.Size = new System.Drawing.Size(300, 23);
            this.cmbPrinters.TabIndex = 0;
            //
            // chkAutoPrint
            //
            this.chkAutoPrint.AutoSize = true;
            this.chkAutoPrint.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.chkAutoPrint.Location = new System.Drawing.Point(70, 60);
            this.chkAutoPrint.Name = "chkAutoPrint";
            this.chkAutoPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoPrint.Size = new System.Drawing.Size(125, 19);
            this.chkAutoPrint.TabIndex = 1;
            this.chkAutoPrint.Text = "طباعة الفاتورة تلقائياً عند الدفع";
            this.chkAutoPrint.UseVisualStyleBackColor = true;
            //
            // chkRequireCashierClosePassword
            //
            this.chkRequireCashierClosePassword.AutoSize = true;
            this.chkRequireCashierClosePassword.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.chkRequireCashierClosePassword.Location = new System.Drawing.Point(70, 90);
            this.chkRequireCashierClosePassword.Name = "chkRequireCashierClosePassword";
            this.chkRequireCashierClosePassword.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkRequireCashierClosePassword.Size = new System.Drawing.Size(250, 19);
            this.chkRequireCashierClosePassword.TabIndex = 2;
            this.chkRequireCashierClosePassword.Text = "طلب كلمة مرور عند إغلاق الكاشير (POS)";
            this.chkRequireCashierClosePassword.UseVisualStyleBackColor = true;
            //
            // SettingsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 761);
            this.Controls.Add(this.grpPrinters);
            this.Controls.Add(this.grpLoyalty);
            this.Controls.Add(this.grpAppearance);
            this.Controls.Add(this.grpGeneral);
            this.Controls.Add(this.pnlBottom);
            this.Name = "SettingsForm";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "الإعدادات";
            this.pnlBottom.ResumeLayout(false);
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            this.grpAppearance.ResumeLayout(false);
            this.grpAppearance.PerformLayout();
            this.grpLoyalty.ResumeLayout(false);
            this.grpLoyalty.PerformLayout();
            this.grpPrinters.ResumeLayout(false);
            this.grpPrinters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoyaltyRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLoyaltyPointsValue)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
