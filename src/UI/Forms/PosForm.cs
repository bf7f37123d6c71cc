/*
 * Runs the cashier's sale screen. Category buttons load products into _currentProducts, and
 * RenderProducts shows them 16 at a time as painted buttons. Product clicks, barcode lookups and
 * keyboard shortcuts edit the in-memory _cartItems list, and the grid and total label are rebound
 * after every change. The quick-action bar switches _currentMode, and the table and driver dialogs
 * fill the selected ids and contact fields. btnPay_Click saves the sale, applies the table or
 * delivery step, resets the mode state, may print from the still-filled cart and discount, and
 * only then clears them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public partial class PosForm : Form
    {
        /// <summary>
        /// These repositories are created once in the constructor and reused for every lookup,
        /// while the settings, delivery and table repositories are created anew each time they are
        /// needed.
        /// </summary>
        private readonly CategoryRepository _categoryRepo;
        private readonly ProductRepository _productRepo;
        private readonly SaleRepository _saleRepo;
        private readonly CustomerRepository _customerRepo;
        /// <summary>
        /// The UserId of this user is written to each sale; when the user is null the sale falls
        /// back to user id 1.
        /// </summary>
        private readonly User _currentUser;


        // Quick actions and order mode
        private Button _btnQuickCash;

        private Button _btnQuickCard;
        private Button _btnHoldOrder;
        private Button _btnRecallOrder;
        private Button _btnClearCart;
        private Button _btnBarcodeSearch;
        private Button _btnTablesMode;
        private Button _btnDeliveryMode;
        /// <summary>
        /// _btnSelectTable and _btnSelectDriver start disabled, only the matching mode button
        /// enables one of them, and btnPay_Click disables both again after a completed sale.
        /// </summary>
        private Button _btnSelectTable;
        private Button _btnSelectDriver;
        /// <summary>
        /// btnPay_Click reads the order mode to decide whether the saved sale also marks a table
        /// occupied or creates a delivery order; it returns to Regular after every completed sale.
        /// </summary>
        private PosMode _currentMode = PosMode.Regular;
        /// <summary>
        /// These ids come from the table and driver dialogs and stay null until a dialog returns
        /// one, so a table order with no chosen table is saved as a plain sale; both are cleared
        /// after each sale.
        /// </summary>
        private int? _selectedTableId = null;
        private int? _selectedDriverId = null;

        /// <summary>
        /// Cart lines bound to dgvCart, each product appearing once; every method that edits a line
        /// keeps its Subtotal equal to Quantity times UnitPrice.
        /// </summary>
        private List<SaleItem> _cartItems;
        private int? _selectedCategoryId = null;

        // Fields for paging and customer info
        private List<Product> _currentProducts = new List<Product>();
        /// <summary>
        /// One-based page within _currentProducts; LoadProducts resets it to 1 and ChangePage moves
        /// it by one.
        /// </summary>
        private int _currentPage = 1;
        /// <summary>
        /// Products per page; with 33 products there are ceil(33 / 16) = 3 pages, and page 3 shows
        /// only the product at index 32.
        /// </summary>
        private const int PageSize = 16;

        // Customer & Delivery Info
        private string _customerName = "";

        /// <summary>
        /// Contact and address details copied from the table or driver dialog. btnPay_Click uses
        /// them for a delivery order, falling back to the customer combo text when the name is
        /// blank, and empties them after each sale.
        /// </summary>
        private string _customerPhone = "";
        private string _deliveryAddress = "";

        public PosForm(User currentUser)
        {
            InitializeComponent();
            _currentUser = currentUser;
            _categoryRepo = new CategoryRepository();
            _productRepo = new ProductRepository();
            _saleRepo = new SaleRepository();
            _customerRepo = new CustomerRepository();
            _cartItems = new List<SaleItem>();

            // KeyPreview lets PosForm_KeyDown see the function keys before the focused control
            // does, so F1 to F5 and Escape work from anywhere on the form.
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(PosForm_KeyDown);

            // The cart columns must exist before the first RefreshCart binds _cartItems, because
            // automatic column generation is turned off and only these mapped columns are shown.
            InitializeCartGrid();
            InitializeQuickActions(); // Add quick action buttons
            // Loading categories also loads and renders the first page of all products.
            LoadCategories();
            LoadCustomers();

            // Changing the discount recalculates the shown total at once. Selecting all text on
            // focus makes a typed number replace the old discount instead of being appended to it.
            numDiscount.ValueChanged += (s, e) => CalculateTotal();
            numDiscount.GotFocus += (s, e) => numDiscount.Select(0, numDiscount.Text.Length);

            // Next and Prev keep _currentPage in range only through UpdatePaginationControls,
            // which disables them at the last and first page.
            btnNext.Click += (s, e) => ChangePage(1);
            btnPrev.Click += (s, e) => ChangePage(-1);
            // Resizing the product panel resizes the existing buttons in place, and resizing the
            // pagination strip re-centres the page label and its buttons.
            pnlProducts.Resize += PnlProducts_Resize;
            pnlPagination.Resize += (s, e) => CenterPaginationControls();
        }

        private void InitializeCartGrid()
        {
            // With automatic columns off, only the columns added below appear, each mapped to a
            // SaleItem property through DataPropertyName.
            dgvCart.AutoGenerateColumns = false;
            StyleHelper.ApplyGridStyle(dgvCart);
            dgvCart.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            dgvCart.Columns.Add("Name", "الصنف");
            dgvCart.Columns.Add("Qty", "الكمية");
            dgvCart.Columns.Add("Price", "السعر");

            dgvCart.Columns["Name"].DataPropertyName = "ProductName";
            dgvCart.Columns["Name"].Width = 135;

            dgvCart.Columns["Qty"].DataPropertyName = "Quantity";
            dgvCart.Columns["Qty"].Width = 50;

            // The price column shows the line Subtotal, not UnitPrice, as currency with two
            // decimals.
            dgvCart.Columns["Price"].DataPropertyName = "Subtotal";
            dgvCart.Columns["Price"].Width = 95;
            dgvCart.Columns["Price"].DefaultCellStyle.Format = "C2";

            // The guard keeps a second Remove column from being added if this method runs again on
            // the same grid.
            if (!dgvCart.Columns.Contains("Remove"))
            {
                // Every row shows the same red X button; DgvCart_CellClick finds it by the column
                // name Remove.
                var btnCol = new DataGridViewButtonColumn
                {
                    Name = "Remove",
                    HeaderText = "حذف",
                    Text = "X",
                    UseColumnTextForButtonValue = true,
                    Width = 45,
                    FlatStyle = FlatStyle.Flat
                };
                btnCol.DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                btnCol.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
                dgvCart.Columns.Add(btnCol);
            }
            dgvCart.CellClick += DgvCart_CellClick;
        }

        private void LoadCategories()
        {
            // An "All" button with a null id is added first and starts highlighted, then one
            // button per category in the order the repository returns them.
            var categories = _categoryRepo.GetAllCategories();
            pnlCategories.Controls.Clear();

            var btnAll = CreateCategoryButton("الكل", null, true);
            pnlCategories.Controls.Add(btnAll);

            foreach (var cat in categories)
            {
                var btn = CreateCategoryButton(cat.NameAr, cat.CategoryId, false);
                pnlCategories.Controls.Add(btn);
                if (!_selectedCategoryId.HasValue)
                {
                    _selectedCategoryId = cat.CategoryId;
                }
            }
            // The first product list matches the highlighted All button: a null category id makes
            // LoadProducts fetch every product.
            LoadProducts(null);
        }

        /// <summary>
        /// isActive only sets the starting colours. The click handler captures categoryId, so the
        /// All button passes null.
        /// </summary>
        private Button CreateCategoryButton(string text, int? categoryId, bool isActive)
        {
            var btn = new Button
            {
                Text = text,
                Size = new Size(155, 46),
                FlatStyle = FlatStyle.Flat,
                BackColor = isActive ? StyleHelper.Colors.Primary : StyleHelper.Colors.Surface,
                ForeColor = isActive ? System.Drawing.Color.White : StyleHelper.Colors.TextPrimary,
                Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 10.5f, System.Drawing.FontStyle.Bold),
                Cursor = Cursors.Hand,
                Margin = new Padding(2, 4, 2, 4)
            };
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatAppearance.MouseOverBackColor = StyleHelper.Colors.Primary;
            btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 100, 200);

            // Rounded corners for Category buttons
            btn.Paint += (s, e) =>
            {
                // Clips the button to a rounded rectangle of radius 8 by rebuilding its Region
                // from four corner arcs on every paint, so the shape follows the current Width and
                // Height.
                using (GraphicsPath path = new GraphicsPath())
                {
                    int radius = 8; // Smaller radius than product buttons
                    path.AddArc(0, 0, radius * 2, radius * 2, 180, 90);
                    path.AddArc(btn.Width - radius * 2, 0, radius * 2, radius * 2, 270, 90);
                    path.AddArc(btn.Width - radius * 2, btn.Height - radius * 2, radius * 2, radius * 2, 0, 90);
                    path.AddArc(0, btn.Height - radius * 2, radius * 2, radius * 2, 90, 90);
                    path.CloseFigure();
                    btn.Region = new Region(path);
                }
            };

            btn.Click += (s, e) =>
            {
                // Every button in the category panel is reset to the normal colours before this
                // one is highlighted, so exactly one category looks selected after each click.
                foreach (Control c in pnlCategories.Controls)
                {
                    if (c is Button b)
                    {
                        b.BackColor = StyleHelper.Colors.Surface;
                        b.ForeColor = StyleHelper.Colors.TextPrimary;
                    }
                }
                btn.BackColor = StyleHelper.Colors.Primary;
                btn.ForeColor = System.Drawing.Color.White;
                // Reloading products always returns to page 1.
                LoadProducts(categoryId);
            };
            return btn;
        }

        /// <summary>
        /// The combo is bound with CustomerId as its value, which btnPay_Click reads through
        /// SelectedValue. The first customer is preselected when any exist; with none,
        /// SelectedValue stays null and the sale uses customer id 1.
        /// </summary>
        private void LoadCustomers()
        {
            var customers = _customerRepo.GetAllCustomers();
            cmbCustomers.DataSource = customers;
            cmbCustomers.DisplayMember = "Name";
            cmbCustomers.ValueMember = "CustomerId";
            if (cmbCustomers.Items.Count > 0) cmbCustomers.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces _currentProducts with one category's products, or all products for a null id,
        /// and goes back to page 1 before rendering, so a page number never carries over between
        /// categories.
        /// </summary>
        private void LoadProducts(int? categoryId)
        {
            if (categoryId.HasValue)
            {
                _currentProducts = _productRepo.GetProductsByCategory(categoryId.Value);
            }
            else
            {
                _currentProducts = _productRepo.GetAllProducts();
            }
            _currentPage = 1;
            RenderProducts();
        }

        // Render the current page
        private void RenderProducts()
        {
            // Old buttons are removed before the page slice is added. Page n covers indexes (n -
            // 1) * 16 up to (n - 1) * 16 + 15, so page 2 shows products 16 to 31, and a short last
            // page shows fewer.
            pnlProducts.Controls.Clear();
            var productsToShow = _currentProducts.Skip((_currentPage - 1) * PageSize).Take(PageSize).ToList();

            foreach (var prod in productsToShow)
            {
                var btn = CreateProductButton(prod);
                pnlProducts.Controls.Add(btn);
            }
            // Pagination is refreshed after every render, so the label and the enabled buttons
            // always match _currentPage.
            UpdatePaginationControls();
        }

        private Size GetDynamicProductButtonSize()
        {
            // Picks 2, 3 or 4 columns from the usable width (the width minus 22, at least 200),
            // then clamps buttons to 120–220 wide and 135–165 high. A 455 panel gives 433 usable,
            // 2 columns and (433 - 20) / 2 = 206 wide. Height is min(165, max(135, 196)) = 165. An
            // 800 panel gives 778 usable, 4 columns, (778 - 40) / 4 = 184 wide and 165 high.
            int containerWidth = pnlProducts.ClientSize.Width;
            // ClientSize can be near zero before the panel is laid out, so the outer Width and
            // then a fixed 600 serve as fallbacks.
            if (containerWidth <= 100) containerWidth = pnlProducts.Width;
            if (containerWidth <= 100) containerWidth = 600;
            int availableWidth = Math.Max(200, containerWidth - 22);

            int columns = availableWidth >= 720 ? 4 : availableWidth >= 480 ? 3 : 2;
            var marginHorizontal = 5;
            // Each button has a 5 pixel margin on both sides, so every column costs 10 extra
            // pixels.
            int totalMargin = columns * (marginHorizontal * 2);
            int optimalWidth = (availableWidth - totalMargin) / columns;
            optimalWidth = Math.Max(120, Math.Min(220, optimalWidth));

            // Height follows width minus 10 within 135 to 165, so buttons stay close to square.
            int optimalHeight = Math.Min(165, Math.Max(135, optimalWidth - 10));

            return new Size(optimalWidth, optimalHeight);
        }

        // Recalculate size on resize
        private void PnlProducts_Resize(object sender, EventArgs e)
        {
            // With no page shown there is nothing to resize. Only product buttons, found by a
            // Product in Tag, whose size changed are resized and repainted, which also rebuilds
            // their rounded Region.
            if (pnlProducts.Controls.Count == 0) return;
            Size optimalSize = GetDynamicProductButtonSize();

            foreach (Control c in pnlProducts.Controls)
            {
                if (c is Button btn && btn.Tag is Product && btn.Size != optimalSize)
                {
                    btn.Size = optimalSize;
                    btn.Invalidate();
                }
            }
        }

        // Center pagination controls
        private void CenterPaginationControls()
        {
            if (pnlPagination == null || lblPageNumber == null || btnNext == null || btnPrev == null) return;

            // The page label is centred both ways in the strip first. btnNext and btnPrev are then
            // placed 20 pixels left and right of it and centred vertically, so they depend on the
            // label's new position.
            int centerX = pnlPagination.ClientSize.Width / 2;
            lblPageNumber.Location = new System.Drawing.Point(
                centerX - lblPageNumber.Width / 2,
                (pnlPagination.ClientSize.Height - lblPageNumber.Height) / 2
            );
            btnNext.Location = new System.Drawing.Point(
                lblPageNumber.Left - btnNext.Width - 20,
                (pnlPagination.ClientSize.Height - btnNext.Height) / 2
            );
            btnPrev.Location = new System.Drawing.Point(
                lblPageNumber.Right + 20,
                (pnlPagination.ClientSize.Height - btnPrev.Height) / 2
            );
        }

        /// <summary>
        /// Each card starts at the size computed for the current panel width and carries its
        /// Product in Tag, which PnlProducts_Resize uses to tell product buttons apart.
        /// </summary>
        private Button CreateProductButton(Product prod)
        {
            var buttonSize = GetDynamicProductButtonSize();

            var btn = new Button
            {
                Size = buttonSize,
                FlatStyle = FlatStyle.Flat,
                BackColor = StyleHelper.Colors.Surface,
                ForeColor = StyleHelper.Colors.TextPrimary,
                Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 10f, System.Drawing.FontStyle.Bold),
                TextAlign = ContentAlignment.BottomCenter,
                Cursor = Cursors.Hand,
                Margin = new Padding(5), // Add padding between products
                Tag = prod
            };

            // Border for products
            btn.FlatAppearance.BorderSize = 2;
            btn.FlatAppearance.BorderColor = StyleHelper.Colors.Border;
            btn.FlatAppearance.MouseOverBackColor = StyleHelper.Colors.GridSelection;
            btn.FlatAppearance.MouseDownBackColor = StyleHelper.Colors.Primary;

            // Rounded corners, image, name and price
            btn.Paint += (s, e) =>
            {
                // Rounded corners
                using (GraphicsPath path = new GraphicsPath())
                {
                    // Every paint redraws the whole card: a rounded Region of radius 12, then the
                    // image area, name and price, each centred horizontally so the card stays
                    // balanced at any size.
                    int radius = 12;
                    path.AddArc(0, 0, radius * 2, radius * 2, 180, 90);
                    path.AddArc(btn.Width - radius * 2, 0, radius * 2, radius * 2, 270, 90);
                    path.AddArc(btn.Width - radius * 2, btn.Height - radius * 2, radius * 2, radius * 2, 0, 90);
                    path.AddArc(0, btn.Height - radius * 2, radius * 2, radius * 2, 90, 90);
                    path.CloseFigure();
                    btn.Region = new Region(path);
                }

                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // Image area
                int imageSize = Math.Min(85, Math.Max(50, btn.Height - 65));
                // The image side is the button height minus 65, kept within 50 to 85. A 165 high
                // button gets 85, drawn 8 pixels from the top, so the name starts at 97 and the
                // price at 115.
                int padding = 8;
                int imageX = (btn.Width - imageSize) / 2;

                // Load real product image
                if (!string.IsNullOrEmpty(prod.ImagePath))
                {
                    // ImagePath is a file name under the Resources\Images folder of the
                    // application directory.
                    string imgPath = Path.Combine(Application.StartupPath, "Resources", "Images", prod.ImagePath);
                    if (File.Exists(imgPath))
                    {
                        // The image is loaded from disk and disposed on every paint; a file that
                        // fails to load leaves the image area blank instead of breaking the paint.
                        try
                        {
                            using (System.Drawing.Image productImg = System.Drawing.Image.FromFile(imgPath))
                            {
                                Rectangle dest = new Rectangle(imageX, padding, imageSize, imageSize);
                                g.DrawImage(productImg, dest);
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        // A missing file gets a grey box with a centred camera symbol, while a
                        // product with no ImagePath gets only the grey box.
                        using (SolidBrush bgBrush = new SolidBrush(System.Drawing.Color.FromArgb(230, 230, 230)))
                        {
                            g.FillRectangle(bgBrush, imageX, padding, imageSize, imageSize);
                        }
                        using (Font emojiFont = new Font("Segoe UI", 26f))
                        using (SolidBrush emojiBrush = new SolidBrush(System.Drawing.Color.Gray))
                        {
                            SizeF sz = g.MeasureString("📷", emojiFont);
                            g.DrawString("📷", emojiFont, emojiBrush,
                                         imageX + (imageSize - sz.Width) / 2f,
                                         padding + (imageSize - sz.Height) / 2f);
                        }
                    }
                }
                else
                {
                    using (SolidBrush bgBrush = new SolidBrush(System.Drawing.Color.FromArgb(230, 230, 230)))
                    {
                        g.FillRectangle(bgBrush, imageX, padding, imageSize, imageSize);
                    }
                }

                // Draw product name
                using (Font nameFont = new Font(StyleHelper.DefaultFontName, 10f, System.Drawing.FontStyle.Bold))
                using (SolidBrush nameBrush = new SolidBrush(StyleHelper.Colors.TextPrimary))
                {
                    // The text is measured first so it can be centred; a name wider than the
                    // button starts at a negative x and is cut off on both sides.
                    SizeF textSize = g.MeasureString(prod.NameAr, nameFont);
                    g.DrawString(prod.NameAr, nameFont, nameBrush,
                                 (btn.Width - textSize.Width) / 2f,
                                 padding + imageSize + 4);
                }

                // Draw price
                string priceText = prod.Price.ToString("C2");
                using (Font priceFont = new Font(StyleHelper.DefaultFontName, 10.5f, System.Drawing.FontStyle.Bold))
                using (SolidBrush priceBrush = new SolidBrush(StyleHelper.Colors.PriceColor))
                {
                    // The price uses the current culture's currency format with two decimals,
                    // matching the cart grid.
                    SizeF priceSize = g.MeasureString(priceText, priceFont);
                    g.DrawString(priceText, priceFont, priceBrush,
                                 (btn.Width - priceSize.Width) / 2f,
                                 padding + imageSize + 22);
                }
            };

            btn.Click += (s, e) =>
            {
                AddToCart(prod);
                // The card flashes in the primary colour. A one-shot 150 ms timer restores the
                // normal colours, then stops and disposes itself, so no timer outlives its flash.
                btn.BackColor = StyleHelper.Colors.Primary;
                btn.ForeColor = System.Drawing.Color.White;

                var timer = new System.Windows.Forms.Timer { Interval = 150 };
                timer.Tick += (ts, te) =>
                {
                    btn.BackColor = StyleHelper.Colors.Surface;
                    btn.ForeColor = StyleHelper.Colors.TextPrimary;
                    timer.Stop();
                    timer.Dispose();
                };
                timer.Start();
            };

            return btn;
        }

        // Update pagination controls
        private void UpdatePaginationControls()
        {
            // The page count rounds up, and an empty list still counts as one page, so the label
            // reads page 1 of 1 and both buttons are disabled.
            int totalPages = (int)Math.Ceiling(_currentProducts.Count / (double)PageSize);
            if (totalPages == 0) totalPages = 1;

            lblPageNumber.Text = $"صفحة {_currentPage} من {totalPages}";
            btnPrev.Enabled = _currentPage > 1;
            btnNext.Enabled = _currentPage < totalPages;

            CenterPaginationControls();
        }

        private void ChangePage(int offset)
        {
            // No range check happens here; the only callers are the Next and Prev buttons, which
            // UpdatePaginationControls disables at the ends.
            _currentPage += offset;
            RenderProducts();
        }

        private void AddToCart(Product product)
        {
            // Lines are matched by ProductId, so adding a product already in the cart raises that
            // line by one and recomputes its Subtotal. For example, a line of 2 × 15.00 becomes 3
            // × 15.00 = 45.00.
            var existing = _cartItems.FirstOrDefault(x => x.ProductId == product.ProductId);
            if (existing != null)
            {
                existing.Quantity++;
                existing.Subtotal = existing.Quantity * existing.UnitPrice;
            }
            else
            {
                // A new line copies the product's name and price at this moment, and later edits
                // recompute Subtotal from that stored UnitPrice.
                _cartItems.Add(new SaleItem
                {
                    ProductId = product.ProductId,
                    ProductName = product.NameAr,
                    Quantity = 1,
                    UnitPrice = product.Price,
                    Subtotal = product.Price
                });
            }
            // Every cart change ends by rebinding the grid and recalculating the total.
            RefreshCart();
        }

        private void RefreshCart()
        {
            int row = dgvCart.CurrentRow?.Index ?? 0;
            // Refresh binding to avoid column loss
            dgvCart.DataSource = null;
            // List<T> raises no change events, so the grid shows edits only after DataSource is
            // cleared and set again. A copy is bound, so a shrunk cart keeps no stale row position;
            // the current line stays current while it is still there.
            dgvCart.DataSource = _cartItems.ToList();
            if (row < dgvCart.Rows.Count) dgvCart.CurrentCell = dgvCart.Rows[row].Cells[0];

            // The columns are taken from the InitializeCartGrid function

            CalculateTotal();
        }

        private void CalculateTotal()
        {
            // The total is the sum of line Subtotals minus the discount, clamped at zero. For
            // example, 50.00 with a discount of 60 shows 0.00, not -10.00.
            decimal sub = _cartItems.Sum(x => x.Subtotal);
            decimal disc = numDiscount.Value;
            decimal total = sub - disc;
            if (total < 0) total = 0;
            lblTotal.Text = total.ToString("C2");
        }

        /// <summary>
        /// Empties the cart but leaves the discount, customer and order mode as they are.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            _cartItems.Clear();
            RefreshCart();
        }

        private void DgvCart_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and are ignored; only a click in the Remove
            // column deletes the bound SaleItem.
            if (e.RowIndex < 0) return;
            var item = dgvCart.Rows[e.RowIndex].DataBoundItem as SaleItem;
            if (item == null) return;

            if (dgvCart.Columns[e.ColumnIndex].Name == "Remove")
            {
                _cartItems.Remove(item);
                RefreshCart();
            }
        }

        // Smart Auto-Print Logic (Silent & Immediate)
        private void PrintReceipt(int saleId, decimal total)
        {
            // Settings are read when printing starts and captured by the PrintPage handler; any
            // setting left empty is skipped on the receipt.
            string logoPath = null;
            string companyName = null;
            string companyAddress = null;
            string companyPhone = null;
            string footerNote = null;

            try
            {
                var settingsRepo = new FastFoodSystem.DAL.Repositories.SettingsRepository();
                companyName = settingsRepo.GetSetting("CompanyName");
                companyAddress = settingsRepo.GetSetting("CompanyAddress");
                companyPhone = settingsRepo.GetSetting("CompanyPhone");
                logoPath = settingsRepo.GetLogoPath();
                footerNote = settingsRepo.GetSetting("ReceiptFooterNote");

                using PrintDocument pd = new PrintDocument();
                // The page is 300 hundredths of an inch wide and 2000 long, so the whole receipt
                // fits on one page and PrintPage runs once without setting HasMorePages.
                pd.DefaultPageSettings.PaperSize = new PaperSize("Receipt", 300, 2000);

                pd.PrintPage += (s, e) =>
                {
                    Graphics g = e.Graphics;
                    // y is the running vertical position; each drawn block moves it down by its
                    // own height so the next block starts below.
                    float y = 10;
                    float width = e.PageBounds.Width;

                    float marginLeft = 5;
                    float marginRight = width - 5;

                    using System.Drawing.Font fontTitle = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
                    using System.Drawing.Font fontNormal = new System.Drawing.Font("Arial", 9);
                    using System.Drawing.Font fontBold = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Bold);
                    using System.Drawing.Font fontSmall = new System.Drawing.Font("Arial", 8);
                    using System.Drawing.Font fontTotal = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);

                    using System.Drawing.StringFormat alignCenter = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Center };
                    using System.Drawing.StringFormat alignRight = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Far };
                    using System.Drawing.StringFormat alignLeft = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Near };

                    System.Drawing.Brush brush = System.Drawing.Brushes.Black;
                    using System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1);

                    // 0. Logo
                    if (!string.IsNullOrEmpty(logoPath) && File.Exists(logoPath))
                    {
                        try
                        {
                            // The logo is read through a stream opened with FileShare.ReadWrite so
                            // other writers are not locked out, and the stream stays open until
                            // the Bitmap has been drawn. A logo that fails to load is skipped, and
                            // y is not advanced for it.
                            using (var stream = new FileStream(logoPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (var logo = new System.Drawing.Bitmap(stream))
                            {
                                float lw = 50;
                                float lh = 50;
                                g.DrawImage(logo, (width - lw) / 2, y, lw, lh);
                                y += lh + 5;
                            }
                        }
                        catch { }
                    }

                    // 1. Header
                    if (!string.IsNullOrEmpty(companyName))
                    {
                        g.DrawString(companyName, fontTitle, brush, new System.Drawing.RectangleF(0, y, width, 20), alignCenter);
                        y += 20;
                    }
                    if (!string.IsNullOrEmpty(companyAddress))
                    {
                        g.DrawString(companyAddress, fontSmall, brush, new System.Drawing.RectangleF(0, y, width, 15), alignCenter);
                        y += 15;
                    }
                    if (!string.IsNullOrEmpty(companyPhone))
                    {
                        g.DrawString(companyPhone, fontSmall, brush, new System.Drawing.RectangleF(0, y, width, 15), alignCenter);
                        y += 15;
                    }

                    g.DrawLine(pen, marginLeft, y, marginRight, y);
                    y += 5;

                    // 2. Invoice Info
                    g.DrawString($"#{saleId}", fontNormal, brush, marginRight, y, alignRight);
                    // The sale number (right) and the print time (left) share one line; the time
                    // is taken when printing, separately from the sale's SaleDate.
                    g.DrawString($"{DateTime.Now:yyyy/MM/dd HH:mm}", fontSmall, brush, marginLeft, y, alignLeft);
                    y += 15;

                    g.DrawLine(pen, marginLeft, y, marginRight, y);
                    y += 5;

                    // 3. Table
                    float colTotalX = 5;
                    // Columns are anchor x positions: the line total is left-aligned at 5, the
                    // price centred at 55 and the quantity centred at 95. The name is
                    // right-aligned to the right margin inside a box that starts 10 units past the
                    // quantity column.
                    float colPriceX = 55;
                    float colQtyX = 95;
                    float colNameX = width - 5;

                    g.DrawString("الصنف", fontBold, brush, colNameX, y, alignRight);
                    g.DrawString("ك", fontBold, brush, colQtyX, y, alignCenter);
                    g.DrawString("س", fontBold, brush, colPriceX, y, alignCenter);
                    g.DrawString("مج", fontBold, brush, colTotalX, y, alignLeft);
                    y += 15;

                    g.DrawLine(pen, new System.Drawing.PointF(marginLeft, y), new System.Drawing.PointF(marginRight, y));
                    y += 3;

                    foreach (var item in _cartItems)
                    {
                        g.DrawString(item.ProductName, fontSmall, brush, new System.Drawing.RectangleF(colQtyX + 10, y, (colNameX - (colQtyX + 10)), 30), alignRight);
                        g.DrawString(item.Quantity.ToString(), fontSmall, brush, colQtyX, y, alignCenter);
                        // Line amounts use "0.#", which drops trailing zeros: 10.00 prints as 10
                        // and 12.50 as 12.5, while the summary rows below use two decimals.
                        g.DrawString(item.UnitPrice.ToString("0.#"), fontSmall, brush, colPriceX, y, alignCenter);
                        g.DrawString(item.Subtotal.ToString("0.#"), fontSmall, brush, colTotalX, y, alignLeft);
                        y += 15;
                    }

                    y += 5;
                    g.DrawLine(pen, marginLeft, y, marginRight, y);
                    y += 5;

                    // 4. Summary
                    decimal sub = _cartItems.Sum(x => x.Subtotal);
                    decimal disc = numDiscount.Value;

                    // The subtotal and discount rows appear only when a discount was given;
                    // otherwise only the total is printed.
                    if (disc > 0)
                    {
                        g.DrawString("المجموع:", fontSmall, brush, colNameX, y, alignRight);
                        g.DrawString(sub.ToString("0.00"), fontSmall, brush, colTotalX, y, alignLeft);
                        y += 15;
                        g.DrawString("الخصم:", fontSmall, brush, colNameX, y, alignRight);
                        g.DrawString(disc.ToString("0.00"), fontSmall, brush, colTotalX, y, alignLeft);
                        y += 15;
                        g.DrawLine(pen, marginLeft, y, marginRight, y);
                        y += 3;
                    }

                    g.DrawString("الإجمالي:", fontTotal, brush, colNameX, y, alignRight);
                    // total is the amount passed in from btnPay_Click, already clamped at zero,
                    // not recomputed from the cart.
                    g.DrawString(total.ToString("0.00"), fontTotal, brush, colTotalX, y, alignLeft);
                    y += 25;

                    // 5. Footer
                    if (!string.IsNullOrEmpty(footerNote))
                    {
                        g.DrawString(footerNote, fontSmall, brush, new System.Drawing.RectangleF(0, y, width, 40), alignCenter);
                        y += 20;
                    }

                    y += 10;
                    g.DrawString("شكراً لزيارتكم", fontBold, brush, new System.Drawing.RectangleF(0, y, width, 20), alignCenter);
                };

                // Print sends the page to the default printer with no preview or printer dialog.
                // Any failure here, including reading the settings, only shows a message and does
                // not undo the saved sale.
                pd.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Printing Error: " + ex.Message);
            }
        }

        private void btnPay_Click(object sender, EventArgs e)
        {
            // An empty cart does nothing. The total is found as in CalculateTotal: lines of 120.00
            // with a discount of 20 give 100.00, and a discount larger than the lines gives 0.
            if (_cartItems.Count == 0) return;
            decimal sub = _cartItems.Sum(x => x.Subtotal);
            decimal disc = numDiscount.Value;
            decimal total = sub - disc;
            if (total < 0) total = 0;

            // Customer id 1 is used when the combo has no selected value.
            int customerId = 1;
            if (cmbCustomers.SelectedValue != null)
            {
                customerId = Convert.ToInt32(cmbCustomers.SelectedValue);
            }

            // TotalAmount holds the sum before the discount and FinalAmount the clamped amount
            // due; the payment method is always Cash.
            var sale = new Sale
            {
                UserId = _currentUser?.UserId ?? 1,
                CustomerId = customerId,
                SaleDate = DateTime.Now,
                TotalAmount = sub,
                Discount = disc,
                FinalAmount = total,
                PaymentMethod = "Cash",
                Notes = ""
            };

            try
            {
                // Nothing is saved unless the cashier confirms; answering No leaves the cart,
                // discount and mode untouched.
                if (MessageBox.Show($"المجموع: {total:C2}\nهل تريد إتمام الدفع؟", "دفع", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // CreateSale stores the sale with its lines and returns the new id, which is
                    // used for the delivery order and the receipt. If it throws, the outer catch
                    // shows the error and the cart, discount and mode are kept for another try.
                    int id = _saleRepo.CreateSale(sale, _cartItems);

                    if (_currentMode == PosMode.DeliveryOrder)
                    {
                        try
                        {
                            var deliveryRepo = new DAL.Repositories.DeliveryRepository();
                            string? driverName = null;
                            if (_selectedDriverId.HasValue)
                            {
                                var driver = deliveryRepo.GetDriverById(_selectedDriverId.Value);
                                driverName = driver?.DriverName;
                            }

                            // The delivery order records the sale total as both the order and
                            // total amount, with no delivery fee, and is marked paid. Its status
                            // is OutForDelivery when a driver was chosen and Preparing otherwise. The
                            // driver's name is looked up by id, so an unknown driver leaves it
                            // null.
                            var deliveryOrder = new DeliveryOrder
                            {
                                SaleId = id,
                                CustomerName = string.IsNullOrWhiteSpace(_customerName) ? cmbCustomers.Text ?? "عميل توصيل" : _customerName,
                                CustomerPhone = _customerPhone ?? "",
                                DeliveryAddress = _deliveryAddress ?? "",
                                Area = "",
                                OrderAmount = total,
                                DeliveryFee = 0,
                                TotalAmount = total,
                                Status = _selectedDriverId.HasValue ? DeliveryStatus.OutForDelivery : DeliveryStatus.Preparing,
                                DriverId = _selectedDriverId,
                                DriverName = driverName,
                                OrderDate = DateTime.Now,
                                PaymentMethod = "Cash",
                                IsPaid = true,
                                Notes = $"طلب نقطة بيع #{id}"
                            };
                            deliveryRepo.AddDeliveryOrder(deliveryOrder);
                        }
                        catch (Exception)
                        {
                            // A delivery error must not fail the sale
                        }
                    }
                    else if (_currentMode == PosMode.TableOrder && _selectedTableId.HasValue)
                    {
                        try
                        {
                            // A table is marked occupied only in table mode and only after a table
                            // was chosen in the dialog.
                            var tableRepo = new DAL.Repositories.TableRepository();
                            tableRepo.UpdateTableStatus(_selectedTableId.Value, TableStatus.Occupied);
                        }
                        catch (Exception)
                        {
                            // A table status error must not fail the sale
                        }
                    }

                    // The mode, selections and contact fields reset, the mode buttons get their
                    // starting colours back from InitializeQuickActions, and both select buttons
                    // are disabled again, so the next sale starts as a regular sale.
                    _currentMode = PosMode.Regular;
                    _selectedTableId = null;
                    _selectedDriverId = null;
                    _customerName = "";
                    _customerPhone = "";
                    _deliveryAddress = "";
                    if (_btnDeliveryMode != null) _btnDeliveryMode.BackColor = System.Drawing.Color.FromArgb(52, 152, 219);
                    if (_btnTablesMode != null) _btnTablesMode.BackColor = System.Drawing.Color.FromArgb(155, 89, 182);
                    if (_btnSelectTable != null) _btnSelectTable.Enabled = false;
                    if (_btnSelectDriver != null) _btnSelectDriver.Enabled = false;
                    UpdateModeDisplay();

                    // The receipt is printed before the cart and discount are cleared, because
                    // PrintReceipt reads both _cartItems and numDiscount.
                    if (chkPrintReceipt.Checked)
                    {
                        PrintReceipt(id, total);
                    }

                    // Last, the cart, discount and customer choice are reset for the next sale.
                    _cartItems.Clear();
                    numDiscount.Value = 0;
                    if (cmbCustomers.Items.Count > 0) cmbCustomers.SelectedIndex = 0;
                    RefreshCart();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("حدث خطأ أثناء الحفظ: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Keyboard shortcuts for the selected cart row
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // This runs before the focused control handles a key. While a cart row is selected,
            // these keys edit that line from anywhere on the form but a box being typed in (the
            // discount or the customer), and returning true keeps the key from reaching the control.
            var target = FromChildHandle(msg.HWnd);
            if (dgvCart.SelectedRows.Count > 0 && !(target is TextBoxBase || target is ComboBox))
            {
                var item = dgvCart.SelectedRows[0].DataBoundItem as SaleItem;
                if (item != null)
                {
                    // Delete or Backspace removes the selected line.
                    if (keyData == Keys.Delete || keyData == Keys.Back)
                    {
                        _cartItems.Remove(item);
                        RefreshCart();
                        return true;
                    }

                    if (keyData == Keys.Add || keyData == Keys.Oemplus)
                    {
                        item.Quantity++;
                        item.Subtotal = item.Quantity * item.UnitPrice;
                        RefreshCart();
                        return true;
                    }

                    // Minus stops at a quantity of 1 but still consumes the key; removing a line
                    // takes Delete.
                    if (keyData == Keys.Subtract || keyData == Keys.OemMinus)
                    {
                        if (item.Quantity > 1)
                        {
                            item.Quantity--;
                            item.Subtotal = item.Quantity * item.UnitPrice;
                            RefreshCart();
                        }
                        return true;
                    }

                    // An asterisk from the numpad, the Oem8 key or Shift+8 opens a dialog for
                    // typing the quantity directly.
                    if (keyData == Keys.Multiply || keyData == Keys.Oem8 || keyData == (Keys.Shift | Keys.D8))
                    {
                        ShowInputQuantity(item);
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void ShowInputQuantity(SaleItem item)
        {
            using (var form = new Form())
            {
                Form parentForm = this.FindForm() ?? this;

                form.Width = 300;
                form.Height = 160;
                form.Text = "تحديد الكمية";
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.TopMost = true;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;

                Label label = new Label { Left = 20, Top = 20, Text = "أدخل الكمية:", AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 10f, System.Drawing.FontStyle.Bold) };
                TextBox txtQuantity = new TextBox { Left = 20, Top = 50, Width = 240, Text = item.Quantity.ToString(), Font = new System.Drawing.Font("Segoe UI", 12f) };
                Button btnOk = new Button { Text = "موافق", Left = 160, Width = 100, Top = 80, DialogResult = DialogResult.OK, BackColor = System.Drawing.Color.FromArgb(0, 123, 255), ForeColor = System.Drawing.Color.White };

                form.Controls.Add(label);
                form.Controls.Add(txtQuantity);
                form.Controls.Add(btnOk);
                // Enter presses the OK button through AcceptButton.
                form.AcceptButton = btnOk;

                // The quantity changes only when the dialog closes with OK and the text parses as
                // a whole number above zero; input such as 0, -2 or 1.5 leaves the line as it was.
                if (form.ShowDialog(parentForm) == DialogResult.OK && int.TryParse(txtQuantity.Text, out int quantity) && quantity > 0)
                {
                    item.Quantity = quantity;
                    item.Subtotal = item.Quantity * item.UnitPrice;
                    RefreshCart();
                }
            }
        }

        /// <summary>
        /// Function keys reach this handler because KeyPreview is on. F2 pays, F3 jumps to the
        /// discount with its text selected, F4 clears the cart and F5 opens the customer list.
        /// </summary>
        private void PosForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    ShowBarcodeSearch();
                    e.Handled = true;
                    break;

                case Keys.F2:
                    btnPay_Click(sender, e);
                    e.Handled = true;
                    break;

                case Keys.F3:
                    numDiscount.Focus();
                    numDiscount.Select(0, numDiscount.Text.Length);
                    e.Handled = true;
                    break;

                case Keys.F4:
                    btnCancel_Click(sender, e);
                    e.Handled = true;
                    break;

                case Keys.F5:
                    cmbCustomers.Focus();
                    cmbCustomers.DroppedDown = true;
                    e.Handled = true;
                    break;

                // Escape closes the whole form, and an unpaid cart is lost with it.
                case Keys.Escape:
                    this.Close();
                    e.Handled = true;
                    break;
            }
        }

        private void ShowBarcodeSearch()
        {
            using (var form = new Form())
            {
                // تحديد الفورم الأب الصحيح (لو موجود في ParentPanel)
                Form parentForm = this.FindForm() ?? this;

                form.Text = "بحث بالباركود";
                form.Width = 400;
                form.Height = 180;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.TopMost = true; // يظهر فوق كل شيء
                form.RightToLeft = RightToLeft.Yes;
                form.RightToLeftLayout = true;
                form.KeyPreview = true;

                Label label = new Label { Text = "امسح الباركود أو اكتبه:", AutoSize = true, Location = new System.Drawing.Point(20, 20), Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 11f, System.Drawing.FontStyle.Bold) };
                TextBox txtBarcode = new TextBox { Location = new System.Drawing.Point(20, 50), Width = 340, Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 14f), RightToLeft = RightToLeft.No };
                Button btnSearch = new Button { Text = "بحث", Location = new System.Drawing.Point(260, 90), Width = 100, Height = 35, DialogResult = DialogResult.OK };

                StyleHelper.ApplyButtonStyle(btnSearch);

                form.Controls.Add(label);
                form.Controls.Add(txtBarcode);
                form.Controls.Add(btnSearch);
                form.AcceptButton = btnSearch;

                // Enter in the text box closes the dialog with OK at once, so a code followed by
                // Enter is searched straight away.
                txtBarcode.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter)
                    {
                        e.Handled = true;
                        form.DialogResult = DialogResult.OK;
                        form.Close();
                    }
                };

                txtBarcode.Focus();

                // عرض الفورم مع تمرير الأب الصحيح
                if (form.ShowDialog(parentForm) == DialogResult.OK)
                {
                    SearchAndAddByBarcode(txtBarcode.Text);
                }
            }
        }

        private void SearchAndAddByBarcode(string barcode)
        {
            // Blank input is ignored silently. A found product goes through AddToCart like a
            // click, and either result is confirmed in a message box.
            if (string.IsNullOrWhiteSpace(barcode)) return;
            var product = _productRepo.GetProductByBarcode(barcode);
            if (product != null)
            {
                AddToCart(product);
                MessageBox.Show("تم إضافة: " + product.NameAr, "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("المنتج غير موجود", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Table mode turns its button green, restores the delivery button's colour and enables
        /// only table selection. A driver id chosen earlier stays set but is ignored when paying in
        /// this mode.
        /// </summary>
        private void BtnTablesMode_Click(object sender, EventArgs e)
        {
            _currentMode = PosMode.TableOrder;
            _btnTablesMode.BackColor = System.Drawing.Color.FromArgb(46, 204, 113);
            _btnDeliveryMode.BackColor = System.Drawing.Color.FromArgb(52, 152, 219);
            _btnSelectTable.Enabled = true;
            _btnSelectDriver.Enabled = false;
            UpdateModeDisplay();
        }

        /// <summary>
        /// Delivery mode mirrors table mode: only driver selection is enabled, and a table id
        /// chosen earlier stays set but is ignored when paying.
        /// </summary>
        private void BtnDeliveryMode_Click(object sender, EventArgs e)
        {
            _currentMode = PosMode.DeliveryOrder;
            _btnDeliveryMode.BackColor = System.Drawing.Color.FromArgb(46, 204, 113);
            _btnTablesMode.BackColor = System.Drawing.Color.FromArgb(155, 89, 182);
            _btnSelectDriver.Enabled = true;
            _btnSelectTable.Enabled = false;
            UpdateModeDisplay();
        }

        private void BtnSelectTable_Click(object sender, EventArgs e)
        {
            // The table id and the customer name and phone from the dialog replace the current
            // ones only when it returns OK with a table chosen; cancelling keeps the previous
            // choice.
            using (var form = new TableSelectionForm())
            {
                Form parentForm = this.FindForm() ?? this;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.TopMost = true;
                if (form.ShowDialog(parentForm) == DialogResult.OK)
                {
                    if (form.SelectedTableId.HasValue)
                    {
                        _selectedTableId = form.SelectedTableId.Value;
                        _customerName = form.CustomerName;
                        _customerPhone = form.CustomerPhone;
                        MessageBox.Show(parentForm, "تم اختيار الطاولة: " + form.SelectedTableNumber + "\nالعميل: " + _customerName, "تم الاختيار", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        UpdateModeDisplay();
                    }
                }
            }
        }

        private void BtnSelectDriver_Click(object sender, EventArgs e)
        {
            // A driver choice also brings the delivery address. As with tables, nothing changes
            // unless the dialog returns OK with a driver id.
            using (var form = new DriverSelectionForm())
            {
                Form parentForm = this.FindForm() ?? this;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.TopMost = true;
                if (form.ShowDialog(parentForm) == DialogResult.OK)
                {
                    if (form.SelectedDriverId.HasValue)
                    {
                        _selectedDriverId = form.SelectedDriverId.Value;
                        _customerName = form.CustomerName;
                        _customerPhone = form.CustomerPhone;
                        _deliveryAddress = form.DeliveryAddress;
                        MessageBox.Show(parentForm, "تم اختيار السائق: " + form.SelectedDriverName + "\nالعنوان: " + _deliveryAddress, "تم الاختيار", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        UpdateModeDisplay();
                    }
                }
            }
        }

        private void BtnBarcodeSearch_Click(object sender, EventArgs e)
        {
            ShowBarcodeSearch();
        }

        /// <summary>
        /// The form title shows the mode and the chosen table or driver id itself, not the table
        /// number or driver name shown in the selection message.
        /// </summary>
        private void UpdateModeDisplay()
        {
            string modeText = "";
            switch (_currentMode)
            {
                case PosMode.TableOrder:
                    modeText = "طلب طاولة";
                    if (_selectedTableId.HasValue)
                        modeText += $" - طاولة {_selectedTableId.Value}";
                    break;
                case PosMode.DeliveryOrder:
                    modeText = "طلب توصيل";
                    if (_selectedDriverId.HasValue)
                        modeText += $" - سائق {_selectedDriverId.Value}";
                    break;
                default:
                    modeText = "بيع عادي";
                    break;
            }
            this.Text = "نقطة البيع - " + modeText;
        }

        private void InitializeQuickActions()
        {
            // The bar is docked to the bottom, and its buttons sit at fixed x positions 6 pixels
            // apart, so adding a button means moving every button after it.
            var actionPanel = new Panel
            {
                Dock = DockStyle.Bottom,
                Height = 48,
                BackColor = System.Drawing.Color.FromArgb(245, 245, 245),
                Padding = new Padding(8, 6, 8, 6)
            };

            _btnTablesMode = new Button
            {
                Text = "طلب طاولة",
                Location = new System.Drawing.Point(8, 6),
                Size = new System.Drawing.Size(95, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(155, 89, 182),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 9, System.Drawing.FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            _btnTablesMode.Click += BtnTablesMode_Click;

            _btnDeliveryMode = new Button
            {
                Text = "طلب توصيل",
                Location = new System.Drawing.Point(109, 6),
                Size = new System.Drawing.Size(95, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(52, 152, 219),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 9, System.Drawing.FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            _btnDeliveryMode.Click += BtnDeliveryMode_Click;

            _btnSelectTable = new Button
            {
                Text = "اختر طاولة",
                Location = new System.Drawing.Point(210, 6),
                Size = new System.Drawing.Size(85, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(46, 204, 113),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Bold),
                Enabled = false,
                Cursor = Cursors.Hand
            };
            _btnSelectTable.Click += BtnSelectTable_Click;

            _btnSelectDriver = new Button
            {
                Text = "اختر سائق",
                Location = new System.Drawing.Point(301, 6),
                Size = new System.Drawing.Size(85, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(230, 126, 34),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Bold),
                Enabled = false,
                Cursor = Cursors.Hand
            };
            _btnSelectDriver.Click += BtnSelectDriver_Click;

            _btnBarcodeSearch = new Button
            {
                Text = "بحث باركود",
                Location = new System.Drawing.Point(392, 6),
                Size = new System.Drawing.Size(85, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(149, 165, 166),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            _btnBarcodeSearch.Click += BtnBarcodeSearch_Click;

            _btnClearCart = new Button
            {
                Text = "إلغاء الطلب",
                Location = new System.Drawing.Point(483, 6),
                Size = new System.Drawing.Size(85, 34),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(231, 76, 60),
                ForeColor = System.Drawing.Color.White,
                Font = new System.Drawing.Font("Segoe UI", 8.5f, System.Drawing.FontStyle.Bold),
                Cursor = Cursors.Hand
            };
            _btnClearCart.Click += btnCancel_Click;

            actionPanel.Controls.AddRange(new Control[] { _btnTablesMode, _btnDeliveryMode, _btnSelectTable, _btnSelectDriver, _btnBarcodeSearch, _btnClearCart });
            this.Controls.Add(actionPanel);
            // Docking lays out controls from the back of the z-order forward, so these calls
            // decide who claims space first. The categories and cart panels take full-height
            // sides, then the header and this bar take the top and bottom between them, and
            // pnlCenter, brought to the front, fills what remains.
            actionPanel.SendToBack();

            pnlHeader.SendToBack();
            pnlCart.SendToBack();
            pnlCategories.SendToBack();
            pnlCenter.BringToFront();
        }

        /// <summary>
        /// Order modes read by btnPay_Click; only TableOrder and DeliveryOrder do extra work after
        /// the sale is saved.
        /// </summary>
        private enum PosMode
        {
            Regular = 0,
            TableOrder = 1,
            DeliveryOrder = 2
        }
    }
}
