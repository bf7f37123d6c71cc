namespace FastFoodSystem.UI.Forms
{
    partial class PosForm
    {
        private System.ComponentModel.IContainer components = null;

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
            pnlCategories = new System.Windows.Forms.FlowLayoutPanel();
            pnlProducts = new System.Windows.Forms.FlowLayoutPanel();
            pnlCart = new System.Windows.Forms.Panel();
            dgvCart = new System.Windows.Forms.DataGridView();
            pnlTotal = new System.Windows.Forms.Panel();
            pnlHeader = new System.Windows.Forms.Panel();
            lblCustomer = new System.Windows.Forms.Label();
            cmbCustomers = new System.Windows.Forms.ComboBox();
            lblTotalLabel = new System.Windows.Forms.Label();
            lblTotal = new System.Windows.Forms.Label();
            lblDiscountLabel = new System.Windows.Forms.Label();
            numDiscount = new System.Windows.Forms.NumericUpDown();
            btnPay = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            chkPrintReceipt = new System.Windows.Forms.CheckBox();
            pnlCart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCart).BeginInit();
            pnlTotal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numDiscount).BeginInit();
            pnlCenter = new System.Windows.Forms.Panel();
            pnlPagination = new System.Windows.Forms.Panel();
            btnNext = new System.Windows.Forms.Button();
            btnPrev = new System.Windows.Forms.Button();
            lblPageNumber = new System.Windows.Forms.Label();
            pnlHeader.SuspendLayout();
            pnlCenter.SuspendLayout();
            pnlPagination.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlHeader.Controls.Add(cmbCustomers);
            pnlHeader.Controls.Add(lblCustomer);
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new System.Drawing.Size(1000, 50);
            pnlHeader.TabIndex = 0;
            // 
            // lblCustomer
            // 
            lblCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCustomer.AutoSize = true;
            lblCustomer.Font = new System.Drawing.Font("Segoe UI", 12f, System.Drawing.FontStyle.Bold);
            lblCustomer.Location = new System.Drawing.Point(920, 15);
            lblCustomer.Name = "lblCustomer";
            lblCustomer.Size = new System.Drawing.Size(61, 21);
            lblCustomer.TabIndex = 0;
            lblCustomer.Text = "العميل:";
            // 
            // cmbCustomers
            // 
            cmbCustomers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmbCustomers.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            cmbCustomers.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            cmbCustomers.Font = new System.Drawing.Font("Segoe UI", 12f);
            cmbCustomers.FormattingEnabled = true;
            cmbCustomers.Location = new System.Drawing.Point(600, 12);
            cmbCustomers.Name = "cmbCustomers";
            cmbCustomers.Size = new System.Drawing.Size(300, 29);
            cmbCustomers.TabIndex = 1;
            // 
            // pnlCategories
            // 
            pnlCategories.AutoScroll = true;
            pnlCategories.BackColor = System.Drawing.Color.WhiteSmoke;
            pnlCategories.Dock = System.Windows.Forms.DockStyle.Left;
            pnlCategories.Name = "pnlCategories";
            pnlCategories.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            pnlCategories.Size = new System.Drawing.Size(175, 600);
            pnlCategories.TabIndex = 0;
            // 
            // pnlCenter
            // 
            pnlCenter.Controls.Add(pnlProducts);
            pnlCenter.Controls.Add(pnlPagination);
            pnlCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlCenter.Location = new System.Drawing.Point(175, 50);
            pnlCenter.Name = "pnlCenter";
            pnlCenter.Size = new System.Drawing.Size(455, 550);
            pnlCenter.TabIndex = 1;
            // 
            // pnlProducts
            // 
            pnlProducts.AutoScroll = true;
            pnlProducts.BackColor = System.Drawing.Color.White;
            pnlProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlProducts.Location = new System.Drawing.Point(0, 0);
            pnlProducts.Name = "pnlProducts";
            pnlProducts.Padding = new System.Windows.Forms.Padding(5);
            pnlProducts.Size = new System.Drawing.Size(455, 505);
            pnlProducts.TabIndex = 0;
            // 
            // pnlPagination
            // 
            pnlPagination.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            pnlPagination.Controls.Add(lblPageNumber);
            pnlPagination.Controls.Add(btnPrev);
            pnlPagination.Controls.Add(btnNext);
            pnlPagination.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlPagination.Location = new System.Drawing.Point(0, 505);
            pnlPagination.Name = "pnlPagination";
            pnlPagination.Size = new System.Drawing.Size(455, 45);
            pnlPagination.TabIndex = 1;
            // 
            // btnNext
            // 
            btnNext.Location = new System.Drawing.Point(20, 10);
            btnNext.Name = "btnNext";
            btnNext.Size = new System.Drawing.Size(80, 30);
            btnNext.TabIndex = 0;
            btnNext.Text = "التالي >>";
            btnNext.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            btnPrev.Location = new System.Drawing.Point(220, 10);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new System.Drawing.Size(80, 30);
            btnPrev.TabIndex = 1;
            btnPrev.Text = "<< السابق";
            btnPrev.UseVisualStyleBackColor = true;
            // 
            // lblPageNumber
            // 
            lblPageNumber.AutoSize = true;
            lblPageNumber.Font = new System.Drawing.Font("Segoe UI", 10f, System.Drawing.FontStyle.Bold);
            lblPageNumber.Location = new System.Drawing.Point(130, 15);
            lblPageNumber.Name = "lblPageNumber";
            lblPageNumber.Size = new System.Drawing.Size(60, 19);
            lblPageNumber.TabIndex = 2;
            lblPageNumber.Text = "صفحة 1";
            // 
            // pnlCart
            // 
            pnlCart.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            pnlCart.Controls.Add(dgvCart);
            pnlCart.Controls.Add(pnlTotal);
            pnlCart.Dock = System.Windows.Forms.DockStyle.Right;
            pnlCart.Location = new System.Drawing.Point(630, 0);
            pnlCart.Name = "pnlCart";
            pnlCart.Size = new System.Drawing.Size(370, 600);
            pnlCart.TabIndex = 2;
            // 
            // dgvCart
            // 
            dgvCart.AllowUserToAddRows = false;
            dgvCart.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dgvCart.BackgroundColor = System.Drawing.Color.White;
            dgvCart.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvCart.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvCart.Location = new System.Drawing.Point(0, 0);
            dgvCart.Name = "dgvCart";
            dgvCart.ReadOnly = true;
            dgvCart.RowTemplate.Height = 25;
            dgvCart.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgvCart.Size = new System.Drawing.Size(370, 455);
            dgvCart.TabIndex = 1;
            // 
            // pnlTotal
            // 
            pnlTotal.BackColor = System.Drawing.Color.White;
            pnlTotal.Controls.Add(chkPrintReceipt);
            pnlTotal.Controls.Add(btnCancel);
            pnlTotal.Controls.Add(btnPay);
            pnlTotal.Controls.Add(lblTotal);
            pnlTotal.Controls.Add(lblTotalLabel);
            pnlTotal.Controls.Add(lblDiscountLabel);
            pnlTotal.Controls.Add(numDiscount);
            pnlTotal.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlTotal.Location = new System.Drawing.Point(0, 455);
            pnlTotal.Name = "pnlTotal";
            pnlTotal.Size = new System.Drawing.Size(370, 145);
            pnlTotal.TabIndex = 0;
            // 
            // lblTotalLabel
            // 
            lblTotalLabel.AutoSize = true;
            lblTotalLabel.Font = new System.Drawing.Font("Segoe UI", 13f, System.Drawing.FontStyle.Bold);
            lblTotalLabel.Location = new System.Drawing.Point(255, 6);
            lblTotalLabel.Name = "lblTotalLabel";
            lblTotalLabel.Size = new System.Drawing.Size(78, 25);
            lblTotalLabel.TabIndex = 0;
            lblTotalLabel.Text = "الإجمالي:";
            // 
            // lblTotal
            // 
            lblTotal.AutoSize = true;
            lblTotal.Font = new System.Drawing.Font("Segoe UI", 18f, System.Drawing.FontStyle.Bold);
            lblTotal.ForeColor = System.Drawing.Color.FromArgb(40, 167, 69);
            lblTotal.Location = new System.Drawing.Point(30, 2);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new System.Drawing.Size(64, 32);
            lblTotal.TabIndex = 1;
            lblTotal.Text = "0.00";
            // 
            // lblDiscountLabel
            // 
            lblDiscountLabel.AutoSize = true;
            lblDiscountLabel.Font = new System.Drawing.Font("Segoe UI", 11f, System.Drawing.FontStyle.Bold);
            lblDiscountLabel.Location = new System.Drawing.Point(265, 42);
            lblDiscountLabel.Name = "lblDiscountLabel";
            lblDiscountLabel.Size = new System.Drawing.Size(56, 20);
            lblDiscountLabel.TabIndex = 5;
            lblDiscountLabel.Text = "الخصم:";
            // 
            // numDiscount
            // 
            numDiscount.Font = new System.Drawing.Font("Segoe UI", 11f, System.Drawing.FontStyle.Bold);
            numDiscount.Location = new System.Drawing.Point(145, 40);
            numDiscount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            numDiscount.Name = "numDiscount";
            numDiscount.Size = new System.Drawing.Size(95, 27);
            numDiscount.TabIndex = 6;
            // 
            // btnPay
            // 
            btnPay.BackColor = System.Drawing.Color.FromArgb(40, 167, 69);
            btnPay.FlatAppearance.BorderSize = 0;
            btnPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPay.Font = new System.Drawing.Font("Segoe UI", 13f, System.Drawing.FontStyle.Bold);
            btnPay.ForeColor = System.Drawing.Color.White;
            btnPay.Location = new System.Drawing.Point(10, 80);
            btnPay.Name = "btnPay";
            btnPay.Size = new System.Drawing.Size(165, 52);
            btnPay.TabIndex = 2;
            btnPay.Text = "دفع (Enter)";
            btnPay.UseVisualStyleBackColor = false;
            btnPay.Click += new System.EventHandler(btnPay_Click);
            // 
            // chkPrintReceipt
            // 
            chkPrintReceipt.AutoSize = true;
            chkPrintReceipt.Checked = true;
            chkPrintReceipt.CheckState = System.Windows.Forms.CheckState.Checked;
            chkPrintReceipt.Font = new System.Drawing.Font("Segoe UI", 9.5f, System.Drawing.FontStyle.Bold);
            chkPrintReceipt.Location = new System.Drawing.Point(15, 43);
            chkPrintReceipt.Name = "chkPrintReceipt";
            chkPrintReceipt.Size = new System.Drawing.Size(100, 21);
            chkPrintReceipt.TabIndex = 4;
            chkPrintReceipt.Text = "طباعة الفاتورة";
            chkPrintReceipt.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.FromArgb(220, 53, 69);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnCancel.Font = new System.Drawing.Font("Segoe UI", 13f, System.Drawing.FontStyle.Bold);
            btnCancel.ForeColor = System.Drawing.Color.White;
            btnCancel.Location = new System.Drawing.Point(185, 80);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(165, 52);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "إغلاق (Del)";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // PosForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1000, 600);
            Controls.Add(pnlCenter);
            Controls.Add(pnlCategories);
            Controls.Add(pnlCart);
            Controls.Add(pnlHeader);
            Name = "PosForm";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            RightToLeftLayout = true;
            Text = "PosForm";
            pnlCart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvCart).EndInit();
            pnlTotal.ResumeLayout(false);
            pnlTotal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numDiscount).EndInit();
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            pnlCenter.ResumeLayout(false);
            pnlPagination.ResumeLayout(false);
            pnlPagination.PerformLayout();
            ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel pnlCategories;
        private System.Windows.Forms.FlowLayoutPanel pnlProducts;
        private System.Windows.Forms.Panel pnlCart;
        private System.Windows.Forms.DataGridView dgvCart;
        private System.Windows.Forms.Panel pnlTotal;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPay;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblTotalLabel;
        private System.Windows.Forms.CheckBox chkPrintReceipt;
        private System.Windows.Forms.Label lblDiscountLabel;
        private System.Windows.Forms.NumericUpDown numDiscount;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblCustomer;
        private System.Windows.Forms.ComboBox cmbCustomers;
        private System.Windows.Forms.Panel pnlCenter;
        private System.Windows.Forms.Panel pnlPagination;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Label lblPageNumber;
    }
}
