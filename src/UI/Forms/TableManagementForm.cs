using System.Drawing.Drawing2D;

namespace FastFoodSystem.UI.Forms
{
    public partial class TableManagementForm : Form
    {
        private readonly DAL.Repositories.TableRepository _tableRepo;
        private readonly DAL.Repositories.ProductRepository _productRepo;
        private FlowLayoutPanel _flowTables;
        private Panel _pnlSidePanel;
        private Label _lblStats;
        private List<Models.RestaurantTable> _tables;
        private Models.RestaurantTable _selectedTable;
        private Models.TableOrder _currentOrder;

        public TableManagementForm()
        {
            InitializeComponent();
            _tableRepo = new DAL.Repositories.TableRepository();
            _productRepo = new DAL.Repositories.ProductRepository();
            InitializeComponents();
            UI.Helpers.StyleHelper.ApplyFormStyle(this);
        }

        private void InitializeComponents()
        {
            this.Text = "إدارة الطاولات";
            this.Size = new Size(1200, 800);
            this.WindowState = FormWindowState.Maximized;

            // Header
            var pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 70,
                BackColor = UI.Helpers.StyleHelper.Colors.Primary
            };

            var lblTitle = new Label
            {
                Text = "إدارة الطاولات والحجوزات",
                Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 18, FontStyle.Bold),
                ForeColor = Color.White,
                AutoSize = true,
                Location = new Point(20, 18)
            };

            _lblStats = new Label
            {
                Text = "جاري التحميل...",
                Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 11F),
                ForeColor = Color.White,
                AutoSize = true,
                Location = new Point(360, 24)
            };

            var btnRefresh = new Button
            {
                Text = "تحديث",
                Location = new Point(700, 15),
                Size = new Size(100, 40)
            };
            UI.Helpers.StyleHelper.ApplyButtonStyle(btnRefresh);
            btnRefresh.Click += (s, e) => LoadTables();

            var btnAdd = new Button
            {
                Text = "+ طاولة جديدة",
                Location = new Point(810, 15),
                Size = new Size(130, 40)
            };
            UI.Helpers.StyleHelper.ApplyButtonStyle(btnAdd);
            btnAdd.Click += (s, e) => ShowAddTableDialog();

            var btnReservations = new Button
            {
                Text = "الحجوزات",
                Location = new Point(950, 15),
                Size = new Size(120, 40)
            };
            UI.Helpers.StyleHelper.ApplyButtonStyle(btnReservations);
            btnReservations.Click += (s, e) => ShowReservationsDialog();

            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(_lblStats);
            pnlHeader.Controls.Add(btnRefresh);
            pnlHeader.Controls.Add(btnAdd);
            pnlHeader.Controls.Add(btnReservations);

            // قسم تقسيم النافذة
            var splitContainer = new SplitContainer
            {
                Dock = DockStyle.Fill,
                SplitterDistance = 900,
                Orientation = Orientation.Vertical
            };

            // لوحة الطاولات
            _flowTables = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = UI.Helpers.StyleHelper.Colors.Background,
                Padding = new Padding(20),
                FlowDirection = FlowDirection.RightToLeft
            };

            // لوحة التفاصيل
            _pnlSidePanel = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = UI.Helpers.StyleHelper.Colors.Surface,
                Padding = new Padding(15),
                AutoScroll = true,
                Visible = false
            };

            splitContainer.Panel1.Controls.Add(_flowTables);
            splitContainer.Panel2.Controls.Add(_pnlSidePanel);

            this.Controls.Add(splitContainer);
            this.Controls.Add(pnlHeader);
        }

        private void LoadTables()
        {
            // Disposing an old card removes it from the panel and releases its menu, tooltip and font.
            foreach (var oldCard in _flowTables.Controls.Cast<Control>().ToList()) oldCard.Dispose();
            _tables = _tableRepo.GetAllTables();

            foreach (var table in _tables)
            {
                var card = CreateTableCard(table);
                _flowTables.Controls.Add(card);
            }

            UpdateStatistics();
        }

        private Panel CreateTableCard(Models.RestaurantTable table)
        {
            var card = new Panel
            {
                Size = new Size(200, 180),
                Margin = new Padding(15),
                Cursor = Cursors.Hand,
                Tag = table
            };
            card.Paint += (s, e) =>
            {
                var g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // تظليل ناعم
                for (int i = 0; i < 4; i++)
                {
                    using (var shadowPath = new GraphicsPath())
                    {
                        int cr = 15;
                        shadowPath.AddArc(i + 2, i + 2, cr * 2, cr * 2, 180, 90);
                        shadowPath.AddArc(card.Width - cr * 2 - i - 2, i + 2, cr * 2, cr * 2, 270, 90);
                        shadowPath.AddArc(card.Width - cr * 2 - i - 2, card.Height - cr * 2 - i - 2, cr * 2, cr * 2, 0, 90);
                        shadowPath.AddArc(i + 2, card.Height - cr * 2 - i - 2, cr * 2, cr * 2, 90, 90);
                        shadowPath.CloseFigure();
                        using (var shadowBr = new SolidBrush(Color.FromArgb(20 - i * 5, 0, 0, 0)))
                        {
                            g.FillPath(shadowBr, shadowPath);
                        }
                    }
                }

                // البطاقة
                using (var path = new GraphicsPath())
                {
                    int radius = 15;
                    path.AddArc(0, 0, radius * 2, radius * 2, 180, 90);
                    path.AddArc(card.Width - radius * 2, 0, radius * 2, radius * 2, 270, 90);
                    path.AddArc(card.Width - radius * 2, card.Height - radius * 2, radius * 2, radius * 2, 0, 90);
                    path.AddArc(0, card.Height - radius * 2, radius * 2, radius * 2, 90, 90);
                    path.CloseFigure();

                    card.Region = new Region(path);

                    using (var brush = new SolidBrush(UI.Helpers.StyleHelper.Colors.Surface))
                    {
                        g.FillPath(brush, path);
                    }
                }

                // شريط حالة الطاولة العلوي
                using (var topBrush = new SolidBrush(table.StatusColor))
                {
                    g.FillRectangle(topBrush, 0, 0, card.Width, 8);
                }

                // رسم شكل الطاولة
                DrawTableVector(g, card.Width / 2, 48, table);

                using (var fontBold = new Font(UI.Helpers.StyleHelper.DefaultFontName, 15, FontStyle.Bold))
                {
                    using (var tBrush = new SolidBrush(UI.Helpers.StyleHelper.Colors.TextPrimary))
                    {
                        string title = "طاولة " + table.TableNumber;
                        SizeF sz = g.MeasureString(title, fontBold);
                        g.DrawString(title, fontBold, tBrush, (card.Width - sz.Width) / 2, 85);
                    }
                }

                // حالة الطاولة
                using (var fontStatus = new Font(UI.Helpers.StyleHelper.DefaultFontName, 11, FontStyle.Bold))
                {
                    using (var statusBrush = new SolidBrush(table.StatusColor))
                    {
                        SizeF sz = g.MeasureString(table.StatusDisplay, fontStatus);
                        g.DrawString(table.StatusDisplay, fontStatus, statusBrush, (card.Width - sz.Width) / 2, 114);
                    }
                }

                // عدد الكراسي
                using (var fontCap = new Font(UI.Helpers.StyleHelper.DefaultFontName, 10))
                {
                    using (var capBrush = new SolidBrush(UI.Helpers.StyleHelper.Colors.TextSecondary))
                    {
                        string capStr = $"السعة: {table.Capacity} أشخاص";
                        SizeF sz = g.MeasureString(capStr, fontCap);
                        g.DrawString(capStr, fontCap, capBrush, (card.Width - sz.Width) / 2, 142);
                    }
                }
            };

            // زر حذف سريع في زاوية البطاقة
            var btnDeleteTable = new Button
            {
                Text = "✕",
                Size = new Size(24, 24),
                Location = new Point(8, 12),
                BackColor = Color.FromArgb(254, 242, 242),
                ForeColor = Color.FromArgb(220, 53, 69),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9F, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnDeleteTable.FlatAppearance.BorderColor = Color.FromArgb(252, 165, 165);
            btnDeleteTable.FlatAppearance.BorderSize = 1;
            var toolTip = new ToolTip();
            toolTip.SetToolTip(btnDeleteTable, "حذف هذه الطاولة");
            btnDeleteTable.Click += (s, e) => DeleteTable(table);
            card.Controls.Add(btnDeleteTable);

            // قائمة السياق (ContextMenu)
            var contextMenu = new ContextMenuStrip();

            if (table.Status == Models.TableStatus.Available)
            {
                contextMenu.Items.Add("فتح طلب جديد", null, (s, e) => { SelectTable(table); OpenNewOrder(); });
                contextMenu.Items.Add("حجز الطاولة", null, (s, e) => { SelectTable(table); ReserveTable(); });
            }

            contextMenu.Items.Add("تعديل الطاولة", null, (s, e) => EditTable(table));
            contextMenu.Items.Add("تغيير الحالة", null, (s, e) => { SelectTable(table); ChangeTableStatus(); });
            contextMenu.Items.Add(new ToolStripSeparator());

            var deleteItem = new ToolStripMenuItem("حذف الطاولة", null, (s, e) => DeleteTable(table));
            deleteItem.ForeColor = Color.FromArgb(220, 53, 69);
            contextMenu.Items.Add(deleteItem);

            card.ContextMenuStrip = contextMenu;
            card.Disposed += (s, e) => { toolTip.Dispose(); contextMenu.Dispose(); btnDeleteTable.Font.Dispose(); };

            card.Click += (s, e) => SelectTable(table);
            card.MouseEnter += (s, e) => card.BackColor = Color.FromArgb(245, 245, 245);
            card.MouseLeave += (s, e) => card.BackColor = UI.Helpers.StyleHelper.Colors.Surface;

            return card;
        }

        private void SelectTable(Models.RestaurantTable table)
        {
            _selectedTable = table;
            _currentOrder = _tableRepo.GetActiveTableOrder(table.TableId);
            ShowSidePanel();
        }

        private void ShowSidePanel()
        {
            foreach (var oldControl in _pnlSidePanel.Controls.Cast<Control>().ToList()) oldControl.Dispose();
            _pnlSidePanel.Visible = true;

            if (_selectedTable == null) return;

            // عنوان الطاولة
            var lblTableName = new Label
            {
                Text = "طاولة " + _selectedTable.TableNumber,
                Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 18, FontStyle.Bold),
                ForeColor = UI.Helpers.StyleHelper.Colors.Primary,
                AutoSize = true,
                Location = new Point(15, 15)
            };

            // حالة الطاولة
            var lblStatus = new Label
            {
                Text = _selectedTable.StatusDisplay,
                Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 12),
                ForeColor = _selectedTable.StatusColor,
                AutoSize = true,
                Location = new Point(15, 50)
            };

            _pnlSidePanel.Controls.Add(lblTableName);
            _pnlSidePanel.Controls.Add(lblStatus);

            int yPos = 90;

            if (_selectedTable.Status == Models.TableStatus.Available)
            {
                var btnOpenOrder = new Button
                {
                    Text = "فتح طلب جديد",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 50),
                    Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 12, FontStyle.Bold)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnOpenOrder);
                btnOpenOrder.Click += (s, e) => OpenNewOrder();
                _pnlSidePanel.Controls.Add(btnOpenOrder);

                yPos += 70;

                var btnReserve = new Button
                {
                    Text = "حجز الطاولة",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 45)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnReserve);
                btnReserve.Click += (s, e) => ReserveTable();
                _pnlSidePanel.Controls.Add(btnReserve);
            }
            else if (_selectedTable.Status == Models.TableStatus.Occupied && _currentOrder != null)
            {
                // عرض معلومات الطلب
                var lblCustomer = new Label
                {
                    Text = $"العميل: {_currentOrder.CustomerName}\nالأشخاص: {_currentOrder.NumberOfGuests}\nالوقت: {_currentOrder.StartTime:HH:mm}",
                    Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 11),
                    ForeColor = UI.Helpers.StyleHelper.Colors.TextPrimary,
                    AutoSize = true,
                    Location = new Point(15, yPos)
                };
                _pnlSidePanel.Controls.Add(lblCustomer);

                yPos += 80;

                var btnAddItem = new Button
                {
                    Text = "+ إضافة أصناف",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 45)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnAddItem);
                btnAddItem.Click += (s, e) => AddItemsToOrder();
                _pnlSidePanel.Controls.Add(btnAddItem);

                yPos += 55;

                var btnViewOrder = new Button
                {
                    Text = "عرض الطلب",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 45)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnViewOrder);
                btnViewOrder.Click += (s, e) => ViewOrderDetails();
                _pnlSidePanel.Controls.Add(btnViewOrder);

                yPos += 55;

                var btnCheckout = new Button
                {
                    Text = "إتمام الدفع",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 50),
                    Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 12, FontStyle.Bold)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnCheckout);
                btnCheckout.Click += (s, e) => CheckoutOrder();
                _pnlSidePanel.Controls.Add(btnCheckout);
            }
            else if (_selectedTable.Status == Models.TableStatus.Reserved)
            {
                var btnCancelReservation = new Button
                {
                    Text = "إلغاء الحجز",
                    Location = new Point(15, yPos),
                    Size = new Size(250, 45)
                };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnCancelReservation);
                btnCancelReservation.Click += (s, e) => CancelReservation();
                _pnlSidePanel.Controls.Add(btnCancelReservation);
            }

            yPos += 70;

            // فاصل
            var sepLine = new Panel
            {
                Location = new Point(15, yPos),
                Size = new Size(250, 2),
                BackColor = UI.Helpers.StyleHelper.Colors.Border
            };
            _pnlSidePanel.Controls.Add(sepLine);

            yPos += 20;

            // أزرار التعديل والحذف
            var btnEditTable = new Button
            {
                Text = "تعديل الطاولة",
                Location = new Point(15, yPos),
                Size = new Size(250, 40)
            };
            UI.Helpers.StyleHelper.ApplyButtonStyle(btnEditTable);
            btnEditTable.Click += (s, e) => EditTable();
            _pnlSidePanel.Controls.Add(btnEditTable);

            yPos += 50;

            var btnChangeStatus = new Button
            {
                Text = "تغيير الحالة",
                Location = new Point(15, yPos),
                Size = new Size(250, 40)
            };
            UI.Helpers.StyleHelper.ApplyButtonStyle(btnChangeStatus);
            btnChangeStatus.Click += (s, e) => ChangeTableStatus();
            _pnlSidePanel.Controls.Add(btnChangeStatus);

            yPos += 50;

            var btnDeleteTable = new Button
            {
                Text = "حذف الطاولة",
                Location = new Point(15, yPos),
                Size = new Size(250, 40),
                BackColor = Color.FromArgb(220, 53, 69),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font(UI.Helpers.StyleHelper.DefaultFontName, 11, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnDeleteTable.FlatAppearance.BorderSize = 0;
            btnDeleteTable.Click += (s, e) => DeleteTable(_selectedTable);
            _pnlSidePanel.Controls.Add(btnDeleteTable);
        }

        private void UpdateStatistics()
        {
            var (total, available, occupied, reserved) = _tableRepo.GetTableStatistics();
            _lblStats.Text = $"الإجمالي: {total}  |  متاح: {available}  |  مشغول: {occupied}  |  محجوز: {reserved}";
        }

        // Actions
        private void OpenNewOrder()
        {
            using (var form = new Form())
            {
                form.Text = "فتح طلب جديد";
                form.Size = new Size(400, 300);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;

                var lblName = new Label { Text = "اسم العميل:", Location = new Point(250, 30), AutoSize = true };
                var txtName = new TextBox { Location = new Point(50, 27), Width = 180 };

                var lblGuests = new Label { Text = "عدد الأشخاص:", Location = new Point(250, 70), AutoSize = true };
                var nudGuests = new NumericUpDown { Location = new Point(50, 67), Width = 180, Minimum = 1, Maximum = 50, Value = 2 };

                var lblNotes = new Label { Text = "ملاحظات:", Location = new Point(250, 110), AutoSize = true };
                var txtNotes = new TextBox { Location = new Point(50, 107), Width = 180, Height = 60, Multiline = true };

                var btnCreate = new Button { Text = "فتح الطلب", Location = new Point(130, 200), Size = new Size(100, 40), DialogResult = DialogResult.OK };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnCreate);

                form.Controls.Add(lblName);
                form.Controls.Add(txtName);
                form.Controls.Add(lblGuests);
                form.Controls.Add(nudGuests);
                form.Controls.Add(lblNotes);
                form.Controls.Add(txtNotes);
                form.Controls.Add(btnCreate);

                form.AcceptButton = btnCreate;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    var order = new Models.TableOrder
                    {
                        TableId = _selectedTable.TableId,
                        CustomerName = txtName.Text,
                        NumberOfGuests = (int)nudGuests.Value,
                        Notes = txtNotes.Text
                    };

                    var orderId = _tableRepo.CreateTableOrder(order);
                    _tableRepo.UpdateTableStatus(_selectedTable.TableId, Models.TableStatus.Occupied, orderId);

                    MessageBox.Show("تم فتح الطلب بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadTables();
                    SelectTable(_tableRepo.GetTableById(_selectedTable.TableId));
                }
            }
        }

        private void AddItemsToOrder()
        {
            using (var form = new Form())
            {
                form.Text = "إضافة أصناف";
                form.Size = new Size(400, 250);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;

                var lblProduct = new Label { Text = "الصنف:", Location = new Point(250, 30), AutoSize = true };
                var cmbProduct = new ComboBox { Location = new Point(50, 27), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "NameAr" };
                cmbProduct.Items.AddRange(_productRepo.GetAllProducts().ToArray());

                var lblQuantity = new Label { Text = "الكمية:", Location = new Point(250, 70), AutoSize = true };
                var nudQuantity = new NumericUpDown { Location = new Point(50, 67), Width = 180, Minimum = 1, Maximum = 100, Value = 1 };

                var btnAdd = new Button { Text = "إضافة", Location = new Point(130, 140), Size = new Size(100, 40), DialogResult = DialogResult.OK };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnAdd);

                form.Controls.AddRange(new Control[] { lblProduct, cmbProduct, lblQuantity, nudQuantity, btnAdd });
                form.AcceptButton = btnAdd;

                if (form.ShowDialog() == DialogResult.OK && cmbProduct.SelectedItem is Models.Product product)
                {
                    _tableRepo.AddItemToTableOrder(_currentOrder.TableOrderId, new Models.TableOrderItem
                    {
                        ProductId = product.ProductId,
                        ProductName = product.NameAr,
                        Quantity = (int)nudQuantity.Value,
                        UnitPrice = product.Price,
                        Subtotal = product.Price * nudQuantity.Value,
                        Notes = ""
                    });
                    // Reread so that the order's view and checkout include the new line.
                    _currentOrder = _tableRepo.GetActiveTableOrder(_selectedTable.TableId);
                }
            }
        }

        private void ViewOrderDetails()
        {
            if (_currentOrder == null) return;

            var itemsList = string.Join("\n", _currentOrder.Items.Select(i =>
                $"{i.ProductName} x{i.Quantity} = {i.Subtotal:C2}"));

            var total = _currentOrder.Items.Sum(i => i.Subtotal);

            MessageBox.Show(
                $"العميل: {_currentOrder.CustomerName}\n" +
                $"الأشخاص: {_currentOrder.NumberOfGuests}\n" +
                $"وقت البدء: {_currentOrder.StartTime:HH:mm}\n\n" +
                $"الأصناف:\n{itemsList}\n\n" +
                $"الإجمالي: {total:C2}",
                "تفاصيل الطلب",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        private void CheckoutOrder()
        {
            if (_currentOrder == null || _currentOrder.Items.Count == 0)
            {
                MessageBox.Show("الطلب فارغ!", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var result = MessageBox.Show("هل تريد إتمام الدفع وإغلاق الطلب؟", "تأكيد", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // The order's lines become one cash sale of their total, and the order is closed
                // with that sale before the table is freed.
                var total = _currentOrder.Items.Sum(i => i.Subtotal);
                var sale = new Models.Sale { UserId = BLL.Services.AuthenticationService.CurrentUser?.UserId ?? 1, TotalAmount = total, FinalAmount = total, PaymentMethod = "Cash", Notes = "طاولة " + _selectedTable.TableNumber };
                int saleId = new DAL.Repositories.SaleRepository().CreateSale(sale, _currentOrder.Items.Select(i => new Models.SaleItem
                {
                    ProductId = i.ProductId,
                    ProductName = i.ProductName,
                    Quantity = i.Quantity,
                    UnitPrice = i.UnitPrice,
                    Subtotal = i.Subtotal
                }).ToList());
                _tableRepo.CloseTableOrder(_currentOrder.TableOrderId, total, saleId);
                _tableRepo.UpdateTableStatus(_selectedTable.TableId, Models.TableStatus.Available);
                MessageBox.Show("تم إتمام الدفع بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LoadTables();
                _pnlSidePanel.Visible = false;
            }
        }

        private void ReserveTable()
        {
            if (_selectedTable == null) return;

            using (var dialog = new TableReservationDialog(_selectedTable))
            {
                var parentForm = this.FindForm() ?? this;
                dialog.TopMost = parentForm.TopMost;
                if (dialog.ShowDialog(parentForm) == DialogResult.OK)
                {
                    LoadTables();
                    _pnlSidePanel.Visible = false;
                }
            }
        }

        private void CancelReservation()
        {
            if (_selectedTable == null) return;

            var parentForm = this.FindForm() ?? this;
            var result = MessageBox.Show(parentForm,
                $"هل أنت متأكد من إلغاء حجز طاولة {_selectedTable.TableNumber} وإعادتها لمتاحة؟",
                "تأكيد إلغاء الحجز",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                try
                {
                    var reservations = _tableRepo.GetReservationsByTable(_selectedTable.TableId);
                    foreach (var res in reservations)
                    {
                        _tableRepo.CancelReservation(res.ReservationId);
                    }
                    _tableRepo.UpdateTableStatus(_selectedTable.TableId, Models.TableStatus.Available);

                    MessageBox.Show(parentForm, "تم إلغاء الحجز وإتاحة الطاولة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadTables();
                    _pnlSidePanel.Visible = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(parentForm, "خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // تعديل بيانات الطاولة
        private void EditTable(Models.RestaurantTable table = null)
        {
            var targetTable = table ?? _selectedTable;
            if (targetTable == null) return;

            using (var form = new Form())
            {
                form.Text = "تعديل بيانات طاولة " + targetTable.TableNumber;
                form.Size = new Size(400, 360);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;
                form.MaximizeBox = false;
                form.MinimizeBox = false;

                var lblNumber = new Label { Text = "رقم الطاولة:", Location = new Point(250, 30), AutoSize = true };
                var txtNumber = new TextBox { Location = new Point(50, 27), Width = 180, Text = targetTable.TableNumber };

                var lblName = new Label { Text = "الاسم:", Location = new Point(250, 70), AutoSize = true };
                var txtName = new TextBox { Location = new Point(50, 67), Width = 180, Text = targetTable.Name };

                var lblCapacity = new Label { Text = "السعة:", Location = new Point(250, 110), AutoSize = true };
                var nudCapacity = new NumericUpDown { Location = new Point(50, 107), Width = 180, Minimum = 1, Maximum = 50, Value = Math.Max(1, targetTable.Capacity) };

                var lblLocation = new Label { Text = "الموقع:", Location = new Point(250, 150), AutoSize = true };
                var txtLocation = new TextBox { Location = new Point(50, 147), Width = 180, Text = targetTable.Location };

                var lblNotes = new Label { Text = "ملاحظات:", Location = new Point(250, 190), AutoSize = true };
                var txtNotes = new TextBox { Location = new Point(50, 187), Width = 180, Text = targetTable.Notes };

                var btnSave = new Button { Text = "حفظ التعديلات", Location = new Point(130, 255), Size = new Size(120, 40), DialogResult = DialogResult.OK };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnSave);

                form.Controls.AddRange(new Control[] { lblNumber, txtNumber, lblName, txtName, lblCapacity, nudCapacity, lblLocation, txtLocation, lblNotes, txtNotes, btnSave });
                form.AcceptButton = btnSave;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    targetTable.TableNumber = txtNumber.Text.Trim();
                    targetTable.Name = txtName.Text.Trim();
                    targetTable.Capacity = (int)nudCapacity.Value;
                    targetTable.Location = txtLocation.Text.Trim();
                    targetTable.Notes = txtNotes.Text.Trim();

                    _tableRepo.UpdateTable(targetTable);
                    MessageBox.Show("تم تعديل بيانات الطاولة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadTables();

                    if (_selectedTable?.TableId == targetTable.TableId)
                    {
                        SelectTable(targetTable);
                    }
                }
            }
        }

        // حذف الطاولة
        private void DeleteTable(Models.RestaurantTable table = null)
        {
            var targetTable = table ?? _selectedTable;
            if (targetTable == null) return;

            if (targetTable.Status == Models.TableStatus.Occupied)
            {
                MessageBox.Show("لا يمكن حذف الطاولة لأنها مشغولة حالياً بطلب نشط!\nيرجى إتمام أو إغلاق الطلب أولاً.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var result = MessageBox.Show($"هل أنت متأكد من حذف الطاولة '{targetTable.Name}' (طاولة {targetTable.TableNumber})؟", "تأكيد حذف الطاولة", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    _tableRepo.DeleteTable(targetTable.TableId);
                    MessageBox.Show("تم حذف الطاولة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    if (_selectedTable?.TableId == targetTable.TableId)
                    {
                        _selectedTable = null;
                        _pnlSidePanel.Visible = false;
                    }
                    LoadTables();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ أثناء حذف الطاولة: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ChangeTableStatus()
        {
            using (var form = new Form())
            {
                form.Text = "تغيير حالة الطاولة";
                form.Size = new Size(300, 250);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;

                var cmbStatus = new ComboBox
                {
                    Location = new Point(50, 30),
                    Width = 180,
                    DropDownStyle = ComboBoxStyle.DropDownList
                };
                cmbStatus.Items.AddRange(new[] { "متاحة", "مشغولة", "محجوزة", "تنظيف" });
                cmbStatus.SelectedIndex = (int)_selectedTable.Status;

                var btnSave = new Button { Text = "حفظ", Location = new Point(90, 100), Size = new Size(100, 40), DialogResult = DialogResult.OK };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnSave);

                form.Controls.Add(cmbStatus);
                form.Controls.Add(btnSave);
                form.AcceptButton = btnSave;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    var newStatus = (Models.TableStatus)cmbStatus.SelectedIndex;
                    _tableRepo.UpdateTableStatus(_selectedTable.TableId, newStatus);
                    MessageBox.Show("تم تغيير الحالة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadTables();
                    _pnlSidePanel.Visible = false;
                }
            }
        }

        private void ShowAddTableDialog()
        {
            using (var form = new Form())
            {
                form.Text = "إضافة طاولة جديدة";
                form.Size = new Size(400, 350);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;

                var lblNumber = new Label { Text = "رقم الطاولة:", Location = new Point(250, 30), AutoSize = true };
                var txtNumber = new TextBox { Location = new Point(50, 27), Width = 180 };

                var lblName = new Label { Text = "الاسم:", Location = new Point(250, 70), AutoSize = true };
                var txtName = new TextBox { Location = new Point(50, 67), Width = 180 };

                var lblCapacity = new Label { Text = "السعة:", Location = new Point(250, 110), AutoSize = true };
                var nudCapacity = new NumericUpDown { Location = new Point(50, 107), Width = 180, Minimum = 1, Maximum = 50, Value = 4 };

                var lblLocation = new Label { Text = "الموقع:", Location = new Point(250, 150), AutoSize = true };
                var txtLocation = new TextBox { Location = new Point(50, 147), Width = 180 };

                var lblNotes = new Label { Text = "ملاحظات:", Location = new Point(250, 190), AutoSize = true };
                var txtNotes = new TextBox { Location = new Point(50, 187), Width = 180 };

                var btnAdd = new Button { Text = "إضافة", Location = new Point(130, 250), Size = new Size(100, 40), DialogResult = DialogResult.OK };
                UI.Helpers.StyleHelper.ApplyButtonStyle(btnAdd);

                form.Controls.Add(lblNumber);
                form.Controls.Add(txtNumber);
                form.Controls.Add(lblName);
                form.Controls.Add(txtName);
                form.Controls.Add(lblCapacity);
                form.Controls.Add(nudCapacity);
                form.Controls.Add(lblLocation);
                form.Controls.Add(txtLocation);
                form.Controls.Add(lblNotes);
                form.Controls.Add(txtNotes);
                form.Controls.Add(btnAdd);

                form.AcceptButton = btnAdd;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    var table = new Models.RestaurantTable
                    {
                        TableNumber = txtNumber.Text,
                        Name = txtName.Text,
                        Capacity = (int)nudCapacity.Value,
                        Location = txtLocation.Text,
                        Notes = txtNotes.Text,
                        Status = Models.TableStatus.Available
                    };

                    _tableRepo.AddTable(table);
                    MessageBox.Show("تم إضافة الطاولة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadTables();
                }
            }
        }

        private void ShowReservationsDialog()
        {
            using (var form = new ReservationManagementForm())
            {
                var parentForm = this.FindForm() ?? this;
                form.TopMost = parentForm.TopMost;
                form.ShowDialog(parentForm);
                LoadTables();
            }
        }

        private void DrawTableVector(Graphics g, int centerX, int centerY, Models.RestaurantTable table)
        {
            var statusColor = table.StatusColor;
            var chairColor = Color.FromArgb(148, 163, 184); // slate-400
            var surfaceColor = Color.FromArgb(248, 250, 252); // slate-50

            int w = 58, h = 34;
            int tableX = centerX - w / 2;
            int tableY = centerY - h / 2;

            // رسم الكراسي بناءً على السعة
            using (var chairBrush = new SolidBrush(chairColor))
            {
                if (table.Capacity <= 2)
                {
                    FillRoundedRect(g, chairBrush, centerX - 14, tableY - 8, 28, 7, 3); // أعلى
                    FillRoundedRect(g, chairBrush, centerX - 14, tableY + h + 1, 28, 7, 3); // أسفل
                }
                else if (table.Capacity <= 4)
                {
                    FillRoundedRect(g, chairBrush, centerX - 14, tableY - 8, 28, 7, 3);
                    FillRoundedRect(g, chairBrush, centerX - 14, tableY + h + 1, 28, 7, 3);
                    FillRoundedRect(g, chairBrush, tableX - 8, centerY - 12, 7, 24, 3);
                    FillRoundedRect(g, chairBrush, tableX + w + 1, centerY - 12, 7, 24, 3);
                }
                else
                {
                    FillRoundedRect(g, chairBrush, centerX - 24, tableY - 8, 20, 7, 3);
                    FillRoundedRect(g, chairBrush, centerX + 4, tableY - 8, 20, 7, 3);
                    FillRoundedRect(g, chairBrush, centerX - 24, tableY + h + 1, 20, 7, 3);
                    FillRoundedRect(g, chairBrush, centerX + 4, tableY + h + 1, 20, 7, 3);
                    FillRoundedRect(g, chairBrush, tableX - 8, centerY - 12, 7, 24, 3);
                    FillRoundedRect(g, chairBrush, tableX + w + 1, centerY - 12, 7, 24, 3);
                }
            }

            // سطح الطاولة
            using (var surfaceBrush = new SolidBrush(surfaceColor))
            {
                using (var borderPen = new Pen(statusColor, 2f))
                {
                    FillRoundedRect(g, surfaceBrush, tableX, tableY, w, h, 8);
                    DrawRoundedRect(g, borderPen, tableX, tableY, w, h, 8);
                }
            }

            // دائرة داخلية
            using (var innerBg = new SolidBrush(Color.White))
            {
                using (var innerBorder = new Pen(Color.FromArgb(203, 213, 225), 1.5f)) // slate-300
                {
                    g.FillEllipse(innerBg, centerX - 8, centerY - 8, 16, 16);
                    g.DrawEllipse(innerBorder, centerX - 8, centerY - 8, 16, 16);
                }
            }

            // نقطة الحالة الحية
            if (table.Status == Models.TableStatus.Occupied)
            {
                using (var statusDot = new SolidBrush(statusColor))
                {
                    g.FillEllipse(statusDot, centerX - 4, centerY - 4, 8, 8);
                }
            }
        }

        private void FillRoundedRect(Graphics g, Brush brush, int x, int y, int width, int height, int radius)
        {
            using (var path = CreateRoundedPath(x, y, width, height, radius))
            {
                g.FillPath(brush, path);
            }
        }

        private void DrawRoundedRect(Graphics g, Pen pen, int x, int y, int width, int height, int radius)
        {
            using (var path = CreateRoundedPath(x, y, width, height, radius))
            {
                g.DrawPath(pen, path);
            }
        }

        private GraphicsPath CreateRoundedPath(int x, int y, int width, int height, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int diameter = radius * 2;
            path.AddArc(x, y, diameter, diameter, 180, 90);
            path.AddArc(x + width - diameter, y, diameter, diameter, 270, 90);
            path.AddArc(x + width - diameter, y + height - diameter, diameter, diameter, 0, 90);
            path.AddArc(x, y + height - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadTables();
        }
    }
}
