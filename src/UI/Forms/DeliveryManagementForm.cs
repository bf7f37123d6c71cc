/*
 * Shows a delivery-order board in a modal-style window. LoadData pulls every order from
 * DeliveryRepository into _allOrders, recomputes the header counters, then always switches the
 * view to the Pending filter. FilterOrders rebuilds the order cards from that cached list, and
 * clicking any card stores it in _selectedOrder and fills the details box. The edit, cancel,
 * assign-driver and update-status actions all require a selection, write through the repository or
 * a dialog, then call LoadData again so the counters, cards and filter highlight are rebuilt from
 * fresh data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    /// <summary>
    /// Builds all controls in code rather than through a designer file, so every size and position
    /// below is absolute pixels.
    /// </summary>
    public class DeliveryManagementForm : Form
    {
        /// <summary>
        /// Single repository instance created in the constructor and used for every read and write
        /// on this form.
        /// </summary>
        private readonly DeliveryRepository _deliveryRepo;
        /// <summary>
        /// Full cached order list that statistics and filtering work from; only LoadData replaces
        /// it, so filter clicks never query the repository.
        /// </summary>
        private List<DeliveryOrder> _allOrders = new List<DeliveryOrder>();
        private DeliveryStatus _currentFilter;

        // UI Controls
        private Panel pnlHeader;
        /// <summary>
        /// Holds the filter buttons and the two management shortcut buttons; ResetFilterButtons
        /// repaints every Button it contains.
        /// </summary>
        private Panel pnlFilters;
        /// <summary>
        /// Container for the order cards; FilterOrders clears and refills it on every filter change
        /// or reload.
        /// </summary>
        private FlowLayoutPanel flowOrders;
        private Panel pnlSidePanel;
        /// <summary>
        /// Cleared and refilled by DisplayOrderDetails on each selection, and cleared after edit or
        /// cancel so no details remain for a dropped selection.
        /// </summary>
        private GroupBox grpOrderDetails;
        private GroupBox grpActions;

        // Filter Buttons
        private Button btnFilterAll;
        private Button btnFilterPending;
        private Button btnFilterPreparing;
        private Button btnFilterReady;
        private Button btnFilterOutForDelivery;
        private Button btnFilterDelivered;

        // Action Buttons
        private Button btnNewOrder;
        private Button btnEditOrder;
        private Button btnCancelOrder;
        private Button btnAssignDriver;
        private Button btnUpdateStatus;
        private Button btnManageDrivers;
        private Button btnManageAreas;

        // Statistics Labels
        private Label lblTotalOrders;
        private Label lblPendingCount;
        private Label lblActiveCount;
        private Label lblDeliveredToday;

        // Selected Order
        private DeliveryOrder _selectedOrder;

        /// <summary>
        /// Order matters: form properties first, then the controls, then styling once the controls
        /// exist, and LoadData last because it writes into the stat labels and flowOrders created
        /// by InitializeCustomComponents.
        /// </summary>
        public DeliveryManagementForm()
        {
            _deliveryRepo = new DeliveryRepository();
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            LoadData();
        }

        /// <summary>
        /// Sets only form-level properties; RightToLeftLayout mirrors the form so the Arabic layout
        /// reads from the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "إدارة التوصيل";
            this.Size = new Size(1400, 800);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
        }

        /// <summary>
        /// Creates the header, filter bar, order list and side panel, wires every click handler,
        /// and adds the containers in a fixed order that docking depends on.
        /// </summary>
        private void InitializeCustomComponents()
        {
            // Header Panel
            pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 80,
                BackColor = StyleHelper.Colors.Primary
            };

            Label lblTitle = new Label
            {
                Text = "🚚  إدارة التوصيل",
                Font = new Font("Segoe UI", 18, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 15),
                AutoSize = true
            };

            // Statistics
            lblTotalOrders = CreateStatLabel("إجمالي الطلبات", "0", new Point(900, 14));
            // Each stat panel is 160 px wide and placed 200 px left of the previous one, leaving a
            // 40 px gap between cards.
            lblPendingCount = CreateStatLabel("في الانتظار", "0", new Point(700, 14));
            lblActiveCount = CreateStatLabel("نشط", "0", new Point(500, 14));
            lblDeliveredToday = CreateStatLabel("تم اليوم", "0", new Point(300, 14));

            // pnlHeader has to be created before the CreateStatLabel calls above, because that
            // method adds each stat panel straight into it.
            pnlHeader.Controls.Add(lblTitle);

            // Filters Panel - scrollable so Manage Areas button stays visible
            pnlFilters = new FlowLayoutPanel
            {
                Dock = DockStyle.Top,
                Height = 55,
                BackColor = Color.FromArgb(245, 245, 245),
                Padding = new Padding(10, 8, 10, 8),
                WrapContents = false,
                AutoScroll = true
            };

            // Widths differ per button so the longer Arabic captions fit on one line at the fixed
            // 36 px height.
            btnFilterAll = CreateFilterButton("الكل", 80);
            btnFilterPending = CreateFilterButton("في الانتظار", 100);
            btnFilterPreparing = CreateFilterButton("قيد التحضير", 105);
            btnFilterReady = CreateFilterButton("جاهز", 85);
            btnFilterOutForDelivery = CreateFilterButton("في الطريق", 100);
            btnFilterDelivered = CreateFilterButton("تم التوصيل", 105);

            // A null status means no filter: FilterOrders then shows every order, cancelled ones
            // included, and highlights the All button.
            btnFilterAll.Click += (s, e) => FilterOrders(null);
            btnFilterPending.Click += (s, e) => FilterOrders(DeliveryStatus.Pending);
            btnFilterPreparing.Click += (s, e) => FilterOrders(DeliveryStatus.Preparing);
            btnFilterReady.Click += (s, e) => FilterOrders(DeliveryStatus.Ready);
            btnFilterOutForDelivery.Click += (s, e) => FilterOrders(DeliveryStatus.OutForDelivery);
            btnFilterDelivered.Click += (s, e) => FilterOrders(DeliveryStatus.Delivered);

            // Shortcut in the filter bar that opens the same areas form as btnManageAreas, so both
            // buttons share one handler.
            Button btnFilterBarAreas = new Button
            {
                Text = "🗺️ إدارة المناطق",
                Size = new Size(130, 36),
                Margin = new Padding(15, 2, 4, 2),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(41, 128, 185),
                ForeColor = Color.White,
                Cursor = Cursors.Hand
            };
            // Shares BtnManageAreas_Click, so the data is reloaded after the areas form closes
            // regardless of which button opened it.
            btnFilterBarAreas.Click += BtnManageAreas_Click;

            Button btnFilterBarDrivers = new Button
            {
                Text = "🚴 إدارة السائقين",
                Size = new Size(130, 36),
                Margin = new Padding(4, 2, 4, 2),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(52, 73, 94),
                ForeColor = Color.White,
                Cursor = Cursors.Hand
            };
            // Shares BtnManageDrivers_Click with the side-panel button of the same name.
            btnFilterBarDrivers.Click += BtnManageDrivers_Click;

            // Opens DeliveryForm, the orders' list where an order's invoice is shown and printed.
            Button btnFilterBarInvoices = new Button
            {
                Text = "🧾 الفواتير",
                Size = new Size(130, 36),
                Margin = new Padding(4, 2, 4, 2),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.FromArgb(39, 174, 96),
                ForeColor = Color.White,
                Cursor = Cursors.Hand
            };
            btnFilterBarInvoices.Click += BtnInvoices_Click;

            // Because WrapContents is false and AutoScroll is true, buttons that don't fit in the
            // bar's width add a horizontal scrollbar instead of moving to a new row.
            pnlFilters.Controls.AddRange(new Control[] 
            { 
                btnFilterAll, btnFilterPending, btnFilterPreparing, 
                btnFilterReady, btnFilterOutForDelivery, btnFilterDelivered,
                btnFilterBarAreas, btnFilterBarDrivers, btnFilterBarInvoices
            });

            // Orders Flow Panel
            flowOrders = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = new Padding(10),
                BackColor = Color.White
            };

            // Side Panel
            pnlSidePanel = new Panel
            {
                Dock = DockStyle.Right,
                Width = 350,
                BackColor = Color.FromArgb(250, 250, 250),
                Padding = new Padding(10),
                AutoScroll = true
            };

            // Order Details Group
            grpOrderDetails = new GroupBox
            {
                Text = "تفاصيل الطلب",
                Location = new Point(10, 10),
                Size = new Size(315, 340),
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };

            // Actions Group
            grpActions = new GroupBox
            {
                Text = "الإجراءات",
                Location = new Point(10, 355),
                Size = new Size(315, 215),
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };

            // Two columns of 145 px at x 10 and x 160, in rows 42 px apart (36 px buttons plus a 6
            // px gap); the cancel button is 295 px wide so it spans both columns, ending at x 305.
            btnNewOrder = CreateActionButton("طلب جديد", 160, 22, 145, 36, Color.FromArgb(46, 204, 113));
            btnEditOrder = CreateActionButton("تعديل الطلب", 10, 22, 145, 36, Color.FromArgb(52, 152, 219));
            btnAssignDriver = CreateActionButton("تعيين سائق", 160, 64, 145, 36, Color.FromArgb(155, 89, 182));
            btnUpdateStatus = CreateActionButton("تحديث الحالة", 10, 64, 145, 36, Color.FromArgb(241, 196, 15));
            btnCancelOrder = CreateActionButton("إلغاء الطلب", 10, 106, 295, 36, Color.FromArgb(231, 76, 60));
            // Duplicates the filter-bar drivers shortcut, with the same colour and handler.
            btnManageDrivers = CreateActionButton("🚴 إدارة السائقين", 160, 148, 145, 36, Color.FromArgb(52, 73, 94));
            btnManageAreas = CreateActionButton("🗺️ إدارة المناطق", 10, 148, 145, 36, Color.FromArgb(41, 128, 185));

            // Edit, cancel, assign and update handlers each refuse to act while _selectedOrder is
            // null; new-order and the two management handlers need no selection.
            btnNewOrder.Click += BtnNewOrder_Click;
            btnEditOrder.Click += BtnEditOrder_Click;
            btnCancelOrder.Click += BtnCancelOrder_Click;
            btnAssignDriver.Click += BtnAssignDriver_Click;
            btnUpdateStatus.Click += BtnUpdateStatus_Click;
            btnManageDrivers.Click += BtnManageDrivers_Click;
            btnManageAreas.Click += BtnManageAreas_Click;

            // The layout is fixed by Location values, so the order of this array doesn't matter
            // here.
            grpActions.Controls.AddRange(new Control[] 
            { 
                btnNewOrder, btnEditOrder, btnAssignDriver, 
                btnUpdateStatus, btnCancelOrder,
                btnManageDrivers, btnManageAreas
            });

            // The details group sits at y 10 and the actions group at y 355, just below the
            // details group's 340 px height, which holds the ten detail rows down to y 325.
            pnlSidePanel.Controls.AddRange(new Control[] { grpOrderDetails, grpActions });

            // Add all to form
            this.Controls.Add(flowOrders);
            // Docking runs in reverse of the order controls are added: the header, added last,
            // takes the top edge first, then the filter bar beneath it, then the side panel on the
            // right, and flowOrders, added first, fills whatever space is left.
            this.Controls.Add(pnlSidePanel);
            this.Controls.Add(pnlFilters);
            this.Controls.Add(pnlHeader);
        }

        /// <summary>
        /// Adds a titled card to pnlHeader and returns only its value label, so callers keep a
        /// handle for updating the number while the title label is never touched again.
        /// </summary>
        private Label CreateStatLabel(string title, string value, Point location)
        {
            Panel pnlStat = new Panel
            {
                Location = location,
                Size = new Size(160, 52),
                BackColor = Color.White,
                BorderStyle = BorderStyle.None
            };

            Label lblTitle = new Label
            {
                Text = title,
                Font = new Font("Segoe UI", 9, FontStyle.Regular),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new Point(10, 4),
                AutoSize = true
            };

            // Sits 22 px below the title inside a 52 px high panel, so the larger bold value fits
            // under the caption.
            Label lblValue = new Label
            {
                Text = value,
                Font = new Font("Segoe UI", 15, FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new Point(10, 22),
                AutoSize = true
            };

            pnlStat.Controls.Add(lblTitle);
            pnlStat.Controls.Add(lblValue);
            pnlHeader.Controls.Add(pnlStat);

            // Returning the inner label rather than the panel is what lets UpdateStatistics just
            // assign Text.
            return lblValue;
        }

        /// <summary>
        /// The caller adds the button to the filter bar; the white background and dark text here
        /// match the unselected colours ResetFilterButtons restores.
        /// </summary>
        private Button CreateFilterButton(string text, int width = 100)
        {
            return new Button
            {
                Text = text,
                Size = new Size(width, 36),
                Margin = new Padding(3, 2, 3, 2),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = Color.White,
                ForeColor = Color.FromArgb(52, 73, 94),
                Cursor = Cursors.Hand
            };
        }

        /// <summary>
        /// Position and size are explicit because grpActions is laid out by coordinates, not by a
        /// flow panel.
        /// </summary>
        private Button CreateActionButton(string text, int x, int y, int width, int height, Color bgColor)
        {
            var btn = new Button
            {
                Text = text,
                Location = new Point(x, y),
                Size = new Size(width, height),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 9.5f, FontStyle.Bold),
                BackColor = bgColor,
                ForeColor = Color.White,
                Cursor = Cursors.Hand
            };
            // Removes the flat border so the coloured background alone marks the button.
            btn.FlatAppearance.BorderSize = 0;
            return btn;
        }

        /// <summary>
        /// Full refresh: reloads all orders, recomputes the counters and redraws the Pending view,
        /// so whichever filter was active before resets to Pending after every reload.
        /// </summary>
        private void LoadData()
        {
            try
            {
                // If this call throws, the catch below skips the other two steps, so the counters
                // and cards keep whatever they showed before.
                _allOrders = _deliveryRepo.GetAllDeliveryOrders();
                UpdateStatistics();
                // Doesn't clear _selectedOrder; the callers that need the selection gone do that
                // themselves after calling this method.
                FilterOrders(DeliveryStatus.Pending); // Default to showing pending orders
            }
            catch (Exception ex)
            {
                MessageBox.Show($"خطأ في تحميل البيانات: {ex.Message}", "خطأ", 
                              MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Every count comes from the cached _allOrders list, so the counters only change after
        /// LoadData. Example: orders with status Pending, Ready, Delivered today and Cancelled give
        /// total 4, pending 1, active 1, delivered today 1.
        /// </summary>
        private void UpdateStatistics()
        {
            // The total counts every status, cancelled orders included.
            lblTotalOrders.Text = _allOrders.Count.ToString();
            lblPendingCount.Text = _allOrders.Count(o => o.Status == DeliveryStatus.Pending).ToString();
            // Active means any of the three in-progress states between Pending and Delivered.
            lblActiveCount.Text = _allOrders.Count(o => 
                o.Status == DeliveryStatus.Preparing || 
                o.Status == DeliveryStatus.Ready || 
                o.Status == DeliveryStatus.OutForDelivery).ToString();
            // A delivered order with no DeliveryTime gives a null date that never equals Today, so
            // it isn't counted; the match is on the local calendar date only.
            lblDeliveredToday.Text = _allOrders.Count(o => 
                o.Status == DeliveryStatus.Delivered && 
                o.DeliveryTime?.Date == DateTime.Today).ToString();
        }

        /// <summary>
        /// Rebuilds the card list from the cache and moves the highlight to the matching filter
        /// button. It never sets _currentFilter, so nothing here remembers the chosen filter
        /// between reloads.
        /// </summary>
        private void FilterOrders(DeliveryStatus? status)
        {
            // Old cards are removed and disposed, with their labels' fonts, before new ones are
            // added, so switching filters never stacks duplicate cards or keeps their handles.
            foreach (Control card in flowOrders.Controls.Cast<Control>().ToList())
            {
                var fonts = card.Controls.OfType<Label>().Select(l => l.Font).ToList();
                card.Dispose();
                fonts.ForEach(f => f.Dispose());
            }
            
            // With a status set, a new filtered list is built; with null, the cached list itself
            // is used, and it is only read.
            var filteredOrders = status.HasValue 
                ? _allOrders.Where(o => o.Status == status.Value).ToList()
                : _allOrders;

            // Newest orders come first, by OrderDate.
            foreach (var order in filteredOrders.OrderByDescending(o => o.OrderDate))
            {
                flowOrders.Controls.Add(CreateOrderCard(order));
            }

            // All buttons in the filter bar are reset before one is highlighted, so only one
            // filter ever shows as active.
            ResetFilterButtons();
            if (status.HasValue)
            {
                // Cancelled has no case and no button, so filtering by it would leave every filter
                // button unhighlighted.
                switch (status.Value)
                {
                    case DeliveryStatus.Pending: HighlightButton(btnFilterPending); break;
                    case DeliveryStatus.Preparing: HighlightButton(btnFilterPreparing); break;
                    case DeliveryStatus.Ready: HighlightButton(btnFilterReady); break;
                    case DeliveryStatus.OutForDelivery: HighlightButton(btnFilterOutForDelivery); break;
                    case DeliveryStatus.Delivered: HighlightButton(btnFilterDelivered); break;
                }
            }
            else
            {
                HighlightButton(btnFilterAll);
            }
        }

        /// <summary>
        /// Builds one fixed-size card for an order; Tag holds the order object itself, and every
        /// element on the card is wired to select it.
        /// </summary>
        private Panel CreateOrderCard(DeliveryOrder order)
        {
            var pnlCard = new Panel
            {
                Size = new Size(980, 140),
                Margin = new Padding(5),
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                Cursor = Cursors.Hand,
                Tag = order
            };

            // Color bar
            var colorBar = new Panel
            {
                Size = new Size(8, 140),
                Location = new Point(0, 0),
                BackColor = order.StatusColor
            };

            // Order ID and Customer
            var lblOrderId = new Label
            {
                Text = $"طلب #{order.DeliveryOrderId}",
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                Location = new Point(900, 10),
                AutoSize = true
            };

            // Label positions are absolute pixels inside the 980 by 140 card, so longer names or
            // phone numbers can overlap the neighbouring labels.
            var lblCustomer = new Label
            {
                Text = $"👤 {order.CustomerName}",
                Font = new Font("Segoe UI", 11),
                Location = new Point(700, 10),
                AutoSize = true
            };

            var lblPhone = new Label
            {
                Text = $"📞 {order.CustomerPhone}",
                Font = new Font("Segoe UI", 10),
                Location = new Point(900, 40),
                AutoSize = true,
                ForeColor = Color.FromArgb(100, 100, 100)
            };

            // Given a fixed 280 by 40 size rather than AutoSize, so long addresses wrap to two
            // lines inside that box.
            var lblAddress = new Label
            {
                Text = $"📍 {order.DeliveryAddress}",
                Font = new Font("Segoe UI", 10),
                Location = new Point(600, 40),
                Size = new Size(280, 40)
            };

            // Area is used through string interpolation, so the value's ToString result is shown.
            var lblArea = new Label
            {
                Text = $"المنطقة: {order.Area}",
                Font = new Font("Segoe UI", 9),
                Location = new Point(900, 85),
                AutoSize = true,
                ForeColor = Color.FromArgb(100, 100, 100)
            };

            // Amount
            var lblAmount = new Label
            {
                Text = $"{order.TotalAmount:F2} دج",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                Location = new Point(750, 80),
                AutoSize = true,
                ForeColor = StyleHelper.Colors.Primary
            };

            // Status
            var lblStatus = new Label
            {
                Text = order.StatusText,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Location = new Point(900, 110),
                Size = new Size(120, 25),
                BackColor = order.StatusColor,
                ForeColor = Color.White,
                TextAlign = ContentAlignment.MiddleCenter
            };

            // Driver
            var lblDriver = new Label
            {
                Text = !string.IsNullOrEmpty(order.DriverName) ? $"🚴 {order.DriverName}" : "بدون سائق",
                Font = new Font("Segoe UI", 9),
                Location = new Point(700, 113),
                AutoSize = true,
                ForeColor = Color.FromArgb(100, 100, 100)
            };

            // Date
            var lblDate = new Label
            {
                Text = order.OrderDateDisplay,
                Font = new Font("Segoe UI", 9),
                Location = new Point(20, 115),
                AutoSize = true,
                ForeColor = Color.FromArgb(150, 150, 150)
            };

            // The colour bar at x 0 and 8 px wide marks the status down the card's edge, using the
            // same StatusColor as the status badge.
            pnlCard.Controls.AddRange(new Control[] 
            { 
                colorBar, lblOrderId, lblCustomer, lblPhone, 
                lblAddress, lblArea, lblAmount, lblStatus, lblDriver, lblDate
            });

            // Click event
            pnlCard.Click += (s, e) => SelectOrder(order);
            // Click events on a child label don't reach the parent panel, so each child added
            // above gets its own handler; this loop must come after AddRange so every child is
            // covered.
            foreach (Control ctrl in pnlCard.Controls)
            {
                // Each lambda captures this card's order, so a click anywhere on the card selects
                // that order and not the last one built in the loop.
                ctrl.Click += (s, e) => SelectOrder(order);
            }

            return pnlCard;
        }

        /// <summary>
        /// The one place a selection is made; the stored reference is what the action buttons act
        /// on until it is cleared or replaced.
        /// </summary>
        private void SelectOrder(DeliveryOrder order)
        {
            _selectedOrder = order;
            DisplayOrderDetails(order);
        }

        /// <summary>
        /// Disposes the previous rows with their labels' fonts, then stacks ten label and value
        /// rows from y 30, each 30 px below the last.
        /// </summary>
        private void DisplayOrderDetails(DeliveryOrder order)
        {
            foreach (Control row in grpOrderDetails.Controls.Cast<Control>().ToList())
            {
                var fonts = row.Controls.OfType<Label>().Select(l => l.Font).ToList();
                row.Dispose();
                fonts.ForEach(f => f.Dispose());
            }

            int yPos = 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("رقم الطلب:", $"#{order.DeliveryOrderId}", yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("العميل:", order.CustomerName, yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("الهاتف:", order.CustomerPhone, yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("العنوان:", order.DeliveryAddress, yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("المنطقة:", order.Area, yPos));
            yPos += 30;
            
            // The details show the order amount, delivery fee and total separately, while the card
            // shows only TotalAmount.
            grpOrderDetails.Controls.Add(CreateDetailLabel("المبلغ:", $"{order.OrderAmount:F2} دج", yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("رسوم التوصيل:", $"{order.DeliveryFee:F2} دج", yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("الإجمالي:", $"{order.TotalAmount:F2} دج", yPos));
            yPos += 30;
            
            grpOrderDetails.Controls.Add(CreateDetailLabel("الحالة:", order.StatusText, yPos));
            yPos += 30;
            
            // A null driver shows the no-driver text; an empty string passes through as a blank
            // value.
            grpOrderDetails.Controls.Add(CreateDetailLabel("السائق:", order.DriverName ?? "بدون سائق", yPos));
        }

        /// <summary>
        /// Returns one row panel: the bold caption sits at x 200 and the value at x 10 within a
        /// fixed 180 px width, so long values are cut to that box.
        /// </summary>
        private Panel CreateDetailLabel(string label, string value, int y)
        {
            var pnl = new Panel
            {
                Location = new Point(10, y),
                Size = new Size(310, 25)
            };

            var lblLabel = new Label
            {
                Text = label,
                Font = new Font("Segoe UI", 9, FontStyle.Bold),
                Location = new Point(200, 0),
                AutoSize = true
            };

            var lblValue = new Label
            {
                Text = value,
                Font = new Font("Segoe UI", 9),
                Location = new Point(10, 0),
                Size = new Size(180, 25)
            };

            pnl.Controls.Add(lblLabel);
            pnl.Controls.Add(lblValue);

            return pnl;
        }

        /// <summary>
        /// Paints every Button in the filter bar back to the unselected colours, including the two
        /// management shortcuts placed there.
        /// </summary>
        private void ResetFilterButtons()
        {
            foreach (Control ctrl in pnlFilters.Controls)
            {
                if (ctrl is Button btn)
                {
                    btn.BackColor = Color.White;
                    btn.ForeColor = Color.FromArgb(52, 73, 94);
                }
            }
        }

        /// <summary>
        /// Marks the active filter with the primary colour; FilterOrders calls it right after
        /// ResetFilterButtons.
        /// </summary>
        private void HighlightButton(Button btn)
        {
            btn.BackColor = StyleHelper.Colors.Primary;
            btn.ForeColor = Color.White;
        }

        /// <summary>
        /// Passing null opens the dialog in create mode; the list reloads only on OK, so a
        /// cancelled dialog leaves the board as it was.
        /// </summary>
        private void BtnNewOrder_Click(object sender, EventArgs e)
        {
            // Open Delivery Order Dialog (New mode)
            using (var dlg = new DeliveryOrderDialog(null))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    LoadData(); // Refresh orders list
                }
            }
        }

        private void BtnEditOrder_Click(object sender, EventArgs e)
        {
            if (_selectedOrder == null)
            {
                MessageBox.Show("الرجاء اختيار طلب أولاً من القائمة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Open Delivery Order Dialog (Edit mode)
            using (var dlg = new DeliveryOrderDialog(_selectedOrder))
            {
                // Reloads only when the dialog returns OK, so closing it any other way leaves the
                // list and the selection unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    LoadData(); // Refresh orders list
                    // The selection is cleared after the reload so the details box doesn't keep
                    // showing the pre-edit values.
                    _selectedOrder = null;
                    grpOrderDetails.Controls.Clear();
                }
            }
        }

        /// <summary>
        /// Cancelling is a status change to Cancelled through the repository, not a delete, after a
        /// Yes/No confirmation.
        /// </summary>
        private void BtnCancelOrder_Click(object sender, EventArgs e)
        {
            if (_selectedOrder == null)
            {
                MessageBox.Show("الرجاء اختيار طلب أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show($"هل تريد إلغاء الطلب #{_selectedOrder.DeliveryOrderId}؟", 
                              "تأكيد الإلغاء", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    // A failure here jumps to the catch, skipping the reload and keeping the
                    // current selection.
                    _deliveryRepo.UpdateDeliveryStatus(_selectedOrder.DeliveryOrderId, DeliveryStatus.Cancelled);
                    MessageBox.Show("تم إلغاء الطلب بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // After the reload the default Pending view no longer lists this order,
                    // because its status is now Cancelled.
                    LoadData();
                    _selectedOrder = null;
                    grpOrderDetails.Controls.Clear();
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"خطأ: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Builds a small modal picker in code; the combo list is filled in the same order as the
        /// drivers list, so a combo index maps straight back to a driver.
        /// </summary>
        private void BtnAssignDriver_Click(object sender, EventArgs e)
        {
            if (_selectedOrder == null)
            {
                MessageBox.Show("الرجاء اختيار طلب أولاً من القائمة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Loaded fresh on every click, outside the try blocks below.
            var drivers = _deliveryRepo.GetAllDrivers();
            // Stops before any dialog is built when there are no drivers, pointing the user to
            // driver management.
            if (drivers == null || drivers.Count == 0)
            {
                MessageBox.Show("لا يوجد سائقون مسجلون في النظام. يرجى إضافة سائقين أولاً من زر 'إدارة السائقين'.", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (var dlg = new Form())
            {
                dlg.Text = $"تعيين سائق للطلب #{_selectedOrder.DeliveryOrderId}";
                dlg.Size = new Size(440, 230);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MaximizeBox = false;
                dlg.MinimizeBox = false;
                dlg.RightToLeft = RightToLeft.Yes;
                dlg.RightToLeftLayout = true;
                dlg.BackColor = Color.White;
                // TopMost keeps the picker above other windows while it is open.
                dlg.TopMost = true;

                var lblDriver = new Label
                {
                    Text = "اختر السائق المكلف بالتوصيل:",
                    Location = new Point(25, 20),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };

                var cmbDriver = new ComboBox
                {
                    Location = new Point(25, 50),
                    Size = new Size(370, 30),
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Font = new Font("Segoe UI", 10)
                };

                // Each entry shows name, phone and an available or busy tag; busy drivers can
                // still be chosen.
                foreach (var d in drivers)
                {
                    string avail = d.IsAvailable ? "متاح" : "مشغول";
                    cmbDriver.Items.Add($"{d.DriverName} ({d.Phone}) - [{avail}]");
                }

                // Preselects the order's current driver by matching DriverId against the list
                // position.
                if (_selectedOrder.DriverId.HasValue)
                {
                    for (int i = 0; i < drivers.Count; i++)
                    {
                        if (drivers[i].DriverId == _selectedOrder.DriverId.Value)
                        {
                            cmbDriver.SelectedIndex = i;
                            break;
                        }
                    }
                }

                // With no current driver, or one missing from the list, the first driver is
                // preselected.
                if (cmbDriver.SelectedIndex < 0 && cmbDriver.Items.Count > 0)
                    cmbDriver.SelectedIndex = 0;

                // No DialogResult is set on this button, so clicking it alone doesn't close the
                // dialog; the Click handler closes it only after a successful assignment.
                var btnAssign = new Button
                {
                    Text = "تعيين السائق",
                    Location = new Point(240, 115),
                    Size = new Size(155, 40),
                    BackColor = StyleHelper.Colors.Primary,
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold),
                    Cursor = Cursors.Hand
                };

                // Setting DialogResult to Cancel makes this button close the modal dialog without
                // running any code.
                var btnCancel = new Button
                {
                    Text = "إلغاء",
                    DialogResult = DialogResult.Cancel,
                    Location = new Point(25, 115),
                    Size = new Size(100, 40),
                    BackColor = Color.FromArgb(149, 165, 166),
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10),
                    Cursor = Cursors.Hand
                };

                // Writes the order's new driver through the repository; on an exception the error
                // is shown and the dialog stays open so another driver can be tried.
                btnAssign.Click += (s, args) =>
                {
                    // Checks the index against the drivers list, which lines up with the combo
                    // items only because both were filled from it in the same order.
                    if (cmbDriver.SelectedIndex >= 0 && cmbDriver.SelectedIndex < drivers.Count)
                    {
                        var selectedDriver = drivers[cmbDriver.SelectedIndex];
                        try
                        {
                            _deliveryRepo.AssignDriver(_selectedOrder.DeliveryOrderId, selectedDriver.DriverId, selectedDriver.DriverName);
                            MessageBox.Show("تم تعيين السائق '" + selectedDriver.DriverName + "' للطلب بنجاح، وتحديث الحالة إلى 'في الطريق'", "تم التعيين", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Setting DialogResult on a modal form closes it, and ShowDialog below
                            // then returns OK.
                            dlg.DialogResult = DialogResult.OK;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show($"خطأ في تعيين السائق: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                };

                dlg.Controls.AddRange(new Control[] { lblDriver, cmbDriver, btnAssign, btnCancel });

                // Reloads only after a successful assignment, then selects the reloaded order so the
                // details and later dialogs show its new status and driver.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    LoadData();
                    SelectOrder(_allOrders.First(o => o.DeliveryOrderId == _selectedOrder.DeliveryOrderId));
                }
            }
        }

        /// <summary>
        /// Opens a modal picker where the combo index is cast to and from DeliveryStatus.
        /// </summary>
        private void BtnUpdateStatus_Click(object sender, EventArgs e)
        {
            if (_selectedOrder == null)
            {
                MessageBox.Show("الرجاء اختيار طلب أولاً من القائمة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (var dlg = new Form())
            {
                dlg.Text = $"تحديث حالة الطلب #{_selectedOrder.DeliveryOrderId}";
                dlg.Size = new Size(420, 230);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MaximizeBox = false;
                dlg.MinimizeBox = false;
                dlg.RightToLeft = RightToLeft.Yes;
                dlg.RightToLeftLayout = true;
                dlg.BackColor = Color.White;
                dlg.TopMost = true;

                var lblStatus = new Label
                {
                    Text = "اختر الحالة الجديدة للطلب:",
                    Location = new Point(25, 20),
                    AutoSize = true,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold)
                };

                var cmbStatus = new ComboBox
                {
                    Location = new Point(25, 50),
                    Size = new Size(350, 30),
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Font = new Font("Segoe UI", 10)
                };

                // These six items must keep the numeric order of DeliveryStatus, because the index
                // is cast to and from the enum; Cancelled is the sixth item, index 5.
                cmbStatus.Items.AddRange(new object[] { 
                    "في الانتظار (Pending)", 
                    "قيد التحضير (Preparing)", 
                    "جاهز للتوصيل (Ready)", 
                    "في الطريق (OutForDelivery)", 
                    "تم التوصيل (Delivered)", 
                    "ملغي (Cancelled)" 
                });
                // Preselects the current status by its numeric value; for example, a status of
                // numeric value 2 selects the third item.
                cmbStatus.SelectedIndex = (int)_selectedOrder.Status;

                var btnUpdate = new Button
                {
                    Text = "تحديث الحالة",
                    Location = new Point(220, 115),
                    Size = new Size(155, 40),
                    BackColor = StyleHelper.Colors.Primary,
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10, FontStyle.Bold),
                    Cursor = Cursors.Hand
                };

                var btnCancel = new Button
                {
                    Text = "إلغاء",
                    DialogResult = DialogResult.Cancel,
                    Location = new Point(25, 115),
                    Size = new Size(100, 40),
                    BackColor = Color.FromArgb(149, 165, 166),
                    ForeColor = Color.White,
                    FlatStyle = FlatStyle.Flat,
                    Font = new Font("Segoe UI", 10),
                    Cursor = Cursors.Hand
                };

                // Saves whatever status is chosen, including the current one or moving backwards;
                // on an error the dialog stays open.
                btnUpdate.Click += (s, args) =>
                {
                    try
                    {
                        var newStatus = (DeliveryStatus)cmbStatus.SelectedIndex;
                        _deliveryRepo.UpdateDeliveryStatus(_selectedOrder.DeliveryOrderId, newStatus);
                        MessageBox.Show("تم تحديث حالة الطلب بنجاح", "تم التحديث", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        dlg.DialogResult = DialogResult.OK;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show($"خطأ في تحديث الحالة: {ex.Message}", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                };

                dlg.Controls.AddRange(new Control[] { lblStatus, cmbStatus, btnUpdate, btnCancel });

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The reload switches to the Pending view, so an order moved to another status
                    // drops out of sight until that filter is chosen. The reloaded order is then
                    // selected, so the details show its new status.
                    LoadData();
                    SelectOrder(_allOrders.First(o => o.DeliveryOrderId == _selectedOrder.DeliveryOrderId));
                }
            }
        }

        /// <summary>
        /// Opens the drivers form modally and reloads once it closes, ignoring its result.
        /// </summary>
        private void BtnManageDrivers_Click(object sender, EventArgs e)
        {
            using (var frm = new DriverManagementForm())
            {
                frm.ShowDialog();
                LoadData();
            }
        }

        /// <summary>
        /// Same pattern as the drivers form, for DeliveryForm: a new order made there is on the
        /// board once it closes.
        /// </summary>
        private void BtnInvoices_Click(object sender, EventArgs e)
        {
            using (var frm = new DeliveryForm())
            {
                frm.ShowDialog();
                LoadData();
            }
        }

        /// <summary>
        /// Same pattern as the drivers form: open modally, then reload whatever result the form
        /// returns.
        /// </summary>
        private void BtnManageAreas_Click(object sender, EventArgs e)
        {
            using (var frm = new DeliveryAreaManagementForm())
            {
                frm.ShowDialog();
                LoadData();
            }
        }
    }
}
