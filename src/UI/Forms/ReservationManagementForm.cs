/*
 * Shows table bookings in a read-only grid and lets staff add a booking, seat a booked party or
 * cancel a booking. LoadReservations is the single refresh path: the radio buttons, the refresh
 * button and every successful action call it. It rebuilds both the grid and _currentReservations
 * from the repository. The seat and cancel actions look up the selected row in that list, then
 * make several TableRepository calls in sequence to update the reservation, the table order and
 * the table status.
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
    public class ReservationManagementForm : Form
    {
        /// <summary>
        /// One repository instance serves every read and write made from this screen.
        /// </summary>
        private readonly TableRepository _tableRepo;
        private DataGridView _dgvReservations = null!;
        private Label _lblSummary = null!;
        private RadioButton _rbToday = null!;
        private RadioButton _rbUpcoming = null!;
        private RadioButton _rbAll = null!;
        /// <summary>
        /// Holds the reservations currently shown, in the same order as the grid rows.
        /// GetSelectedReservation resolves the selected row against this list, so it is replaced on
        /// every load rather than edited in place.
        /// </summary>
        private List<TableReservation> _currentReservations;

        public ReservationManagementForm()
        {
            _tableRepo = new TableRepository();
            _currentReservations = new List<TableReservation>();

            // InitializeControls must run before LoadReservations, because loading reads the radio
            // buttons and fills the grid and the summary label.
            InitializeForm();
            InitializeControls();
            StyleHelper.ApplyFormStyle(this);
            LoadReservations();
        }

        private void InitializeForm()
        {
            Text = "إدارة حجوزات الطاولات";
            Size = new Size(1000, 650);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = true;
            MinimizeBox = false;
            TopMost = true;
        }

        protected override void OnShown(EventArgs e)
        {
            // Each time the form is first shown, this sets TopMost again and raises and focuses
            // the window.
            base.OnShown(e);
            this.TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void InitializeControls()
        {
            // Header Panel
            var headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 70,
                BackColor = StyleHelper.Colors.Primary
            };
            var lblTitle = new Label
            {
                Text = "إدارة حجوزات الطاولات",
                Font = new Font("Segoe UI", 16, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 18),
                AutoSize = true
            };
            headerPanel.Controls.Add(lblTitle);

            _lblSummary = new Label
            {
                Text = "إجمالي الحجوزات: 0",
                Font = new Font("Segoe UI", 11, FontStyle.Bold),
                ForeColor = Color.FromArgb(255, 235, 59), // Yellow
                Location = new Point(600, 22),
                AutoSize = true
            };
            headerPanel.Controls.Add(_lblSummary);
            Controls.Add(headerPanel);

            // Toolbar Panel (Filters & Actions)
            var toolbarPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 55,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding = new Padding(15, 10, 15, 10)
            };

            // Today is checked here, before any handler is attached, so no load runs during
            // construction; the constructor's final LoadReservations call does the first load.
            _rbToday = new RadioButton { Text = "حجوزات اليوم", Font = new Font("Segoe UI", 10, FontStyle.Bold), Location = new Point(20, 14), AutoSize = true, Checked = true };
            // CheckedChanged fires both for the button losing its check and for the one gaining
            // it. The guard makes each filter switch reload only once.
            _rbToday.CheckedChanged += (s, e) => { if (_rbToday.Checked) LoadReservations(); };

            _rbUpcoming = new RadioButton { Text = "الحجوزات القادمة", Font = new Font("Segoe UI", 10, FontStyle.Bold), Location = new Point(150, 14), AutoSize = true };
            _rbUpcoming.CheckedChanged += (s, e) => { if (_rbUpcoming.Checked) LoadReservations(); };

            _rbAll = new RadioButton { Text = "كل الحجوزات", Font = new Font("Segoe UI", 10, FontStyle.Bold), Location = new Point(300, 14), AutoSize = true };
            _rbAll.CheckedChanged += (s, e) => { if (_rbAll.Checked) LoadReservations(); };

            toolbarPanel.Controls.AddRange(new Control[] { _rbToday, _rbUpcoming, _rbAll });

            var btnNew = new Button
            {
                Text = "+ تسجيل حجز جديد",
                Location = new Point(780, 8),
                Size = new Size(180, 38),
                BackColor = Color.FromArgb(46, 204, 113),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnNew.Click += (s, e) => OpenNewReservation();
            toolbarPanel.Controls.Add(btnNew);
            Controls.Add(toolbarPanel);

            // Action Bottom Panel
            var bottomPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 65,
                BackColor = Color.FromArgb(241, 245, 249),
                Padding = new Padding(15, 12, 15, 12)
            };

            var btnConfirm = new Button
            {
                Text = "تأكيد وتسكين الطاولة",
                Location = new Point(770, 12),
                Size = new Size(190, 40),
                BackColor = Color.FromArgb(0, 123, 255),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnConfirm.Click += (s, e) => ConfirmAndSeatTable();
            bottomPanel.Controls.Add(btnConfirm);

            var btnCancel = new Button
            {
                Text = "إلغاء الحجز وتحرير الطاولة",
                Location = new Point(550, 12),
                Size = new Size(200, 40),
                BackColor = Color.FromArgb(231, 76, 60),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnCancel.Click += (s, e) => CancelSelectedReservation();
            bottomPanel.Controls.Add(btnCancel);

            var btnRefresh = new Button
            {
                Text = "تحديث",
                Location = new Point(410, 12),
                Size = new Size(120, 40),
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnRefresh.Click += (s, e) => LoadReservations();
            bottomPanel.Controls.Add(btnRefresh);

            var btnClose = new Button
            {
                Text = "إغلاق",
                Location = new Point(20, 12),
                Size = new Size(110, 40),
                BackColor = Color.FromArgb(148, 163, 184),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            btnClose.Click += (s, e) => Close();
            bottomPanel.Controls.Add(btnClose);

            Controls.Add(bottomPanel);

            // Main Grid
            _dgvReservations = new DataGridView
            {
                Dock = DockStyle.Fill,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
                RowTemplate = { Height = 38 },
                Font = new Font("Segoe UI", 10)
            };

            _dgvReservations.Columns.Add("ReservationId", "رقم الحجز");
            _dgvReservations.Columns["ReservationId"].Width = 80;

            _dgvReservations.Columns.Add("TableName", "الطاولة");
            _dgvReservations.Columns["TableName"].Width = 110;

            _dgvReservations.Columns.Add("CustomerName", "اسم العميل");
            _dgvReservations.Columns["CustomerName"].Width = 180;

            _dgvReservations.Columns.Add("CustomerPhone", "رقم الهاتف");
            _dgvReservations.Columns["CustomerPhone"].Width = 130;

            _dgvReservations.Columns.Add("Guests", "عدد الأشخاص");
            _dgvReservations.Columns["Guests"].Width = 100;

            _dgvReservations.Columns.Add("ReservationDate", "التاريخ");
            _dgvReservations.Columns["ReservationDate"].Width = 110;

            _dgvReservations.Columns.Add("ReservationTime", "الوقت");
            _dgvReservations.Columns["ReservationTime"].Width = 90;

            _dgvReservations.Columns.Add("Status", "الحالة");
            _dgvReservations.Columns["Status"].Width = 110;

            _dgvReservations.Columns.Add("Notes", "ملاحظات");

            Controls.Add(_dgvReservations);
            // Docked controls are laid out in reverse z-order, so bringing the Fill grid to the
            // front makes it take only the space left by the top and bottom panels.
            _dgvReservations.BringToFront();
        }

        private void LoadReservations()
        {
            try
            {
                // Today passes today's date and All the earliest date, so past bookings come back
                // too; Upcoming requests with null, which the repository reads as today.
                DateTime? filterDate = null;
                if (_rbToday.Checked)
                {
                    filterDate = DateTime.Today;
                }
                else if (_rbAll.Checked)
                {
                    filterDate = DateTime.MinValue;
                }

                // A null result is treated as an empty list, so the grid is cleared and the
                // summary shows zeros instead of failing.
                var all = _tableRepo.GetAllReservations(filterDate) ?? new List<TableReservation>();

                if (_rbToday.Checked)
                {
                    // The list is filtered again locally on the date part only, so a time stored
                    // with the date does not drop a booking for today.
                    _currentReservations = all.Where(r => r.ReservationDate.Date == DateTime.Today).ToList();
                }
                else if (_rbUpcoming.Checked)
                {
                    // Upcoming includes today: a booking dated today is kept, and one dated
                    // yesterday is dropped.
                    _currentReservations = all.Where(r => r.ReservationDate.Date >= DateTime.Today).ToList();
                }
                else
                {
                    // All shows every returned reservation, past ones included.
                    _currentReservations = all;
                }

                // Clearing first keeps a reload from appending duplicate rows.
                _dgvReservations.Rows.Clear();
                int confirmedCount = 0;

                foreach (var res in _currentReservations)
                {
                    string statusText = res.IsConfirmed ? "مؤكد / نشط" : "قيد الانتظار";
                    if (res.IsConfirmed) confirmedCount++;

                    // Values are passed by position, so their order must match the column order
                    // added in InitializeControls. A missing TableName falls back to a label built
                    // from TableId. The returned index is used to colour the row.
                    int rowIndex = _dgvReservations.Rows.Add(
                        res.ReservationId,
                        res.TableName ?? $"طاولة {res.TableId}",
                        res.CustomerName,
                        res.CustomerPhone,
                        res.NumberOfGuests,
                        res.ReservationDate.ToString("yyyy-MM-dd"),
                        res.ReservationTime.ToString(@"hh\:mm"),
                        statusText,
                        res.Notes
                    );

                    // Highlight confirmed/active reservations in soft green
                    if (res.IsConfirmed)
                    {
                        // Confirmed rows are green whatever their date. Pending rows are yellow
                        // only when dated today, so a pending booking for tomorrow, or a past one
                        // under All, keeps the default background.
                        _dgvReservations.Rows[rowIndex].DefaultCellStyle.BackColor = Color.FromArgb(236, 253, 245);
                    }
                    else if (res.ReservationDate.Date == DateTime.Today)
                    {
                        // Highlight today's pending in soft yellow
                        _dgvReservations.Rows[rowIndex].DefaultCellStyle.BackColor = Color.FromArgb(254, 249, 195);
                    }
                }

                // For example, 5 loaded rows with 2 confirmed show a total of 5, confirmed 2 and
                // pending 3.
                _lblSummary.Text = $"الإجمالي: {_currentReservations.Count} | المؤكد: {confirmedCount} | قيد الانتظار: {_currentReservations.Count - confirmedCount}";
            }
            catch (Exception ex)
            {
                // Any load failure is only reported in a message box, and the form stays open.
                MessageBox.Show(this, "خطأ في تحميل الحجوزات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns null when no row is selected, or when the row's id is not found in
        /// _currentReservations.
        /// </summary>
        private TableReservation? GetSelectedReservation()
        {
            if (_dgvReservations.SelectedRows.Count == 0) return null;
            // Only the first selected row is read; MultiSelect is off, so there is at most one.
            int resId = Convert.ToInt32(_dgvReservations.SelectedRows[0].Cells["ReservationId"].Value);
            // The returned object is the copy loaded at the last refresh, not a fresh read from
            // the repository.
            return _currentReservations.FirstOrDefault(r => r.ReservationId == resId);
        }

        private void OpenNewReservation()
        {
            // The using declaration disposes the dialog when the method exits.
            using var dialog = new TableReservationDialog();
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The grid reloads only when the dialog returns OK, so a cancelled dialog leaves
                // the list as it was.
                LoadReservations();
            }
        }

        /// <summary>
        /// Seats the selected party after a Yes/No prompt. It confirms the reservation, opens an
        /// order with a zero total and the current time, then marks the table occupied under that
        /// order. A table already occupied, by this party or by others, keeps its open order.
        /// </summary>
        private void ConfirmAndSeatTable()
        {
            var res = GetSelectedReservation();
            if (res == null)
            {
                MessageBox.Show(this, "الرجاء اختيار حجز من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show(this, $"هل تريد تأكيد حجز العميل '{res.CustomerName}' ونقل حالة الطاولة إلى 'مشغولة' للبدء في تقديم الخدمة؟", "تأكيد وتسكين", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    if (_tableRepo.GetTableById(res.TableId)?.Status == TableStatus.Occupied)
                    {
                        MessageBox.Show(this, "الطاولة مشغولة حالياً بطلب مفتوح", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    _tableRepo.ConfirmReservation(res.ReservationId);
                    
                    var order = new TableOrder
                    {
                        TableId = res.TableId,
                        CustomerName = res.CustomerName,
                        NumberOfGuests = res.NumberOfGuests,
                        StartTime = DateTime.Now,
                        TotalAmount = 0,
                        Status = "Open"
                    };
                    // The new order id is needed here because the next call links the table to it.
                    int newOrderId = _tableRepo.CreateTableOrder(order);
                    
                    // Update current table status to occupied with our newly minted order ID
                    _tableRepo.UpdateTableStatus(res.TableId, TableStatus.Occupied, newOrderId);

                    MessageBox.Show(this, "تم تأكيد الحجز وتسكين العميل على الطاولة بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadReservations();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Cancels the selected reservation after a Yes/No prompt, then sets its table to
        /// Available unless it is occupied.
        /// </summary>
        private void CancelSelectedReservation()
        {
            var res = GetSelectedReservation();
            if (res == null)
            {
                MessageBox.Show(this, "الرجاء اختيار حجز من القائمة أولاً", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show(this, $"هل أنت متأكد من إلغاء حجز العميل '{res.CustomerName}' وتحرير الطاولة؟", "تأكيد الإلغاء", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    _tableRepo.CancelReservation(res.ReservationId);
                    // An occupied table, by the seated party or by others, keeps its status and its
                    // open order; any other is freed with no order.
                    if (_tableRepo.GetTableById(res.TableId)?.Status != TableStatus.Occupied)
                    {
                        _tableRepo.UpdateTableStatus(res.TableId, TableStatus.Available, null);
                    }
                    
                    MessageBox.Show(this, "تم إلغاء الحجز وتحرير الطاولة بنجاح", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadReservations();
                }
                catch (Exception ex)
                {
                    // A failure in either repository call shows only the message, and the grid is
                    // not refreshed.
                    MessageBox.Show(this, "خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
