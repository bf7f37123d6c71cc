/*
 * Builds a right-to-left reports window in which two header date pickers set the range for every
 * query. The constructor creates the header and four tabs, and both OnLoad and the refresh button
 * call RefreshAllReports. That method invalidates the three chart panels and rebinds the product
 * grid. Each panel's Paint handler fetches its series from ReportingRepository for the picked
 * range, draws only its title if the list comes back empty, and passes the series to a shared bar,
 * pie or curve routine. The pickers are the only state the queries share, so any repaint shows the
 * current range, not only a refresh.
 */
using System.Globalization;
using System.Text;
using ClosedXML.Excel;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.UI.Helpers;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace FastFoodSystem.UI.Forms;

public class AdvancedReportsForm : Form
{
    /// <summary>
    /// Every chart and the top-products grid read their data through this repository, always
    /// passing the two picker values as the range.
    /// </summary>
    private readonly ReportingRepository _reportingRepo;
    private readonly SaleRepository _saleRepo;
    /// <summary>
    /// These fields are assigned in InitializeComponents and the tab builders, not here; null! only
    /// quiets the nullable check, so they must not be read before the constructor has called
    /// InitializeComponents.
    /// </summary>
    private TabControl _tabControl = null!;
    private Panel _pnlSalesChart = null!;
    private Panel _pnlCategoryChart = null!;
    private Panel _pnlHourlyChart = null!;
    private DataGridView _dgvTopProducts = null!;
    private DateTimePicker _dtpFrom = null!;
    private DateTimePicker _dtpTo = null!;
    /// <summary>
    /// The chart errors shown since the last refresh. A chart's Paint shows each one only once,
    /// because closing the message repaints the chart, which would query and fail again.
    /// </summary>
    private readonly HashSet<string> _shownErrors = new HashSet<string>();
    /// <summary>
    /// The designer container is created in InitializeComponent and disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer? components;

    /// <summary>
    /// InitializeComponent sets the form-level properties first, InitializeComponents then builds
    /// every control, and StyleHelper runs last, once the controls exist. The repositories are set
    /// before any Paint handler can use them, because painting only starts after the form is shown.
    /// </summary>
    public AdvancedReportsForm()
    {
        InitializeComponent();
        _reportingRepo = new ReportingRepository();
        _saleRepo = new SaleRepository();
        InitializeComponents();
        StyleHelper.ApplyFormStyle(this);
    }

    private void InitializeComponents()
    {
        Text = "التقارير المتقدمة";
        // Size is the outer size including borders, and it replaces the 1100x700 ClientSize set in
        // InitializeComponent, so the usable client area ends up slightly smaller.
        Size = new System.Drawing.Size(1100, 700);

        // Header with Date Range Selection
        var pnlHeader = new Panel
        {
            Dock = DockStyle.Top,
            Height = 60,
            BackColor = StyleHelper.Colors.Primary
        };

        var lblTitle = new Label
        {
            Text = "📊 التقارير المتقدمة والإحصائيات",
            Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 16, System.Drawing.FontStyle.Bold),
            ForeColor = System.Drawing.Color.White,
            AutoSize = true,
            Location = new System.Drawing.Point(20, 15)
        };

        var lblFrom = new Label
        {
            Text = "من:",
            ForeColor = System.Drawing.Color.White,
            AutoSize = true,
            Location = new System.Drawing.Point(500, 20)
        };

        // The default range runs from 30 days before today to today; both values are read again on
        // every paint and query.
        _dtpFrom = new DateTimePicker
        {
            Format = DateTimePickerFormat.Short,
            Location = new System.Drawing.Point(540, 16),
            Size = new System.Drawing.Size(120, 25),
            Value = DateTime.Today.AddDays(-30)
        };

        var lblTo = new Label
        {
            Text = "إلى:",
            ForeColor = System.Drawing.Color.White,
            AutoSize = true,
            Location = new System.Drawing.Point(670, 20)
        };

        _dtpTo = new DateTimePicker
        {
            Format = DateTimePickerFormat.Short,
            Location = new System.Drawing.Point(710, 16),
            Size = new System.Drawing.Size(120, 25),
            Value = DateTime.Today
        };

        var btnRefresh = new Button
        {
            Text = "🔄 تحديث",
            Location = new System.Drawing.Point(850, 12),
            Size = new System.Drawing.Size(100, 35)
        };
        StyleHelper.ApplyButtonStyle(btnRefresh);
        // The pickers have no change handler, so a new range shows up after this button is pressed
        // or after any other repaint.
        btnRefresh.Click += (s, e) => RefreshAllReports();

        var btnExport = new Button
        {
            Text = "📥 تصدير",
            Location = new System.Drawing.Point(960, 12),
            Size = new System.Drawing.Size(100, 35)
        };
        StyleHelper.ApplyButtonStyle(btnExport);
        btnExport.Click += (s, e) => ExportReport();

        pnlHeader.Controls.Add(lblTitle);
        pnlHeader.Controls.Add(lblFrom);
        pnlHeader.Controls.Add(_dtpFrom);
        pnlHeader.Controls.Add(lblTo);
        pnlHeader.Controls.Add(_dtpTo);
        pnlHeader.Controls.Add(btnRefresh);
        pnlHeader.Controls.Add(btnExport);

        // TabControl
        _tabControl = new TabControl
        {
            Dock = DockStyle.Fill,
            RightToLeft = RightToLeft.Yes,
            RightToLeftLayout = true
        };

        // Sales Overview Tab
        var tabSales = new TabPage("نظرة عامة على المبيعات");
        CreateSalesOverviewTab(tabSales);

        // Category Analysis Tab
        var tabCategory = new TabPage("تحليل الفئات");
        CreateCategoryAnalysisTab(tabCategory);

        // Hourly Analysis Tab
        var tabHourly = new TabPage("التحليل الزمني");
        CreateHourlyAnalysisTab(tabHourly);

        // Top Products Tab
        var tabProducts = new TabPage("المنتجات الأكثر مبيعاً");
        CreateTopProductsTab(tabProducts);

        // With RightToLeftLayout on, the first tab added is drawn at the right-hand end of the tab
        // strip.
        _tabControl.TabPages.Add(tabSales);
        _tabControl.TabPages.Add(tabCategory);
        _tabControl.TabPages.Add(tabHourly);
        _tabControl.TabPages.Add(tabProducts);

        // Docking is laid out in reverse z-order, so the header, added last, takes the top 60
        // pixels first and the Fill-docked tab control gets only the space left below it.
        Controls.Add(_tabControl);
        Controls.Add(pnlHeader);
    }

    private void CreateSalesOverviewTab(TabPage tab)
    {
        // Panel1 (the top half) holds the daily bar chart and Panel2 holds the summary cards;
        // SplitterDistance gives the chart about 350 pixels of height.
        var splitContainer = new SplitContainer
        {
            Dock = DockStyle.Fill,
            Orientation = Orientation.Horizontal,
            SplitterDistance = 350
        };

        // Sales Chart Panel
        _pnlSalesChart = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = StyleHelper.Colors.Surface,
            Padding = new Padding(20)
        };
        _pnlSalesChart.Paint += PnlSalesChart_Paint;

        // Summary Cards Panel
        var pnlSummary = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = StyleHelper.Colors.Background
        };

        // Cards flow from the right edge and wrap onto a new row when the width runs out;
        // AutoScroll adds scroll bars if the rows still don't fit.
        var flowSummary = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.RightToLeft,
            Padding = new Padding(20),
            AutoScroll = true
        };

        // Summary Cards
        flowSummary.Controls.Add(CreateSummaryCard("إجمالي المبيعات", "0", StyleHelper.Colors.Success));
        // Each card starts at "0"; the number lives in the card's label named ValueLabel.
        flowSummary.Controls.Add(CreateSummaryCard("عدد الفواتير", "0", StyleHelper.Colors.Info));
        flowSummary.Controls.Add(CreateSummaryCard("متوسط الفاتورة", "0", StyleHelper.Colors.Warning));
        flowSummary.Controls.Add(CreateSummaryCard("إجمالي الخصومات", "0", StyleHelper.Colors.Danger));

        pnlSummary.Controls.Add(flowSummary);

        splitContainer.Panel1.Controls.Add(_pnlSalesChart);
        splitContainer.Panel2.Controls.Add(pnlSummary);

        tab.Controls.Add(splitContainer);
    }

    private Panel CreateSummaryCard(string title, string value, System.Drawing.Color color)
    {
        var card = new Panel
        {
            Size = new System.Drawing.Size(220, 120),
            Margin = new Padding(10),
            BackColor = StyleHelper.Colors.Surface
        };

        // Each paint rebuilds the clipping shape from the card's current Width and Height: four
        // 90-degree arcs of radius 10, one per corner, joined into a rounded rectangle.
        card.Paint += (s, e) =>
        {
            // Rounded corners
            using var path = new System.Drawing.Drawing2D.GraphicsPath();
            int radius = 10;
            path.AddArc(0, 0, radius * 2, radius * 2, 180, 90);
            path.AddArc(card.Width - radius * 2, 0, radius * 2, radius * 2, 270, 90);
            path.AddArc(card.Width - radius * 2, card.Height - radius * 2, radius * 2, radius * 2, 0, 90);
            path.AddArc(0, card.Height - radius * 2, radius * 2, radius * 2, 90, 90);
            path.CloseFigure();
            // Setting Region clips both drawing and mouse hits to the rounded shape, so the square
            // corners disappear.
            card.Region?.Dispose();
            card.Region = new System.Drawing.Region(path);

            // Color indicator
            using var brush = new System.Drawing.SolidBrush(color);
            e.Graphics.FillRectangle(brush, 0, 0, 5, card.Height);
        };

        var lblTitle = new Label
        {
            Text = title,
            Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 11),
            ForeColor = StyleHelper.Colors.TextSecondary,
            AutoSize = true,
            Location = new System.Drawing.Point(20, 20)
        };

        // The Name gives this label a key, so it can be found through the card's Controls
        // collection by name.
        var lblValue = new Label
        {
            Text = value,
            Name = "ValueLabel",
            Font = new System.Drawing.Font(StyleHelper.DefaultFontName, 20, System.Drawing.FontStyle.Bold),
            ForeColor = color,
            AutoSize = true,
            Location = new System.Drawing.Point(20, 55)
        };

        card.Controls.Add(lblValue);
        card.Controls.Add(lblTitle);

        return card;
    }

    private void CreateCategoryAnalysisTab(TabPage tab)
    {
        _pnlCategoryChart = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = StyleHelper.Colors.Surface,
            Padding = new Padding(20)
        };
        _pnlCategoryChart.Paint += PnlCategoryChart_Paint;

        tab.Controls.Add(_pnlCategoryChart);
    }

    private void CreateHourlyAnalysisTab(TabPage tab)
    {
        _pnlHourlyChart = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = StyleHelper.Colors.Surface,
            Padding = new Padding(20)
        };
        _pnlHourlyChart.Paint += PnlHourlyChart_Paint;

        tab.Controls.Add(_pnlHourlyChart);
    }

    private void CreateTopProductsTab(TabPage tab)
    {
        // With AutoGenerateColumns off, only the five columns below appear, each filled from the
        // bound item property named by its DataPropertyName.
        _dgvTopProducts = new DataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            ReadOnly = true
        };
        StyleHelper.ApplyGridStyle(_dgvTopProducts);

        _dgvTopProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "Rank",
            HeaderText = "#",
            Width = 50,
            DataPropertyName = "Rank"
        });

        _dgvTopProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "ProductName",
            HeaderText = "المنتج",
            Width = 250,
            DataPropertyName = "ProductName"
        });

        _dgvTopProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "Quantity",
            HeaderText = "الكمية",
            Width = 100,
            DataPropertyName = "Quantity"
        });

        // The C2 format shows a currency amount with two decimals in the current culture.
        _dgvTopProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "TotalSales",
            HeaderText = "إجمالي المبيعات",
            Width = 150,
            DataPropertyName = "TotalSales",
            DefaultCellStyle = { Format = "C2" }
        });

        // The 0.0% format multiplies by 100, so 0.125 shows as "12.5%"; Percentage must therefore
        // be a fraction, not an already-scaled percent.
        _dgvTopProducts.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = "Percentage",
            HeaderText = "النسبة",
            Width = 100,
            DataPropertyName = "Percentage",
            DefaultCellStyle = { Format = "0.0%" }
        });

        tab.Controls.Add(_dgvTopProducts);
    }

    /// <summary>
    /// The handler fetches data on every paint, including resizes and tab switches. The title sits
    /// at (20,10), and the chart area starts at y 50 so it stays clear of the title.
    /// </summary>
    private void PnlSalesChart_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(StyleHelper.Colors.Surface);

        // Draw title
        using var titleFont = new System.Drawing.Font(StyleHelper.DefaultFontName, 14, System.Drawing.FontStyle.Bold);
        using var titleBrush = new SolidBrush(StyleHelper.Colors.TextPrimary);
        g.DrawString("مخطط المبيعات اليومية", titleFont, titleBrush, 20, 10);

        // Sales data points
        var salesData = GetDailySalesData();
        if (salesData.Count == 0) return;

        // The chart keeps 40-pixel side margins and 100 pixels of height for the title and labels;
        // for example, a 1000x350 panel gives a 920x250 chart area.
        DrawBarChart(g, salesData, 40, 50, _pnlSalesChart.Width - 80, _pnlSalesChart.Height - 100);
    }

    private void PnlCategoryChart_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(StyleHelper.Colors.Surface);

        // Draw title
        using var titleFont = new System.Drawing.Font(StyleHelper.DefaultFontName, 14, System.Drawing.FontStyle.Bold);
        using var titleBrush = new SolidBrush(StyleHelper.Colors.TextPrimary);
        g.DrawString("توزيع المبيعات حسب الفئة", titleFont, titleBrush, 20, 10);

        // Category sales data
        var categoryData = GetCategorySalesData();
        if (categoryData.Count == 0) return;

        // The centre sits 20 pixels below the panel's middle to make room for the title; the
        // radius is a fixed 150 pixels whatever the panel size.
        DrawPieChart(g, categoryData, _pnlCategoryChart.Width / 2, _pnlCategoryChart.Height / 2 + 20, 150);
    }

    private void PnlHourlyChart_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(StyleHelper.Colors.Surface);

        // Draw title
        using var titleFont = new System.Drawing.Font(StyleHelper.DefaultFontName, 14, System.Drawing.FontStyle.Bold);
        using var titleBrush = new SolidBrush(StyleHelper.Colors.TextPrimary);
        g.DrawString("مبيعات الساعة", titleFont, titleBrush, 20, 10);

        // Hourly sales data
        var hourlyData = GetHourlySalesData();
        if (hourlyData.Count == 0) return;

        // The hourly curve uses the same margins as the daily bar chart.
        DrawLineChart(g, hourlyData, 40, 50, _pnlHourlyChart.Width - 80, _pnlHourlyChart.Height - 100);
    }

    /// <summary>
    /// Bars share one scale in which the largest value fills height minus 40. Bar bottoms sit at
    /// y+height-40, the value is printed above each bar and the label below it, and the bar colours
    /// cycle through four style colours.
    /// </summary>
    private void DrawBarChart(Graphics g, List<(string Label, decimal Value)> data, int x, int y, int width, int height)
    {
        if (data.Count == 0) return;

        decimal maxValue = data.Max(d => d.Value);
        // Days that all total zero keep every bar at zero height instead of dividing by zero.
        if (maxValue == 0) maxValue = 1;
        // Integer division gives the slot width per bar. For example, a width of 920 with 7 bars
        // gives (920-60)/7 = 122, and each bar is drawn 10 pixels narrower (112) to leave a gap.
        int barWidth = (width - 60) / data.Count;
        
        var colors = new[]
        {
            StyleHelper.Colors.Primary,
            StyleHelper.Colors.Success,
            StyleHelper.Colors.Info,
            StyleHelper.Colors.Warning
        };

        for (int i = 0; i < data.Count; i++)
        {
            // With height 250 and a max of 4100, a 2050 value gives 2050/4100*210 = 105 pixels, so
            // with y 50 the bar top is at 50+250-40-105 = 155.
            int barHeight = (int)(data[i].Value / maxValue * (height - 40));
            int barX = x + 30 + i * barWidth;
            int barY = y + height - 40 - barHeight;

            // Draw bar with gradient; the gradient needs a rectangle at least one pixel high and wide,
            // also for a zero-high bar.
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                new System.Drawing.Rectangle(barX, barY, Math.Max(barWidth - 10, 1), Math.Max(barHeight, 1)),
                colors[i % colors.Length],
                System.Drawing.Color.FromArgb(200, colors[i % colors.Length]),
                90f))
            {
                g.FillRectangle(brush, barX, barY, barWidth - 10, barHeight);
            }

            // Draw border
            using (var pen = new Pen(System.Drawing.Color.FromArgb(100, colors[i % colors.Length]), 1))
            {
                g.DrawRectangle(pen, barX, barY, barWidth - 10, barHeight);
            }

            // Draw value
            using (var font = new System.Drawing.Font(StyleHelper.DefaultFontName, 9))
            using (var brush = new SolidBrush(StyleHelper.Colors.TextPrimary))
            {
                // N0 rounds to a whole number with group separators, for example 4100 becomes
                // "4,100" in en-US.
                var valueText = data[i].Value.ToString("N0");
                var textSize = g.MeasureString(valueText, font);
                g.DrawString(valueText, font, brush,
                    barX + (barWidth - 10 - textSize.Width) / 2,
                    barY - 18);
            }

            // Draw label
            using (var font = new System.Drawing.Font(StyleHelper.DefaultFontName, 8))
            using (var brush = new SolidBrush(StyleHelper.Colors.TextSecondary))
            {
                var labelSize = g.MeasureString(data[i].Label, font);
                // The label is centred under the bar's drawn width and starts 5 pixels below the
                // bar bottoms.
                g.DrawString(data[i].Label, font, brush,
                    barX + (barWidth - 10 - labelSize.Width) / 2,
                    y + height - 35);
            }
        }

        // Draw axes
        using (var pen = new Pen(StyleHelper.Colors.Border, 1))
        {
            // The axes sit at x+20, 10 pixels left of the first bar, and at y+height-30, 10 pixels
            // below the bar bottoms.
            g.DrawLine(pen, x + 20, y, x + 20, y + height - 30); // Y-axis
            g.DrawLine(pen, x + 20, y + height - 30, x + width, y + height - 30); // X-axis
        }
    }

    /// <summary>
    /// Slices are laid out clockwise from the 3 o'clock position, because GDI+ measures angles in
    /// degrees with y pointing down. Each label is centred 30 pixels outside the rim at the slice's
    /// middle angle and shows its share to one decimal.
    /// </summary>
    private void DrawPieChart(Graphics g, List<(string Label, decimal Value, System.Drawing.Color Color)> data, 
        int centerX, int centerY, int radius)
    {
        if (data.Count == 0) return;

        decimal total = data.Sum(d => d.Value);
        // Categories that all total zero have no shares to draw.
        if (total == 0) return;
        float startAngle = 0;

        for (int i = 0; i < data.Count; i++)
        {
            // With rows totalling 21700, a first slice of 8500 sweeps 8500/21700*360 ≈ 141.0
            // degrees.
            float sweepAngle = (float)(data[i].Value / total * 360);

            // Draw slice
            using (var brush = new SolidBrush(data[i].Color))
            {
                g.FillPie(brush, centerX - radius, centerY - radius, radius * 2, radius * 2, startAngle, sweepAngle);
            }

            // Draw border
            using (var pen = new Pen(StyleHelper.Colors.Surface, 2))
            {
                g.DrawPie(pen, centerX - radius, centerY - radius, radius * 2, radius * 2, startAngle, sweepAngle);
            }

            // Draw label
            float labelAngle = startAngle + sweepAngle / 2;
            int labelRadius = radius + 30;
            // Math.Cos and Math.Sin work in radians, hence the PI/180 factor; with y pointing down
            // they match GDI+'s clockwise angles. A mid-angle of 70.5 at radius 180 gives an
            // offset of (60, 169), below and to the right of the centre.
            int labelX = centerX + (int)(Math.Cos(labelAngle * Math.PI / 180) * labelRadius);
            int labelY = centerY + (int)(Math.Sin(labelAngle * Math.PI / 180) * labelRadius);

            using (var font = new System.Drawing.Font(StyleHelper.DefaultFontName, 9))
            using (var brush = new SolidBrush(StyleHelper.Colors.TextPrimary))
            {
                // For the same slice, 8500/21700*100 = 39.17, which shows as "39.2".
                var percentage = (data[i].Value / total * 100).ToString("0.0");
                var labelText = $"{data[i].Label} ({percentage}%)";
                var textSize = g.MeasureString(labelText, font);
                g.DrawString(labelText, font, brush, labelX - textSize.Width / 2, labelY - textSize.Height / 2);
            }

            // Adding each sweep to the running start angle keeps the slices touching, so the full
            // circle ends close to 360 degrees.
            startAngle += sweepAngle;
        }
    }

    /// <summary>
    /// Points are spread evenly across the width, and their y is scaled so the largest value lands
    /// 20 pixels below the top. A smooth curve is drawn through them, with a dot and a centred
    /// label under each point.
    /// </summary>
    private void DrawLineChart(Graphics g, List<(string Label, decimal Value)> data, int x, int y, int width, int height)
    {
        if (data.Count < 2) return;

        decimal maxValue = data.Max(d => d.Value);
        // Hours that all total zero keep every point on the x-axis instead of dividing by zero.
        if (maxValue == 0) maxValue = 1;
        var points = new Point[data.Count];

        // Fewer than two points was rejected above because the spacing divides by Count-1; for
        // example, 13 hourly points across a width of 920 are (920-60)/12 = 71 pixels apart.
        int pointWidth = (width - 60) / (data.Count - 1);
        
        for (int i = 0; i < data.Count; i++)
        {
            int pointX = x + 30 + i * pointWidth;
            // At the maximum value this gives y+height-40-(height-60) = y+20, and a zero value
            // sits at y+height-40.
            int pointY = y + height - 40 - (int)(data[i].Value / maxValue * (height - 60));
            points[i] = new Point(pointX, pointY);
        }

        // Draw line
        using (var pen = new Pen(StyleHelper.Colors.Primary, 3))
        {
            pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            // DrawCurve fits a cardinal spline through the points, so between points the line can
            // bend above or below them.
            g.DrawCurve(pen, points);
        }

        // Draw points
        for (int i = 0; i < points.Length; i++)
        {
            using (var brush = new SolidBrush(StyleHelper.Colors.Primary))
            {
                g.FillEllipse(brush, points[i].X - 5, points[i].Y - 5, 10, 10);
            }

            // Draw inner highlight
            using (var brush = new SolidBrush(System.Drawing.Color.White))
            {
                g.FillEllipse(brush, points[i].X - 2, points[i].Y - 2, 4, 4);
            }

            // Draw label
            using (var font = new System.Drawing.Font(StyleHelper.DefaultFontName, 8))
            using (var brush = new SolidBrush(StyleHelper.Colors.TextSecondary))
            {
                var labelSize = g.MeasureString(data[i].Label, font);
                // Labels are centred on each point's x and start at the x-axis row, y+height-30.
                g.DrawString(data[i].Label, font, brush, points[i].X - labelSize.Width / 2, y + height - 30);
            }
        }

        // Draw axes
        using (var pen = new Pen(StyleHelper.Colors.Border, 1))
        {
            g.DrawLine(pen, x + 20, y, x + 20, y + height - 30); // Y-axis
            g.DrawLine(pen, x + 20, y + height - 30, x + width, y + height - 30); // X-axis
        }
    }

    /// <summary>
    /// Each returned day becomes one bar, labelled month/day; in the MM/dd format, "/" is replaced
    /// by the current culture's date separator.
    /// </summary>
    private List<(string Label, decimal Value)> GetDailySalesData()
    {
        var result = new List<(string Label, decimal Value)>();
        
        try
        {
            var data = _reportingRepo.GetDailySalesSummary(_dtpFrom.Value, _dtpTo.Value);
            foreach (var day in data)
            {
                result.Add((day.Date.ToString("MM/dd"), day.TotalSales));
            }
        }
        catch (Exception ex)
        {
            var message = "خطأ في تحميل المبيعات اليومية: " + ex.Message;
            if (_shownErrors.Add(message)) MessageBox.Show(message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return result;
    }

    /// <summary>
    /// Categories are assigned colours in the order they arrive, from a five-colour palette.
    /// </summary>
    private List<(string Label, decimal Value, System.Drawing.Color Color)> GetCategorySalesData()
    {
        var result = new List<(string Label, decimal Value, System.Drawing.Color Color)>();
        
        var colors = new[]
        {
            System.Drawing.Color.FromArgb(52, 152, 219),
            System.Drawing.Color.FromArgb(46, 204, 113),
            System.Drawing.Color.FromArgb(155, 89, 182),
            System.Drawing.Color.FromArgb(241, 196, 15),
            System.Drawing.Color.FromArgb(231, 76, 60)
        };

        try
        {
            var data = _reportingRepo.GetCategorySalesSummary(_dtpFrom.Value, _dtpTo.Value);
            int colorIndex = 0;
            foreach (var cat in data)
            {
                // The index is taken modulo 5, so a sixth category reuses the first colour.
                result.Add((cat.CategoryName, cat.TotalSales, colors[colorIndex % colors.Length]));
                colorIndex++;
            }
        }
        catch (Exception ex)
        {
            var message = "خطأ في تحميل مبيعات الفئات: " + ex.Message;
            if (_shownErrors.Add(message)) MessageBox.Show(message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return result;
    }

    private List<(string Label, decimal Value)> GetHourlySalesData()
    {
        var result = new List<(string Label, decimal Value)>();
        
        try
        {
            var data = _reportingRepo.GetHourlySalesSummary(_dtpFrom.Value, _dtpTo.Value);
            foreach (var hour in data)
            {
                // The :00 format pads the hour to two digits, so 9 becomes "09:00".
                result.Add(($"{hour.Hour:00}:00", hour.TotalSales));
            }
        }
        catch (Exception ex)
        {
            var message = "خطأ في تحميل مبيعات الساعات: " + ex.Message;
            if (_shownErrors.Add(message)) MessageBox.Show(message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return result;
    }

    /// <summary>
    /// Invalidate only queues a repaint, so the charts re-query when the message loop paints them,
    /// while the grid is rebound right away. The ?. operators skip any panel that has not been
    /// created.
    /// </summary>
    private void RefreshAllReports()
    {
        _shownErrors.Clear();
        _pnlSalesChart?.Invalidate();
        _pnlCategoryChart?.Invalidate();
        _pnlHourlyChart?.Invalidate();
        LoadTopProducts();
        UpdateSummaryCards();
    }

    private void LoadTopProducts()
    {
        try
        {
            // Each call asks for at most 20 products, and assigning DataSource replaces any rows
            // bound earlier.
            var data = _reportingRepo.GetTopSellingProducts(_dtpFrom.Value, _dtpTo.Value, 20);
            _dgvTopProducts.DataSource = data;
        }
        catch (Exception ex)
        {
            MessageBox.Show("خطأ في تحميل المنتجات الأكثر مبيعاً: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The range's figures in the order of the summary cards, summed from its daily summary.
    /// </summary>
    private List<(string Title, decimal Value, string Format)> GetSummary()
    {
        var days = _reportingRepo.GetDailySalesSummary(_dtpFrom.Value, _dtpTo.Value);
        decimal total = days.Sum(d => d.TotalSales);
        int count = days.Sum(d => d.InvoiceCount);
        return new List<(string Title, decimal Value, string Format)>
        {
            ("إجمالي المبيعات", total, "N2"),
            ("عدد الفواتير", count, "N0"),
            ("متوسط الفاتورة", count > 0 ? Math.Round(total / count, 2) : 0, "N2"),
            ("إجمالي الخصومات", days.Sum(d => d.TotalDiscount), "N2")
        };
    }

    private void UpdateSummaryCards()
    {
        try
        {
            // Find returns the cards' value labels in the order the cards were added.
            var labels = Controls.Find("ValueLabel", true);
            var summary = GetSummary();
            for (int i = 0; i < labels.Length; i++) labels[i].Text = summary[i].Value.ToString(summary[i].Format);
        }
        catch (Exception ex)
        {
            MessageBox.Show("خطأ في تحميل ملخص المبيعات: " + ex.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void ExportReport()
    {
        // The filter lists label/pattern pairs separated by "|". The suggested name is Report_
        // followed by the eight-digit yyyyMMdd date, and the dialog adds the chosen filter's
        // extension.
        using var dialog = new SaveFileDialog
        {
            Filter = "Excel Files|*.xlsx|PDF Files|*.pdf|All Files|*.*",
            FileName = $"Report_{DateTime.Now:yyyyMMdd}"
        };

        // Only an OK result writes the file, in the format its extension names, and shows the
        // message; cancelling closes the dialog silently.
        if (dialog.ShowDialog() == DialogResult.OK)
        {
            var rows = GetReportRows();
            switch (Path.GetExtension(dialog.FileName).ToLowerInvariant())
            {
                case ".xlsx": ExportExcel(dialog.FileName, rows); break;
                case ".pdf": ExportPdf(dialog.FileName, rows); break;
                default:
                    File.WriteAllLines(dialog.FileName, rows.Select(r => string.Join(",", r.Select(v => v is string t ? "\"" + t.Replace("\"", "\"\"") + "\"" : CellText(v)))), Encoding.UTF8);
                    break;
            }
            MessageBox.Show("تم تصدير التقرير بنجاح!", "تم", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// The exported report as rows of cells, numbers kept as numbers: the title, the range, the
    /// summary figures of the cards and the top products of the grid.
    /// </summary>
    private List<object[]> GetReportRows()
    {
        var rows = new List<object[]>
        {
            new object[] { "التقارير المتقدمة" },
            new object[] { "من", _dtpFrom.Value.ToString("yyyy-MM-dd"), "إلى", _dtpTo.Value.ToString("yyyy-MM-dd") },
            new object[0]
        };
        rows.AddRange(GetSummary().Select(s => new object[] { s.Title, s.Format == "N0" ? (object)(int)s.Value : s.Value }));
        rows.Add(new object[0]);
        rows.Add(new object[] { "#", "المنتج", "الكمية", "إجمالي المبيعات", "النسبة" });
        rows.AddRange(_reportingRepo.GetTopSellingProducts(_dtpFrom.Value, _dtpTo.Value, 20)
            .Select(p => new object[] { p.Rank, p.ProductName, p.Quantity, p.TotalSales, p.Percentage }));
        return rows;
    }

    private static string CellText(object value) =>
        value is decimal d ? d.ToString("0.00##", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);

    private static void ExportExcel(string path, List<object[]> rows)
    {
        using var workbook = new XLWorkbook();
        var sheet = workbook.AddWorksheet("التقرير");
        sheet.RightToLeft = true;
        for (int r = 0; r < rows.Count; r++)
            for (int c = 0; c < rows[r].Length; c++)
                sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c], CultureInfo.InvariantCulture);
        workbook.SaveAs(path);
    }

    /// <summary>
    /// One A4 page, each row's cells set from the right edge leftwards, 110 points apart.
    /// PDFsharp draws no Arabic joining or right-to-left runs, so Arabic words come out as
    /// separate letters.
    /// </summary>
    private static void ExportPdf(string path, List<object[]> rows)
    {
        if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new ReportFontResolver();
        using var document = new PdfDocument();
        var page = document.AddPage();
        using (var gfx = XGraphics.FromPdfPage(page))
        {
            var font = new XFont("Arial", 11);
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    gfx.DrawString(CellText(rows[r][c]), font, XBrushes.Black, page.Width.Point - 40 - c * 110, 40 + r * 18, XStringFormats.TopRight);
        }
        document.Save(path);
    }

    /// <summary>
    /// PDFsharp brings no fonts of its own; every face is read from Arial in the Windows fonts
    /// folder or, where there is none, DejaVu Sans, both with Arabic letters.
    /// </summary>
    private class ReportFontResolver : IFontResolver
    {
        private static readonly string FontFile = new[]
        {
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf"),
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"
        }.First(File.Exists);

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo("Report");

        public byte[] GetFont(string faceName) => File.ReadAllBytes(FontFile);
    }

    protected override void OnLoad(EventArgs e)
    {
        // The base call runs first so Load subscribers fire before the reports are first
        // refreshed.
        base.OnLoad(e);
        RefreshAllReports();
    }

    protected override void Dispose(bool disposing)
    {
        // The container is disposed only on an explicit Dispose, not during finalization;
        // base.Dispose then disposes the child controls.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// These settings centre the form and turn on right-to-left reading order and a mirrored
    /// layout.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1100, 700);
        this.Name = "AdvancedReportsForm";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.RightToLeftLayout = true;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "التقارير المتقدمة";
    }
}
