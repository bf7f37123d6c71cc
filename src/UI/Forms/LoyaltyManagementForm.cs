/*
 * Builds a right-to-left window for the loyalty scheme with three pages: members, rewards and
 * statistics. The pages are switched by header buttons, because the tab strip itself is shrunk out
 * of sight. Customers and rewards are read from LoyaltyRepository into two cached lists, and the
 * search boxes and filter combos narrow those lists in memory and rebind the grids, so only the
 * Load methods query the repository. The statistics page is torn down and rebuilt as cards and
 * proportional bars every time it loads. Every action opens a modal dialog built in code, and a
 * successful write reloads the affected list, plus the statistics after point or membership
 * changes.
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
    /// Loyalty Program, Membership Level Management & Rewards Exchange Form
    /// Fully localized in Arabic (RTL Right-to-Left layout design).
    /// </summary>
    public class LoyaltyManagementForm : Form
    {
        /// <summary>
        /// Single repository instance behind every loyalty read and write on this form: members,
        /// points, transactions, rewards and the statistics dictionary.
        /// </summary>
        private readonly LoyaltyRepository _loyaltyRepo;
        /// <summary>
        /// Used only by the add-customer dialog, to offer already registered customers for linking.
        /// </summary>
        private readonly CustomerRepository _customerRepo;

        // Header Top Bar
        private Panel pnlHeader;
        private Label lblMainTitle;
        private Label lblMainSubtitle;
        /// <summary>
        /// Hosts the three navigation buttons that stand in for the hidden tab headers; their order
        /// here is the visual order, and each button carries its page index.
        /// </summary>
        private FlowLayoutPanel flpNavTabs;
        private Button btnNavCustomers, btnNavRewards, btnNavStats;

        // Tab Control mapping
        private TabControl tabControl;
        /// <summary>
        /// Pages are added to tabControl in this order, so their indexes 0, 1 and 2 line up with
        /// the navigation buttons and with the branches in SwitchTab.
        /// </summary>
        private TabPage tabCustomers;
        private TabPage tabRewards;
        private TabPage tabStatistics;

        // Members Controls
        private DataGridView dgvCustomers;
        private TextBox txtSearchCustomer;
        /// <summary>
        /// Index 0 means no level filter; indexes 1 to 4 are translated to stored level names in
        /// FilterCustomers, so the item order must stay in step with that switch.
        /// </summary>
        private ComboBox cmbCustomerLevelFilter;
        private Label lblCustomerCount;

        // Rewards Controls
        private DataGridView dgvRewards;
        private TextBox txtSearchReward;
        /// <summary>
        /// Index 0 shows every reward, 1 keeps only active ones and 2 keeps only inactive ones;
        /// FilterRewards tests these indexes directly.
        /// </summary>
        private ComboBox cmbRewardStatusFilter;
        private Label lblRewardCount;

        // Stats Controls
        private Panel pnlStats;

        /// <summary>
        /// Unfiltered members from the last LoadCustomers call; every search or level change
        /// filters this list instead of querying again. It starts empty, and a null repository
        /// result is replaced by an empty list, so filtering never meets null after construction.
        /// </summary>
        private List<LoyaltyCustomer> _allCustomers = new();
        /// <summary>
        /// Unfiltered rewards from the last LoadRewards call, kept the same way as _allCustomers so
        /// FilterRewards can rerun on every keystroke without a repository call.
        /// </summary>
        private List<LoyaltyReward> _allRewards = new();

        /// <summary>
        /// The order of these calls matters: the header and pages must exist before any data is
        /// bound, because the Load and Filter methods write straight into the grids and count
        /// labels. BuildTabPages already calls SwitchTab(0), which loads customers once; LoadData
        /// then loads customers again, along with rewards and statistics.
        /// </summary>
        public LoyaltyManagementForm()
        {
            _loyaltyRepo = new LoyaltyRepository();
            _customerRepo = new CustomerRepository();
            
            InitializeForm();
            BuildTopHeader();
            BuildTabPages();
            StyleHelper.ApplyFormStyle(this);
            LoadData();
        }

        /// <summary>
        /// Sets the window-level properties; the right-to-left flags are applied here, before any
        /// child control is added.
        /// </summary>
        private void InitializeForm()
        {
            Text = "برنامج ولاء العملاء والمكافآت";
            Size = new Size(1200, 720);
            MinimumSize = new Size(960, 600);
            // RightToLeft reverses text and reading order, and RightToLeftLayout mirrors the
            // form's layout so that positions and docking run from the right edge, matching the
            // Arabic interface.
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(248, 249, 250);
        }

        #region UI Construction & Navigation

        /// <summary>
        /// Creates the fixed 75-pixel top bar holding the title block on one side and the
        /// page-switching buttons on the other, with a one-pixel divider along its bottom.
        /// </summary>
        private void BuildTopHeader()
        {
            pnlHeader = new Panel
            {
                Dock = DockStyle.Top,
                Height = 75,
                BackColor = Color.White,
                Padding = new Padding(20, 10, 20, 10)
            };

            // Titles panel
            var pnlTitles = new Panel { Dock = DockStyle.Right, Width = 460, BackColor = Color.Transparent };
            lblMainTitle = new Label
            {
                Text = "👑 برنامج ولاء العملاء والمكافآت",
                Font = new Font("Segoe UI", 15F, FontStyle.Bold),
                ForeColor = Color.FromArgb(33, 37, 41),
                Dock = DockStyle.Top,
                Height = 30,
                TextAlign = ContentAlignment.MiddleRight
            };
            lblMainSubtitle = new Label
            {
                Text = "متابعة نقاط العملاء، مستويات العضوية، وإدارة مكافآت برنامج الولاء",
                Font = new Font("Segoe UI", 9F, FontStyle.Regular),
                ForeColor = Color.FromArgb(108, 117, 125),
                Dock = DockStyle.Bottom,
                Height = 22,
                TextAlign = ContentAlignment.MiddleRight
            };
            // The title docks to the top and the subtitle to the bottom of the same panel, so the
            // order of these two adds does not change where they appear.
            pnlTitles.Controls.Add(lblMainTitle);
            pnlTitles.Controls.Add(lblMainSubtitle);

            // Navigation Buttons FlowLayout
            flpNavTabs = new FlowLayoutPanel
            {
                Dock = DockStyle.Left,
                Width = 520,
                Height = 55,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent,
                Padding = new Padding(0, 8, 0, 0)
            };

            // The index given to each button is the page it selects; it must match the page order
            // added in BuildTabPages.
            btnNavCustomers = CreateNavTabButton("👥 قائمة العملاء", 0);
            btnNavRewards = CreateNavTabButton("🎁 مكافآت الولاء", 1);
            btnNavStats = CreateNavTabButton("📊 الإحصائيات والتقارير", 2);

            flpNavTabs.Controls.Add(btnNavCustomers);
            flpNavTabs.Controls.Add(btnNavRewards);
            flpNavTabs.Controls.Add(btnNavStats);

            // The navigation flow and the title panel dock to opposite sides of the header, so
            // they share its width without overlapping as long as 520 plus 460 pixels fit.
            pnlHeader.Controls.Add(flpNavTabs);
            pnlHeader.Controls.Add(pnlTitles);

            // Bottom header separator line
            var separator = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 1,
                BackColor = Color.FromArgb(222, 226, 230)
            };
            // Added last, the separator sits at the back of the z-order and is docked first, so it
            // takes the full width of the bottom strip before the side panels are laid out above
            // it.
            pnlHeader.Controls.Add(separator);

            // The header is added before tabControl; BuildTabPages later brings the tab control to
            // the front so the filling control is docked after the header and gets only the space
            // below it.
            Controls.Add(pnlHeader);
        }

        /// <summary>
        /// Makes one navigation button. The click handler captures tabIndex directly, so every
        /// click goes through SwitchTab with the page number given here. Colours are not set here;
        /// they come from UpdateNavButtonState when SwitchTab first runs.
        /// </summary>
        private Button CreateNavTabButton(string text, int tabIndex)
        {
            var btn = new Button
            {
                Text = text,
                Size = new Size(155, 40),
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10.5F, FontStyle.Bold),
                Cursor = Cursors.Hand,
                Margin = new Padding(6, 0, 6, 0),
                Tag = tabIndex
            };
            // With a flat style and no border, the only visible difference between active and
            // inactive buttons is the fill and text colour set in UpdateNavButtonState.
            btn.FlatAppearance.BorderSize = 0;
            btn.Click += (s, e) => SwitchTab(tabIndex);
            return btn;
        }

        /// <summary>
        /// The single entry point for changing page: it selects the page, recolours all three
        /// buttons so exactly one shows as active for indexes 0 to 2, then reloads that page from
        /// the repository. Reloading on every switch means a page always reflects writes made
        /// elsewhere, at the cost of a repository call per click.
        /// </summary>
        private void SwitchTab(int index)
        {
            // Returns quietly if the tab control has not been built yet, as when a button event
            // could arrive before BuildTabPages has run.
            if (tabControl == null) return;
            tabControl.SelectedIndex = index;

            // Reset Nav colors
            UpdateNavButtonState(btnNavCustomers, index == 0);
            UpdateNavButtonState(btnNavRewards, index == 1);
            UpdateNavButtonState(btnNavStats, index == 2);

            // Load specific tab view data on switch
            if (index == 0)
                LoadCustomers();
            else if (index == 1)
                LoadRewards();
            else if (index == 2)
                LoadStatistics();
        }

        /// <summary>
        /// Paints a navigation button blue with white text when active, and light grey with dark
        /// grey text otherwise.
        /// </summary>
        private void UpdateNavButtonState(Button btn, bool isActive)
        {
            if (isActive)
            {
                btn.BackColor = Color.FromArgb(0, 123, 255);
                btn.ForeColor = Color.White;
            }
            else
            {
                btn.BackColor = Color.FromArgb(233, 236, 239);
                btn.ForeColor = Color.FromArgb(73, 80, 87);
            }
        }

        private void BuildTabPages()
        {
            // FlatButtons appearance, a fixed size mode and an item height of one pixel squeeze
            // the built-in tab headers down to a sliver. That leaves the header buttons as the
            // real navigation, while the pages still switch through SelectedIndex.
            tabControl = new TabControl
            {
                Dock = DockStyle.Fill,
                Appearance = TabAppearance.FlatButtons,
                ItemSize = new Size(0, 1),
                SizeMode = TabSizeMode.Fixed,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true
            };

            // Tab 1: Members
            tabCustomers = new TabPage();
            // Each page object has to exist before its Create method runs, because those methods
            // add controls straight into tabCustomers, tabRewards and tabStatistics.
            CreateCustomersTab();

            // Tab 2: Rewards
            tabRewards = new TabPage();
            CreateRewardsTab();

            // Tab 3: Statistics
            tabStatistics = new TabPage();
            CreateStatisticsTab();

            tabControl.TabPages.AddRange(new TabPage[] { tabCustomers, tabRewards, tabStatistics });
            Controls.Add(tabControl);
            // Bringing the fill-docked tab control to the front makes it dock last, so it fills
            // the area left under the header instead of sliding behind it.
            tabControl.BringToFront();

            // Selects the members page, colours the buttons and performs the first customer load,
            // all while the constructor is still running.
            SwitchTab(0);
        }

        #endregion

        #region Tab 1: Customers UI

        /// <summary>
        /// Lays out the members page: a search bar on top, a button bar at the bottom and the grid
        /// filling the middle. Search and level changes only refilter the cached list.
        /// </summary>
        private void CreateCustomersTab()
        {
            tabCustomers.BackColor = Color.FromArgb(248, 249, 250);

            // Filter & Search Toolbar Panel
            var searchPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 58,
                BackColor = Color.White,
                Padding = new Padding(15, 10, 15, 10)
            };

            // This label shows how many rows pass the current filters, not the size of the whole
            // membership; FilterCustomers rewrites it after every filter.
            var pnlLeftCounters = new Panel { Dock = DockStyle.Left, Width = 175, BackColor = Color.Transparent, Padding = new Padding(0, 4, 0, 4) };
            lblCustomerCount = new Label
            {
                Text = "إجمالي العملاء: 0",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(73, 80, 87),
                BackColor = Color.FromArgb(233, 236, 239),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };
            pnlLeftCounters.Controls.Add(lblCustomerCount);

            var pnlFilters = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent
            };

            var lblSearch = new Label { Text = "🔍 بحث:", Font = new Font("Segoe UI", 10F, FontStyle.Bold), ForeColor = Color.FromArgb(73, 80, 87), AutoSize = true, Margin = new Padding(0, 7, 8, 0) };
            txtSearchCustomer = new TextBox
            {
                Width = 280,
                Font = new Font("Segoe UI", 10F),
                AccessibleDescription = "ابحث باسم العميل أو برقم الهاتف...",
                Margin = new Padding(0, 4, 25, 0)
            };
            // Each keystroke reruns the in-memory filter over _allCustomers; nothing is fetched
            // from the repository here.
            txtSearchCustomer.TextChanged += (s, e) => FilterCustomers();

            var lblLevelFilter = new Label { Text = "المستوى:", Font = new Font("Segoe UI", 10F, FontStyle.Bold), ForeColor = Color.FromArgb(73, 80, 87), AutoSize = true, Margin = new Padding(0, 7, 8, 0) };
            cmbCustomerLevelFilter = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F),
                Width = 160,
                Margin = new Padding(0, 4, 20, 0)
            };
            // Items 1 to 4 must stay in this order because FilterCustomers maps index 1 to Bronze,
            // 2 to Silver, 3 to Gold and 4 to Platinum.
            cmbCustomerLevelFilter.Items.AddRange(new object[] { "جميع المستويات", "برونزي 🥉", "فضي 🥈", "ذهبي 🥇", "بلاتيني 💎" });
            // The index is set before the handler is attached, so setting it does not trigger
            // FilterCustomers. At this point dgvCustomers has not been created yet, and
            // FilterCustomers writes to its DataSource without checking for null.
            cmbCustomerLevelFilter.SelectedIndex = 0;
            cmbCustomerLevelFilter.SelectedIndexChanged += (s, e) => FilterCustomers();

            pnlFilters.Controls.AddRange(new Control[] { lblSearch, txtSearchCustomer, lblLevelFilter, cmbCustomerLevelFilter });
            searchPanel.Controls.Add(pnlFilters);
            // The counter panel is added after the filling filter panel, so it is docked first and
            // keeps its 175-pixel width; the filters take whatever width remains.
            searchPanel.Controls.Add(pnlLeftCounters);

            // Grid Panel
            var gridPanel = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15, 12, 15, 12),
                BackColor = Color.FromArgb(248, 249, 250)
            };

            // A read-only grid with single full-row selection means SelectedRows[0] is always the
            // one member that the points and details actions work on. AutoGenerateColumns is off,
            // so only the columns defined below appear.
            dgvCustomers = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                Font = new Font("Segoe UI", 10F),
                RowHeadersVisible = false,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                ColumnHeadersHeight = 44,
                RowTemplate = { Height = 38 }
            };
            // A double-click anywhere on the grid runs the same handler as the details button,
            // which checks for a selected row before opening anything.
            dgvCustomers.DoubleClick += (s, e) => BtnViewDetails_Click(s, e);

            // Each DataPropertyName must match a LoyaltyCustomer property exactly. PointsDisplay
            // and LevelDisplay are ready-made display strings, and TotalSpent is formatted N2, for
            // example 1234.5 shows as 1,234.50 under a culture that groups with commas.
            dgvCustomers.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn { DataPropertyName = "LoyaltyCustomerId", HeaderText = "الرقم", Width = 60, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "CustomerName", HeaderText = "اسم العميل", FillWeight = 26f, MinimumWidth = 130 },
                new DataGridViewTextBoxColumn { DataPropertyName = "CustomerPhone", HeaderText = "رقم الهاتف", FillWeight = 18f, MinimumWidth = 110, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "PointsDisplay", HeaderText = "النقاط المتاحة", FillWeight = 16f, MinimumWidth = 100, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter, Font = new Font("Segoe UI", 10F, FontStyle.Bold) } },
                new DataGridViewTextBoxColumn { DataPropertyName = "LevelDisplay", HeaderText = "المستوى", FillWeight = 16f, MinimumWidth = 100, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "TotalSpent", HeaderText = "إجمالي المشتريات", FillWeight = 16f, MinimumWidth = 120, DefaultCellStyle = new DataGridViewCellStyle { Format = "N2", Alignment = DataGridViewContentAlignment.MiddleRight } },
                new DataGridViewTextBoxColumn { DataPropertyName = "VisitCount", HeaderText = "عدد الزيارات", FillWeight = 12f, MinimumWidth = 80, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } }
            });
            gridPanel.Controls.Add(dgvCustomers);

            // Bottom Buttons Panel
            var btnPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 65,
                BackColor = Color.White,
                Padding = new Padding(15, 12, 15, 12)
            };

            var pnlBtns = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent
            };

            // The four actions share one look from CreateActionButton; only the label and
            // background colour differ.
            var btnAdd = CreateActionButton("➕ عميل ولاء جديد", Color.FromArgb(40, 167, 69));
            var btnEarn = CreateActionButton("⭐ شحن / إضافة نقاط", Color.FromArgb(243, 156, 18));
            var btnView = CreateActionButton("📋 سجل المعاملات والتفاصيل", Color.FromArgb(0, 123, 255));
            var btnRefresh = CreateActionButton("🔄 تحديث القائمة", Color.FromArgb(108, 117, 125));

            btnAdd.Click += BtnAddCustomer_Click;
            btnEarn.Click += BtnAddPoints_Click;
            btnView.Click += BtnViewDetails_Click;
            // Refresh goes back to the repository and then reapplies whatever search text and
            // level are currently selected.
            btnRefresh.Click += (s, e) => LoadCustomers();

            pnlBtns.Controls.AddRange(new Control[] { btnAdd, btnEarn, btnView, btnRefresh });
            btnPanel.Controls.Add(pnlBtns);

            // The grid panel is added first and then brought to the front, so it docks last and
            // fills the space between the search bar on top and the button bar at the bottom.
            tabCustomers.Controls.Add(gridPanel);
            tabCustomers.Controls.Add(btnPanel);
            tabCustomers.Controls.Add(searchPanel);
            gridPanel.BringToFront();
        }

        #endregion

        #region Tab 2: Rewards UI

        /// <summary>
        /// Lays out the rewards page the same way as the members page: a search bar, a grid and a
        /// button bar. Every button writes through the repository and then calls LoadRewards.
        /// </summary>
        private void CreateRewardsTab()
        {
            tabRewards.BackColor = Color.FromArgb(248, 249, 250);

            var searchPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 58,
                BackColor = Color.White,
                Padding = new Padding(15, 10, 15, 10)
            };

            var pnlLeftCounters = new Panel { Dock = DockStyle.Left, Width = 175, BackColor = Color.Transparent, Padding = new Padding(0, 4, 0, 4) };
            // Shows the number of rewards that pass the current filters; FilterRewards rewrites it
            // after every filter.
            lblRewardCount = new Label
            {
                Text = "إجمالي المكافآت: 0",
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold),
                ForeColor = Color.FromArgb(73, 80, 87),
                BackColor = Color.FromArgb(233, 236, 239),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };
            pnlLeftCounters.Controls.Add(lblRewardCount);

            var pnlFilters = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent
            };

            var lblSearch = new Label { Text = "🔍 بحث:", Font = new Font("Segoe UI", 10F, FontStyle.Bold), ForeColor = Color.FromArgb(73, 80, 87), AutoSize = true, Margin = new Padding(0, 7, 8, 0) };
            txtSearchReward = new TextBox
            {
                Width = 280,
                Font = new Font("Segoe UI", 10F),
                AccessibleDescription = "ابحث باسم المكافأة أو الوصف...",
                Margin = new Padding(0, 4, 25, 0)
            };
            // Typing refilters the cached rewards in memory by name or description.
            txtSearchReward.TextChanged += (s, e) => FilterRewards();

            var lblStatusFilter = new Label { Text = "الحالة:", Font = new Font("Segoe UI", 10F, FontStyle.Bold), ForeColor = Color.FromArgb(73, 80, 87), AutoSize = true, Margin = new Padding(0, 7, 8, 0) };
            cmbRewardStatusFilter = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F),
                Width = 150,
                Margin = new Padding(0, 4, 20, 0)
            };
            // The three items line up with the index checks in FilterRewards: 0 shows all, 1
            // active only and 2 inactive only.
            cmbRewardStatusFilter.Items.AddRange(new object[] { "جميع المكافآت", "النشطة فقط", "غير النشطة" });
            // As on the members page, the index is set before the handler is attached, so no
            // filter runs before dgvRewards exists.
            cmbRewardStatusFilter.SelectedIndex = 0;
            cmbRewardStatusFilter.SelectedIndexChanged += (s, e) => FilterRewards();

            pnlFilters.Controls.AddRange(new Control[] { lblSearch, txtSearchReward, lblStatusFilter, cmbRewardStatusFilter });
            searchPanel.Controls.Add(pnlFilters);
            searchPanel.Controls.Add(pnlLeftCounters);

            // Grid Panel
            var gridPanel = new Panel
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(15, 12, 15, 12),
                BackColor = Color.FromArgb(248, 249, 250)
            };

            dgvRewards = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                Font = new Font("Segoe UI", 10F),
                RowHeadersVisible = false,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                ColumnHeadersHeight = 44,
                RowTemplate = { Height = 38 }
            };
            // A double-click opens the edit dialog for the selected reward, through the same
            // selection check as the edit button.
            dgvRewards.DoubleClick += (s, e) => BtnEditReward_Click(s, e);

            // The IsActive checkbox column only displays state, since the grid is read-only; the
            // active flag is changed through the toggle button or the edit dialog.
            dgvRewards.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn { DataPropertyName = "RewardId", HeaderText = "الرقم", Width = 60, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "RewardName", HeaderText = "اسم المكافأة", FillWeight = 25f, MinimumWidth = 130 },
                new DataGridViewTextBoxColumn { DataPropertyName = "Description", HeaderText = "الوصف والشروط", FillWeight = 35f, MinimumWidth = 150 },
                new DataGridViewTextBoxColumn { DataPropertyName = "PointsDisplay", HeaderText = "النقاط المطلوبة", FillWeight = 16f, MinimumWidth = 100, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "DiscountDisplay", HeaderText = "قيمة الخصم", FillWeight = 16f, MinimumWidth = 100, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewCheckBoxColumn { DataPropertyName = "IsActive", HeaderText = "نشط", Width = 80 }
            });
            gridPanel.Controls.Add(dgvRewards);

            var btnPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 65,
                BackColor = Color.White,
                Padding = new Padding(15, 12, 15, 12)
            };

            var pnlBtns = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                BackColor = Color.Transparent
            };

            var btnAdd = CreateActionButton("➕ إضافة مكافأة جديدة", Color.FromArgb(40, 167, 69));
            var btnEdit = CreateActionButton("✏️ تعديل المكافأة", Color.FromArgb(0, 123, 255));
            var btnDelete = CreateActionButton("🗑️ حذف المكافأة", Color.FromArgb(220, 53, 69));
            var btnToggle = CreateActionButton("⚡ تفعيل / تعطيل", Color.FromArgb(243, 156, 18));
            var btnRefresh = CreateActionButton("🔄 تحديث", Color.FromArgb(108, 117, 125));

            btnAdd.Click += BtnAddReward_Click;
            btnEdit.Click += BtnEditReward_Click;
            btnDelete.Click += BtnDeleteReward_Click;
            btnToggle.Click += BtnToggleReward_Click;
            btnRefresh.Click += (s, e) => LoadRewards();

            pnlBtns.Controls.AddRange(new Control[] { btnAdd, btnEdit, btnDelete, btnToggle, btnRefresh });
            btnPanel.Controls.Add(pnlBtns);

            tabRewards.Controls.Add(gridPanel);
            tabRewards.Controls.Add(btnPanel);
            tabRewards.Controls.Add(searchPanel);
            // Bringing the grid panel to the front makes it dock last, so it fills the area
            // between the two bars.
            gridPanel.BringToFront();
        }

        #endregion

        #region Tab 3: Statistics UI

        /// <summary>
        /// Only creates the scrollable container; LoadStatistics clears it and builds all of its
        /// content every time it runs.
        /// </summary>
        private void CreateStatisticsTab()
        {
            tabStatistics.BackColor = Color.FromArgb(248, 249, 250);
            pnlStats = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.FromArgb(248, 249, 250),
                Padding = new Padding(20)
            };
            tabStatistics.Controls.Add(pnlStats);
        }

        #endregion

        #region Helpers & Shared Controls

        /// <summary>
        /// Shared factory for the white-on-colour action buttons. AutoSize lets the width follow
        /// the label text, and the 12-pixel right margin spaces the buttons inside their flow
        /// panel.
        /// </summary>
        private Button CreateActionButton(string text, Color bgColor)
        {
            var btn = new Button
            {
                Text = text,
                AutoSize = true,
                Height = 38,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                BackColor = bgColor,
                ForeColor = Color.White,
                Cursor = Cursors.Hand,
                Margin = new Padding(0, 0, 12, 0),
                Padding = new Padding(14, 0, 14, 0)
            };
            btn.FlatAppearance.BorderSize = 0;
            return btn;
        }

        #endregion

        #region Data Loading & Filtering Logic

        /// <summary>
        /// Loads all three pages at once. Each loader catches and reports its own errors, so a
        /// failure in one does not stop the next from running.
        /// </summary>
        private void LoadData()
        {
            try
            {
                LoadCustomers();
                LoadRewards();
                LoadStatistics();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل البيانات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Replaces the cached member list with a fresh copy from the repository, then reapplies
        /// the current search and level filter. The grid style is applied again after every bind,
        /// so it also covers rows that were just created.
        /// </summary>
        private void LoadCustomers()
        {
            try
            {
                // A null result becomes an empty list, so the filter and the grid always receive a
                // usable collection.
                _allCustomers = _loyaltyRepo.GetAllLoyaltyCustomers() ?? new List<LoyaltyCustomer>();
                FilterCustomers();
                StyleHelper.ApplyGridStyle(dgvCustomers);
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل عملاء الولاء: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Narrows _allCustomers by the search text and the selected level, binds the result and
        /// updates the count. For example, typing "055" keeps members whose phone contains 055, and
        /// choosing the third level item then keeps only those whose level is Gold.
        /// </summary>
        private void FilterCustomers()
        {
            if (_allCustomers == null) return;
            var filtered = _allCustomers.AsEnumerable();

            // The null-conditional operators let this run before the search box exists. The text
            // is trimmed and lower-cased once, so names are compared case-insensitively under the
            // current culture.
            string search = txtSearchCustomer?.Text?.Trim().ToLower() ?? "";
            if (!string.IsNullOrEmpty(search))
            {
                // A member matches if the name contains the text, ignoring case, or the phone
                // contains it as typed; members with an empty name or phone cannot match on that
                // field.
                filtered = filtered.Where(c => 
                    (!string.IsNullOrEmpty(c.CustomerName) && c.CustomerName.ToLower().Contains(search)) ||
                    (!string.IsNullOrEmpty(c.CustomerPhone) && c.CustomerPhone.Contains(search)));
            }

            if (cmbCustomerLevelFilter != null && cmbCustomerLevelFilter.SelectedIndex > 0)
            {
                // Converts the combo position to the stored level name. The comparison below
                // ignores case, so a stored "gold" still matches "Gold"; any index outside 1 to 4
                // yields an empty string and skips the level filter.
                string selectedLevel = cmbCustomerLevelFilter.SelectedIndex switch
                {
                    1 => "Bronze",
                    2 => "Silver",
                    3 => "Gold",
                    4 => "Platinum",
                    _ => ""
                };
                if (!string.IsNullOrEmpty(selectedLevel))
                {
                    filtered = filtered.Where(c => string.Equals(c.MembershipLevel, selectedLevel, StringComparison.OrdinalIgnoreCase));
                }
            }

            // The query is turned into a concrete list so the grid gets an indexable source and
            // the count is taken once. The rows are still the same objects as in _allCustomers,
            // which the action handlers read through DataBoundItem.
            var filteredList = filtered.ToList();
            dgvCustomers.DataSource = filteredList;
            if (lblCustomerCount != null)
            {
                lblCustomerCount.Text = $"إجمالي العملاء: {filteredList.Count}";
            }
        }

        /// <summary>
        /// Replaces the cached rewards from the repository, treating null as empty, then reapplies
        /// the current search and status filter and restyles the grid.
        /// </summary>
        private void LoadRewards()
        {
            try
            {
                _allRewards = _loyaltyRepo.GetAllRewards() ?? new List<LoyaltyReward>();
                FilterRewards();
                StyleHelper.ApplyGridStyle(dgvRewards);
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل مكافآت الولاء: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Narrows _allRewards by the search text, matched case-insensitively against the name or
        /// the description, and by the active-status choice, then binds the result and updates the
        /// count. For example, with "free" typed and "active only" chosen, only active rewards
        /// mentioning free in either field remain.
        /// </summary>
        private void FilterRewards()
        {
            if (_allRewards == null) return;
            var filtered = _allRewards.AsEnumerable();

            string search = txtSearchReward?.Text?.Trim().ToLower() ?? "";
            if (!string.IsNullOrEmpty(search))
            {
                filtered = filtered.Where(r => 
                    (!string.IsNullOrEmpty(r.RewardName) && r.RewardName.ToLower().Contains(search)) ||
                    (!string.IsNullOrEmpty(r.Description) && r.Description.ToLower().Contains(search)));
            }

            if (cmbRewardStatusFilter != null && cmbRewardStatusFilter.SelectedIndex > 0)
            {
                // Index 1 keeps rewards whose IsActive is true and index 2 keeps those where it is
                // false; index 0 never reaches this block, so all rewards stay.
                if (cmbRewardStatusFilter.SelectedIndex == 1) // Active
                {
                    filtered = filtered.Where(r => r.IsActive);
                }
                else if (cmbRewardStatusFilter.SelectedIndex == 2) // Inactive
                {
                    filtered = filtered.Where(r => !r.IsActive);
                }
            }

            var filteredList = filtered.ToList();
            dgvRewards.DataSource = filteredList;
            if (lblRewardCount != null)
            {
                lblRewardCount.Text = $"إجمالي المكافآت: {filteredList.Count}";
            }
        }

        /// <summary>
        /// Rebuilds the whole statistics page from one GetLoyaltyStatistics call: a title, four
        /// summary cards and one bar per membership level. Every figure is read by string key and
        /// passed through Convert, so a missing key or a value that cannot be converted raises an
        /// error that the catch below reports.
        /// </summary>
        private void LoadStatistics()
        {
            try
            {
                // Old cards and bars are removed first, so repeated loads replace the page content
                // instead of stacking new copies under the old.
                pnlStats.Controls.Clear();
                var stats = _loyaltyRepo.GetLoyaltyStatistics();

                var lblTitle = new Label
                {
                    Text = "📊 المؤشرات العامة لبرنامج الولاء",
                    Font = new Font("Segoe UI", 14F, FontStyle.Bold),
                    ForeColor = Color.FromArgb(33, 37, 41),
                    Dock = DockStyle.Top,
                    Height = 40,
                    TextAlign = ContentAlignment.MiddleRight
                };
                pnlStats.Controls.Add(lblTitle);

                var pnlCards = new FlowLayoutPanel
                {
                    Dock = DockStyle.Top,
                    FlowDirection = FlowDirection.LeftToRight,
                    WrapContents = true,
                    AutoSize = true,
                    Padding = new Padding(0, 10, 0, 20),
                    BackColor = Color.Transparent
                };

                // Card 1: Total Members
                pnlCards.Controls.Add(CreateStatCard("👥 إجمالي عملاء الولاء", $"{Convert.ToInt32(stats["TotalCustomers"]):N0} عميل", Color.FromArgb(13, 110, 253)));

                // Card 2: Total Points
                pnlCards.Controls.Add(CreateStatCard("🪙 إجمالي النقاط الممنوحة", $"{Convert.ToInt64(stats["TotalPointsIssued"]):N0} نقطة", Color.FromArgb(25, 135, 84)));

                // Card 3: Points Redeemed
                pnlCards.Controls.Add(CreateStatCard("🎁 النقاط المستبدلة بمكافآت", $"{Convert.ToInt64(stats["TotalPointsRedeemed"]):N0} نقطة", Color.FromArgb(111, 66, 193)));

                // Card 4: Average Spent
                pnlCards.Controls.Add(CreateStatCard("💰 متوسط إنفاق عميل الولاء", $"{Convert.ToDecimal(stats["AverageSpent"]):N2} دج", Color.FromArgb(253, 126, 20)));

                // The title, cards and chart all dock to the top; their final vertical order is
                // set by the BringToFront calls at the end of this method.
                pnlStats.Controls.Add(pnlCards);

                // Distribution Section
                var pnlChart = new Panel
                {
                    Dock = DockStyle.Top,
                    AutoSize = true,
                    BackColor = Color.White,
                    Padding = new Padding(20),
                    Margin = new Padding(0, 15, 0, 0)
                };

                var lblChartTitle = new Label
                {
                    Text = "🏆 توزيع مستويات العضوية بين العملاء",
                    Font = new Font("Segoe UI", 13F, FontStyle.Bold),
                    ForeColor = Color.FromArgb(33, 37, 41),
                    Dock = DockStyle.Top,
                    Height = 35,
                    TextAlign = ContentAlignment.MiddleRight
                };
                pnlChart.Controls.Add(lblChartTitle);

                // The member total is raised from 0 to 1 only so the percentage division below
                // cannot divide by zero. With no members every level count is 0, so every bar
                // shows 0.0% and the minimum sliver width.
                int totalMembers = Convert.ToInt32(stats["TotalCustomers"]);
                if (totalMembers == 0) totalMembers = 1;

                int bronze = Convert.ToInt32(stats["BronzeCount"]);
                int silver = Convert.ToInt32(stats["SilverCount"]);
                int gold = Convert.ToInt32(stats["GoldCount"]);
                int platinum = Convert.ToInt32(stats["PlatinumCount"]);

                var pnlBarsLayout = new FlowLayoutPanel
                {
                    Dock = DockStyle.Top,
                    FlowDirection = FlowDirection.TopDown,
                    WrapContents = false,
                    AutoSize = true,
                    Padding = new Padding(0, 10, 0, 10),
                    BackColor = Color.Transparent
                };

                // Float division turns each count into a share of the total, for example 40 bronze
                // members out of 160 gives 40 / 160 × 100 = 25.0.
                pnlBarsLayout.Controls.Add(CreateLevelRow("برونزي 🥉", bronze, (float)bronze / totalMembers * 100f, Color.FromArgb(205, 127, 50)));
                pnlBarsLayout.Controls.Add(CreateLevelRow("فضي 🥈", silver, (float)silver / totalMembers * 100f, Color.FromArgb(108, 117, 125)));
                pnlBarsLayout.Controls.Add(CreateLevelRow("ذهبي 🥇", gold, (float)gold / totalMembers * 100f, Color.FromArgb(255, 193, 7)));
                pnlBarsLayout.Controls.Add(CreateLevelRow("بلاتيني 💎", platinum, (float)platinum / totalMembers * 100f, Color.FromArgb(13, 202, 240)));

                pnlChart.Controls.Add(pnlBarsLayout);
                // Both the chart title and the bar list dock to the top of pnlChart; sending the
                // title to the back makes it dock first, so it sits above the bars.
                lblChartTitle.SendToBack();

                pnlStats.Controls.Add(pnlChart);

                // Top-docked controls are stacked from the back of the z-order to the front.
                // Bringing the title, then the cards, then the chart forward leaves the title at
                // the back, so it docks first at the very top, with the cards below it and the
                // chart last. Without these calls the order in which they were added would put the
                // chart at the top.
                lblTitle.BringToFront();
                pnlCards.BringToFront();
                pnlChart.BringToFront();
            }
            catch (Exception ex)
            {
                MessageBox.Show("خطأ في تحميل الإحصائيات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a fixed 260 by 110 card: a 6-pixel coloured strip along one edge, a small grey
        /// title and a large value filling the rest.
        /// </summary>
        private Panel CreateStatCard(string title, string value, Color accentColor)
        {
            var card = new Panel
            {
                Width = 260,
                Height = 110,
                Margin = new Padding(0, 0, 15, 15),
                BackColor = Color.White,
                Padding = new Padding(15)
            };

            var lblTitle = new Label
            {
                Text = title,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(108, 117, 125),
                Dock = DockStyle.Top,
                Height = 25,
                TextAlign = ContentAlignment.MiddleRight
            };

            var lblValue = new Label
            {
                Text = value,
                Font = new Font("Segoe UI", 16F, FontStyle.Bold),
                ForeColor = Color.FromArgb(33, 37, 41),
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleRight
            };

            var accentBar = new Panel
            {
                Dock = DockStyle.Left,
                Width = 6,
                BackColor = accentColor
            };

            var pnlTextWrapper = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Transparent,
                Padding = new Padding(10, 0, 0, 0)
            };

            // The value label is added before the title, so it is at the front and docks last; the
            // title claims its 25-pixel top strip first and the value fills what is left.
            pnlTextWrapper.Controls.Add(lblValue);
            pnlTextWrapper.Controls.Add(lblTitle);
            // The wrapper is added before the accent strip for the same reason: the strip docks
            // first and keeps its 6 pixels, and the wrapper fills the rest of the card.
            card.Controls.Add(pnlTextWrapper);
            card.Controls.Add(accentBar);

            return card;
        }

        /// <summary>
        /// Builds one 900-pixel row for a membership level with absolute positions: the level name,
        /// a label with the count and percentage formatted to one decimal, and a 560-pixel grey
        /// track holding a coloured fill. For example, 25 members at 12.5 percent reads as 25
        /// followed by (12.5%).
        /// </summary>
        private Panel CreateLevelRow(string levelName, int count, float percentage, Color barColor)
        {
            var row = new Panel
            {
                Width = 900,
                Height = 52,
                Margin = new Padding(0, 4, 0, 8),
                BackColor = Color.FromArgb(248, 249, 250),
                Padding = new Padding(12, 6, 12, 6)
            };

            var lblLevelName = new Label
            {
                Text = levelName,
                Font = new Font("Segoe UI", 11F, FontStyle.Bold),
                ForeColor = Color.FromArgb(33, 37, 41),
                Location = new Point(760, 12),
                Size = new Size(120, 26),
                TextAlign = ContentAlignment.MiddleRight
            };

            var lblCount = new Label
            {
                Text = $"{count} عميل ({percentage:F1}%)",
                Font = new Font("Segoe UI", 10F, FontStyle.Regular),
                ForeColor = Color.FromArgb(73, 80, 87),
                Location = new Point(600, 13),
                Size = new Size(150, 24),
                TextAlign = ContentAlignment.MiddleRight
            };

            var pnlBarContainer = new Panel
            {
                Location = new Point(20, 16),
                Size = new Size(560, 18),
                BackColor = Color.FromArgb(222, 226, 230)
            };

            // The fill width is the share of the 560-pixel track, but never less than 5 pixels, so
            // an empty level still shows a sliver. For example, 25% gives 140 pixels and 0% gives
            // 5.
            int w = Math.Max((int)(560 * (percentage / 100f)), 5);
            // The fill starts at 560 − w, which pins it to the far end of the track so it grows
            // back from there. A 140-pixel fill starts at x = 420.
            var pnlBarFill = new Panel
            {
                Location = new Point(560 - w, 0),
                Size = new Size(w, 18),
                BackColor = barColor
            };

            pnlBarContainer.Controls.Add(pnlBarFill);
            row.Controls.Add(lblLevelName);
            row.Controls.Add(lblCount);
            row.Controls.Add(pnlBarContainer);

            return row;
        }

        #endregion

        #region Customer Forms Actions

        /// <summary>
        /// Opens a modal dialog for enrolling a member, either linked to a registered customer
        /// picked from a list or typed in by hand. On OK it validates the input, stores the member,
        /// and calls AddPoints when the welcome amount is above zero. The dialog and its controls
        /// are rebuilt on every click and disposed by the using declaration when the handler
        /// returns.
        /// </summary>
        private void BtnAddCustomer_Click(object sender, EventArgs e)
        {
            using var form = new Form
            {
                Text = "إضافة عميل إلى برنامج الولاء",
                Size = new Size(500, 430),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                BackColor = Color.White
            };

            var lblTitle = new Label
            {
                Text = "اختر عميلاً مسجلاً أو أدخل بيانات عميل جديد للاشتراك:",
                Location = new Point(20, 15),
                Size = new Size(440, 25),
                Font = new Font("Segoe UI", 9.5F, FontStyle.Bold)
            };

            var lblExisting = new Label { Text = "اختيار عميل مسجل:", Location = new Point(20, 48), AutoSize = true };
            var cmbExisting = new ComboBox
            {
                Location = new Point(20, 70),
                Size = new Size(440, 26),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };

            // Registered customers are read fresh each time the dialog opens. The combo mixes one
            // placeholder string at index 0 with Customer objects, and the type checks further
            // down are how a real customer is told apart from the placeholder.
            var allCustomers = _customerRepo.GetAllCustomers();
            cmbExisting.Items.Add("-- أو قم بكتابة بيانات عميل جديد بالأسفل --");
            foreach (var c in allCustomers)
            {
                cmbExisting.Items.Add(c);
            }
            // DisplayMember makes the Customer objects show their Name property, while the plain
            // placeholder string shows as it is.
            cmbExisting.DisplayMember = "Name";
            cmbExisting.SelectedIndex = 0;

            var lblName = new Label { Text = "اسم العميل *:", Location = new Point(20, 110), AutoSize = true };
            var txtName = new TextBox { Location = new Point(20, 132), Size = new Size(440, 26), Font = new Font("Segoe UI", 10F) };

            var lblPhone = new Label { Text = "رقم الهاتف *:", Location = new Point(20, 170), AutoSize = true };
            var txtPhone = new TextBox { Location = new Point(20, 192), Size = new Size(440, 26), Font = new Font("Segoe UI", 10F) };

            var lblPoints = new Label { Text = "نقاط المكافأة الترحيبية:", Location = new Point(20, 230), AutoSize = true };
            // Minimum is left at its default of zero, so the welcome amount ranges from 0 to 10000
            // and starts at 50.
            var numPoints = new NumericUpDown
            {
                Location = new Point(20, 252),
                Size = new Size(200, 26),
                Font = new Font("Segoe UI", 10F),
                Maximum = 10000,
                Value = 50
            };

            var lblLevel = new Label { Text = "مستوى العضوية:", Location = new Point(240, 230), AutoSize = true };
            var cmbLevel = new ComboBox
            {
                Location = new Point(240, 252),
                Size = new Size(220, 26),
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 10F)
            };
            // The index of each entry is converted to the stored level names at save time, with
            // index 0 and anything unexpected falling back to Bronze.
            cmbLevel.Items.AddRange(new object[] { "Bronze (برونزي)", "Silver (فضي)", "Gold (ذهبي)", "Platinum (بلاتيني)" });
            cmbLevel.SelectedIndex = 0;

            // Choosing a registered customer copies their name and phone into the text boxes,
            // where they can still be edited. Choosing the placeholder leaves whatever was already
            // typed in place.
            cmbExisting.SelectedIndexChanged += (s, ev) =>
            {
                if (cmbExisting.SelectedItem is Models.Customer cust)
                {
                    txtName.Text = cust.Name;
                    txtPhone.Text = cust.Phone;
                }
            };

            // Because the button carries DialogResult.OK, clicking it closes the dialog straight
            // away; validation runs only after the dialog has closed, so invalid input means
            // reopening it and typing again.
            var btnSave = new Button
            {
                Text = "💾 حفظ واشتراك",
                DialogResult = DialogResult.OK,
                Location = new Point(250, 320),
                Size = new Size(130, 40),
                BackColor = Color.FromArgb(40, 167, 69),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold)
            };
            btnSave.FlatAppearance.BorderSize = 0;

            var btnCancel = new Button
            {
                Text = "إلغاء",
                DialogResult = DialogResult.Cancel,
                Location = new Point(100, 320),
                Size = new Size(120, 40),
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F)
            };
            btnCancel.FlatAppearance.BorderSize = 0;

            form.Controls.AddRange(new Control[] { lblTitle, lblExisting, cmbExisting, lblName, txtName, lblPhone, txtPhone, lblPoints, numPoints, lblLevel, cmbLevel, btnSave, btnCancel });
            form.AcceptButton = btnSave;
            form.CancelButton = btnCancel;

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // Both the name and the phone are required. If either is blank the user gets a
                // warning and nothing is written.
                if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtPhone.Text))
                {
                    MessageBox.Show("يرجى إدخال اسم العميل ورقم هاتفه", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                try
                {
                    string levelStr = cmbLevel.SelectedIndex switch
                    {
                        1 => "Silver",
                        2 => "Gold",
                        3 => "Platinum",
                        _ => "Bronze"
                    };

                    // Zero is kept when the placeholder is still selected. When a registered
                    // customer was picked, their id is linked, while the name and phone saved come
                    // from the text boxes, including any edits made after picking.
                    int customerIdToLink = 0;
                    if (cmbExisting.SelectedItem is Models.Customer selectedCust)
                    {
                        customerIdToLink = selectedCust.CustomerId;
                    }

                    // The new member starts with no points, no used points, no spending, and join
                    // and last-visit times set to now. The welcome amount and the one visit come
                    // from AddPoints below with its ledger row; with no welcome points the visit is
                    // counted here.
                    var loyaltyCust = new LoyaltyCustomer
                    {
                        CustomerId = customerIdToLink,
                        CustomerName = txtName.Text.Trim(),
                        CustomerPhone = txtPhone.Text.Trim(),
                        TotalPoints = 0,
                        UsedPoints = 0,
                        TotalSpent = 0,
                        VisitCount = numPoints.Value > 0 ? 0 : 1,
                        JoinDate = DateTime.Now,
                        LastVisit = DateTime.Now,
                        MembershipLevel = levelStr
                    };

                    // The id returned by the insert is needed for the follow-up points call, so
                    // the member must be stored before any points are recorded against it.
                    int newLoyaltyId = _loyaltyRepo.AddLoyaltyCustomer(loyaltyCust);

                    // AddPoints is called only when the welcome amount is above zero; an amount of
                    // 0 makes no call.
                    if (numPoints.Value > 0)
                    {
                        _loyaltyRepo.AddPoints(newLoyaltyId, (int)numPoints.Value, "نقاط مكافأة ترحيبية بالاشتراك");
                    }

                    MessageBox.Show("تم إضافة العميل لبرنامج الولاء بنجاح!", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Both lists and the statistics are reloaded, because membership counts and
                    // point totals have changed.
                    LoadCustomers();
                    LoadStatistics();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ أثناء الإضافة: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Adds points to the selected member or deducts points from them through a modal dialog.
        /// The radio choice decides between AddPoints and RedeemPoints, and the amount is always
        /// entered as a positive number.
        /// </summary>
        private void BtnAddPoints_Click(object sender, EventArgs e)
        {
            if (dgvCustomers.SelectedRows.Count == 0)
            {
                MessageBox.Show("يرجى اختيار عميل من الجدول أولاً لإضافة النقاط", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The bound item is the LoyaltyCustomer object from the last load, so the balance
            // shown and checked in this dialog is the one read at that time.
            var selected = (LoyaltyCustomer)dgvCustomers.SelectedRows[0].DataBoundItem;

            using var form = new Form
            {
                Text = "إضافة أو خصم نقاط - " + selected.CustomerName,
                Size = new Size(460, 360),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                BackColor = Color.White
            };

            var lblCustomer = new Label
            {
                Text = $"العميل: {selected.CustomerName} | الرصيد الحالي: {selected.AvailablePoints} نقطة",
                Location = new Point(20, 20),
                Size = new Size(400, 25),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                ForeColor = Color.FromArgb(0, 123, 255)
            };

            var rbAdd = new RadioButton { Text = "إضافة نقاط (شحن / مكافأة)", Location = new Point(20, 55), Checked = true, AutoSize = true, Font = new Font("Segoe UI", 10F, FontStyle.Bold) };
            var rbRedeem = new RadioButton { Text = "خصم / استبدال نقاط", Location = new Point(230, 55), AutoSize = true, Font = new Font("Segoe UI", 10F, FontStyle.Bold) };

            var lblPointsVal = new Label { Text = "عدد النقاط:", Location = new Point(20, 95), AutoSize = true };
            // The minimum of 1 keeps the amount positive; whether it adds or deducts comes only
            // from the radio buttons.
            var numPoints = new NumericUpDown
            {
                Location = new Point(20, 120),
                Size = new Size(200, 26),
                Font = new Font("Segoe UI", 11F, FontStyle.Bold),
                Minimum = 1,
                Maximum = 100000,
                Value = 100
            };

            var btnPreset50 = new Button { Text = "+50", Location = new Point(230, 120), Size = new Size(45, 26) };
            var btnPreset100 = new Button { Text = "+100", Location = new Point(280, 120), Size = new Size(50, 26) };
            var btnPreset500 = new Button { Text = "+500", Location = new Point(335, 120), Size = new Size(50, 26) };
            
            // The preset buttons set the amount to exactly 50, 100 or 500 rather than adding to
            // the current value.
            btnPreset50.Click += (s, ev) => numPoints.Value = 50;
            btnPreset100.Click += (s, ev) => numPoints.Value = 100;
            btnPreset500.Click += (s, ev) => numPoints.Value = 500;

            var lblReason = new Label { Text = "سبب أو بيان العملية:", Location = new Point(20, 160), AutoSize = true };
            var txtReason = new TextBox
            {
                Location = new Point(20, 185),
                Size = new Size(400, 26),
                Font = new Font("Segoe UI", 10F),
                Text = "نقاط مكافأة يدوية"
            };

            // Both radio buttons sit in the same container, so checking either one changes rbAdd
            // and fires this handler. Each switch replaces the reason text with the default for
            // the new mode, discarding anything the user typed.
            rbAdd.CheckedChanged += (s, ev) =>
            {
                if (rbAdd.Checked) txtReason.Text = "نقاط مكافأة يدوية";
                else txtReason.Text = "استبدال نقاط بمكافأة";
            };

            var btnConfirm = new Button
            {
                Text = "تأكيد العملية",
                DialogResult = DialogResult.OK,
                Location = new Point(230, 250),
                Size = new Size(130, 40),
                BackColor = Color.FromArgb(40, 167, 69),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold)
            };
            btnConfirm.FlatAppearance.BorderSize = 0;

            var btnCancel = new Button
            {
                Text = "إلغاء",
                DialogResult = DialogResult.Cancel,
                Location = new Point(80, 250),
                Size = new Size(120, 40),
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F)
            };
            btnCancel.FlatAppearance.BorderSize = 0;

            form.Controls.AddRange(new Control[] { lblCustomer, rbAdd, rbRedeem, lblPointsVal, numPoints, btnPreset50, btnPreset100, btnPreset500, lblReason, txtReason, btnConfirm, btnCancel });
            form.AcceptButton = btnConfirm;
            form.CancelButton = btnCancel;

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    int delta = (int)numPoints.Value;
                    // A blank reason is replaced by a generic default, so the repository always
                    // receives some description.
                    string reason = string.IsNullOrWhiteSpace(txtReason.Text) ? "عملية نقاط" : txtReason.Text.Trim();

                    if (rbAdd.Checked)
                    {
                        _loyaltyRepo.AddPoints(selected.LoyaltyCustomerId, delta, reason);
                        MessageBox.Show($"تمت إضافة {delta:N0} نقطة بنجاح إلى رصيد العميل!", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // A deduction larger than the available balance is refused before any
                        // repository call, while deducting exactly the balance is allowed. For
                        // example, with 80 available, 100 is refused and 80 goes through.
                        if (delta > selected.AvailablePoints)
                        {
                            MessageBox.Show("رصيد العميل الحالي لا يكفي لخصم هذه النقاط!", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        _loyaltyRepo.RedeemPoints(selected.LoyaltyCustomerId, delta, reason);
                        MessageBox.Show($"تم خصم {delta:N0} نقطة بنجاح من رصيد العميل!", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Reloading the members refreshes the point display, and reloading the
                    // statistics refreshes the point totals.
                    LoadCustomers();
                    LoadStatistics();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ أثناء العملية: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Shows a read-only profile of the selected member: a header with their figures and a grid
        /// of their point transactions, fetched once when the dialog opens.
        /// </summary>
        private void BtnViewDetails_Click(object sender, EventArgs e)
        {
            if (dgvCustomers.SelectedRows.Count == 0)
            {
                MessageBox.Show("الرجاء اختيار عميل من القائمة لعرض ملفه", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = (LoyaltyCustomer)dgvCustomers.SelectedRows[0].DataBoundItem;
            // A null transaction list becomes an empty list, so the grid binds and simply shows no
            // rows.
            var trans = _loyaltyRepo.GetCustomerTransactions(selected.LoyaltyCustomerId) ?? new List<LoyaltyTransaction>();

            using var form = new Form
            {
                Text = "ملف العميل وسجل الحركات: " + selected.CustomerName,
                Size = new Size(680, 520),
                StartPosition = FormStartPosition.CenterParent,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                BackColor = Color.FromArgb(248, 249, 250)
            };

            var headerPanel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 110,
                BackColor = Color.White,
                Padding = new Padding(20)
            };

            var lblName = new Label
            {
                Text = $"👤 {selected.CustomerName}  ({selected.CustomerPhone})",
                Font = new Font("Segoe UI", 13F, FontStyle.Bold),
                ForeColor = Color.FromArgb(33, 37, 41),
                Dock = DockStyle.Top,
                Height = 28
            };

            var lblStats = new Label
            {
                Text = $"المستوى: {selected.LevelDisplay}   |   النقاط المتاحة: {selected.AvailablePoints:N0}   |   إجمالي الإنفاق: {selected.TotalSpent:N2} دج   |   الزيارات: {selected.VisitCount}",
                Font = new Font("Segoe UI", 10F, FontStyle.Regular),
                ForeColor = Color.FromArgb(73, 80, 87),
                Dock = DockStyle.Top,
                Height = 26
            };

            // The stats label is added first, so it is at the front and docks after the name
            // label; both are top-docked, which places the name above the stats line.
            headerPanel.Controls.Add(lblStats);
            headerPanel.Controls.Add(lblName);

            var dgvTransactions = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                BackgroundColor = Color.White,
                BorderStyle = BorderStyle.None,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                ColumnHeadersHeight = 44,
                RowTemplate = { Height = 38 }
            };

            dgvTransactions.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn { DataPropertyName = "TransactionDate", HeaderText = "التاريخ", Width = 140, DefaultCellStyle = new DataGridViewCellStyle { Format = "yyyy-MM-dd HH:mm" } },
                new DataGridViewTextBoxColumn { DataPropertyName = "TransactionTypeDisplay", HeaderText = "نوع العملية", Width = 110 },
                new DataGridViewTextBoxColumn { DataPropertyName = "PointsDisplay", HeaderText = "النقاط", Width = 90, DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleCenter } },
                new DataGridViewTextBoxColumn { DataPropertyName = "Description", HeaderText = "البيان والتفاصيل", FillWeight = 50f }
            });
            dgvTransactions.DataSource = trans;
            // The style is applied after binding, matching the order used for the main grids.
            StyleHelper.ApplyGridStyle(dgvTransactions);

            var btnPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                BackColor = Color.White
            };

            var btnClose = new Button
            {
                Text = "إغلاق",
                DialogResult = DialogResult.OK,
                Location = new Point(20, 10),
                Size = new Size(110, 35),
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            btnClose.FlatAppearance.BorderSize = 0;
            btnPanel.Controls.Add(btnClose);

            // The grid is added first, so it is at the front and docks last; it fills the space
            // between the bottom button bar and the top header panel.
            form.Controls.Add(dgvTransactions);
            form.Controls.Add(btnPanel);
            form.Controls.Add(headerPanel);

            form.ShowDialog(this);
        }

        #endregion

        #region Rewards CRUD Actions

        /// <summary>
        /// Passing null puts the shared reward dialog into add mode.
        /// </summary>
        private void BtnAddReward_Click(object sender, EventArgs e)
        {
            ShowRewardDialog(null);
        }

        private void BtnEditReward_Click(object sender, EventArgs e)
        {
            if (dgvRewards.SelectedRows.Count == 0)
            {
                MessageBox.Show("الرجاء اختيار مكافأة من الجدول للتعديل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The bound LoyaltyReward object is passed on as it is; the edit dialog changes this
            // same object before saving it.
            var selected = (LoyaltyReward)dgvRewards.SelectedRows[0].DataBoundItem;
            ShowRewardDialog(selected);
        }

        /// <summary>
        /// One dialog serves both add and edit: a non-null reward pre-fills the fields and switches
        /// the title, the button text and the repository call. On OK the name is required; editing
        /// writes the values back into the given object and calls UpdateReward, adding creates a
        /// new object and calls AddReward, and either path then reloads the rewards list.
        /// </summary>
        private void ShowRewardDialog(LoyaltyReward? rewardToEdit)
        {
            bool isEdit = rewardToEdit != null;
            using var form = new Form
            {
                Text = isEdit ? "تعديل مكافأة برنامج الولاء" : "إضافة مكافأة ولاء جديدة",
                Size = new Size(480, 420),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                RightToLeft = RightToLeft.Yes,
                RightToLeftLayout = true,
                BackColor = Color.White
            };

            var lblName = new Label { Text = "اسم المكافأة *:", Location = new Point(20, 20), AutoSize = true, Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            var txtName = new TextBox { Location = new Point(20, 44), Size = new Size(420, 26), Font = new Font("Segoe UI", 10F), Text = rewardToEdit?.RewardName ?? "" };

            var lblDesc = new Label { Text = "الوصف والشروط:", Location = new Point(20, 80), AutoSize = true, Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            var txtDesc = new TextBox { Location = new Point(20, 104), Size = new Size(420, 26), Font = new Font("Segoe UI", 10F), Text = rewardToEdit?.Description ?? "" };

            var lblPoints = new Label { Text = "النقاط المطلوبة للاستبدال *:", Location = new Point(20, 140), AutoSize = true, Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            // The value must lie between 1 and 50000 because the NumericUpDown setter rejects
            // anything outside its range; a new reward starts at 100 points.
            var nudPoints = new NumericUpDown
            {
                Location = new Point(20, 164),
                Size = new Size(200, 26),
                Font = new Font("Segoe UI", 10F),
                Maximum = 50000,
                Minimum = 1,
                Value = rewardToEdit?.PointsRequired ?? 100
            };

            var lblDisc = new Label { Text = "قيمة الخصم النقدي (دج):", Location = new Point(240, 140), AutoSize = true, Font = new Font("Segoe UI", 9.5F, FontStyle.Bold) };
            // The discount is a decimal amount with two places, from 0 up to 100000, and starts at
            // 500 for a new reward.
            var nudDisc = new NumericUpDown
            {
                Location = new Point(240, 164),
                Size = new Size(200, 26),
                Font = new Font("Segoe UI", 10F),
                Maximum = 100000,
                DecimalPlaces = 2,
                Value = rewardToEdit?.DiscountAmount ?? 500
            };

            // New rewards start out active; in edit mode the box shows the reward's current flag.
            var chkActive = new CheckBox
            {
                Text = "المكافأة نشطة ومتاحة للاستبدال حالياً",
                Location = new Point(20, 215),
                Size = new Size(350, 25),
                Font = new Font("Segoe UI", 10F, FontStyle.Bold),
                Checked = rewardToEdit?.IsActive ?? true
            };

            var btnSave = new Button
            {
                Text = isEdit ? "💾 حفظ التعديل" : "➕ إضافة المكافأة",
                DialogResult = DialogResult.OK,
                Location = new Point(240, 290),
                Size = new Size(130, 40),
                BackColor = Color.FromArgb(40, 167, 69),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F, FontStyle.Bold)
            };
            btnSave.FlatAppearance.BorderSize = 0;

            var btnCancel = new Button
            {
                Text = "إلغاء",
                DialogResult = DialogResult.Cancel,
                Location = new Point(90, 290),
                Size = new Size(120, 40),
                BackColor = Color.FromArgb(108, 117, 125),
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 10F)
            };
            btnCancel.FlatAppearance.BorderSize = 0;

            form.Controls.AddRange(new Control[] { lblName, txtName, lblDesc, txtDesc, lblPoints, nudPoints, lblDisc, nudDisc, chkActive, btnSave, btnCancel });
            form.AcceptButton = btnSave;
            form.CancelButton = btnCancel;

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog has already closed by this point, so a blank name cancels the whole
                // save and the user must open the dialog again.
                if (string.IsNullOrWhiteSpace(txtName.Text))
                {
                    MessageBox.Show("يرجى إدخال اسم المكافأة", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                try
                {
                    // Edit mode copies the dialog values straight onto the bound object before
                    // UpdateReward runs; LoadRewards then replaces the cached list with fresh
                    // objects from the repository.
                    if (isEdit)
                    {
                        rewardToEdit.RewardName = txtName.Text.Trim();
                        rewardToEdit.Description = txtDesc.Text.Trim();
                        rewardToEdit.PointsRequired = (int)nudPoints.Value;
                        rewardToEdit.DiscountAmount = nudDisc.Value;
                        rewardToEdit.IsActive = chkActive.Checked;

                        _loyaltyRepo.UpdateReward(rewardToEdit);
                        MessageBox.Show("تم تعديل المكافأة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // New rewards always get a DiscountPercentage of 0 and a creation time of
                        // now; the RewardId is left unset here.
                        var newReward = new LoyaltyReward
                        {
                            RewardName = txtName.Text.Trim(),
                            Description = txtDesc.Text.Trim(),
                            PointsRequired = (int)nudPoints.Value,
                            DiscountAmount = nudDisc.Value,
                            DiscountPercentage = 0,
                            IsActive = chkActive.Checked,
                            CreatedAt = DateTime.Now
                        };
                        _loyaltyRepo.AddReward(newReward);
                        MessageBox.Show("تمت إضافة المكافأة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    LoadRewards();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ أثناء الحفظ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Flips the active flag of the selected reward, saves it with UpdateReward and reloads the
        /// list. For example, an active reward becomes inactive and drops out of view when the
        /// active-only filter is selected.
        /// </summary>
        private void BtnToggleReward_Click(object sender, EventArgs e)
        {
            if (dgvRewards.SelectedRows.Count == 0)
            {
                MessageBox.Show("الرجاء اختيار مكافأة من الجدول", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = (LoyaltyReward)dgvRewards.SelectedRows[0].DataBoundItem;

            try
            {
                selected.IsActive = !selected.IsActive;
                _loyaltyRepo.UpdateReward(selected);
                string newState = selected.IsActive ? "تفعيل" : "تعطيل";
                MessageBox.Show($"تم {newState} المكافأة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LoadRewards();
            }
            catch (Exception ex)
            {
                // The save failed, so the bound reward gets its stored flag back.
                selected.IsActive = !selected.IsActive;
                MessageBox.Show("خطأ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the selected reward only after the user answers Yes to a confirmation that names
        /// it; any other answer leaves everything unchanged.
        /// </summary>
        private void BtnDeleteReward_Click(object sender, EventArgs e)
        {
            if (dgvRewards.SelectedRows.Count == 0)
            {
                MessageBox.Show("الرجاء اختيار مكافأة من الجدول للحذف", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var selected = (LoyaltyReward)dgvRewards.SelectedRows[0].DataBoundItem;
            if (MessageBox.Show("هل أنت متأكد من رغبتك في حذف المكافأة:\n\"" + selected.RewardName + "\"؟",
                                "تأكيد الحذف", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    // The reward is deleted by id, and the list is reloaded so the grid and the
                    // count label no longer include it.
                    _loyaltyRepo.DeleteReward(selected.RewardId);
                    MessageBox.Show("تم حذف المكافأة بنجاح", "نجاح", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    LoadRewards();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("خطأ أثناء الحذف: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion
    }
}
