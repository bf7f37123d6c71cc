/*
 * Styles Windows Forms screens from one shared static state: a colour palette picked per theme,
 * plus a font name and size. LoadSettings reads the saved font and theme through
 * SettingsRepository into that state, and SetTheme changes the theme and saves it. The Apply
 * methods then copy the current state onto forms, grids, buttons and other controls.
 * ApplyFormStyle is the main entry: it sets the icon, font, right-to-left layout and colours,
 * styles buttons under panels and group boxes, and wraps top-level fill-docked grids in padded
 * panels. Controls keep the values copied when they were styled, so a theme change shows only
 * after RefreshAllForms or a new apply, and settings must load before forms are styled.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Reflection;
using FastFoodSystem.DAL.Repositories;

namespace FastFoodSystem.UI.Helpers
{
    /// <summary>
    /// Holds no instances; every method reads or writes the static fields below, so all open forms
    /// share one theme and font.
    /// </summary>
    public static class StyleHelper
    {
        /// <summary>
        /// Cached across all forms once a load succeeds; while it stays null, every ApplyFormStyle
        /// call tries the two icon sources again.
        /// </summary>
        private static Icon? _appIcon = null;
        
        /// <summary>
        /// Public and writable, and overwritten by LoadSettings when a saved font name exists;
        /// every Font built here starts from this name.
        /// </summary>
        public static string DefaultFontName = "Cairo";
        /// <summary>
        /// Base size in points. Grids, buttons and titles add 1, 2 or 4 to it, so 10 gives 11 for
        /// cells, 12 for headers and buttons, and 14 for titles.
        /// </summary>
        public static float DefaultFontSize = 10f;
        
        /// <summary>
        /// Set only together with Colors (in SetTheme and LoadTheme), so the two always describe
        /// the same theme.
        /// </summary>
        public static AppTheme CurrentTheme { get; private set; } = AppTheme.Default;
        /// <summary>
        /// Static initializers run in textual order, so CurrentTheme is already Default when this
        /// palette is built.
        /// </summary>
        public static ThemeColors Colors { get; private set; } = StyleHelper.GetThemeColors(AppTheme.Default);
        
        /// <summary>
        /// Builds a new palette object on every call, so changing a returned palette never affects
        /// the stored Colors.
        /// </summary>
        public static ThemeColors GetThemeColors(AppTheme theme)
        {
            // Each case gives a complete set of every colour; any value not listed, including an
            // undefined number cast to AppTheme, falls to the default palette.
            switch (theme)
            {
                case AppTheme.Dark:
                    // Dark is the only theme with a dark Background and white primary text;
                    // ApplyGridStyle also checks for it by name to pick a darker alternating row
                    // colour.
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(108, 117, 125),
                        Secondary = Color.FromArgb(73, 80, 87),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(33, 37, 41),
                        Surface = Color.FromArgb(52, 58, 64),
                        TextPrimary = Color.White,
                        TextSecondary = Color.FromArgb(173, 181, 189),
                        Border = Color.FromArgb(73, 80, 87),
                        GridHeader = Color.FromArgb(73, 80, 87),
                        GridSelection = Color.FromArgb(108, 117, 125),
                        PriceColor = Color.FromArgb(46, 204, 113),
                        CostColor = Color.FromArgb(231, 76, 60),
                        TotalColor = Color.FromArgb(52, 152, 219),
                        DiscountColor = Color.FromArgb(230, 126, 34)
                    };
                
                case AppTheme.Blue:
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(0, 123, 255),
                        Secondary = Color.FromArgb(108, 117, 125),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(240, 248, 255),
                        Surface = Color.White,
                        TextPrimary = Color.FromArgb(33, 37, 41),
                        TextSecondary = Color.FromArgb(108, 117, 125),
                        Border = Color.FromArgb(200, 220, 240),
                        GridHeader = Color.FromArgb(0, 123, 255),
                        GridSelection = Color.FromArgb(200, 230, 255),
                        PriceColor = Color.FromArgb(40, 167, 69),
                        CostColor = Color.FromArgb(220, 53, 69),
                        TotalColor = Color.FromArgb(0, 123, 255),
                        DiscountColor = Color.FromArgb(255, 193, 7)
                    };
                
                case AppTheme.Green:
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(40, 167, 69),
                        Secondary = Color.FromArgb(108, 117, 125),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(240, 255, 240),
                        Surface = Color.White,
                        TextPrimary = Color.FromArgb(33, 37, 41),
                        TextSecondary = Color.FromArgb(108, 117, 125),
                        Border = Color.FromArgb(200, 240, 200),
                        GridHeader = Color.FromArgb(40, 167, 69),
                        GridSelection = Color.FromArgb(200, 255, 200),
                        PriceColor = Color.FromArgb(46, 204, 113),
                        CostColor = Color.FromArgb(231, 76, 60),
                        TotalColor = Color.FromArgb(52, 152, 219),
                        DiscountColor = Color.FromArgb(230, 126, 34)
                    };
                
                case AppTheme.Purple:
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(111, 66, 193),
                        Secondary = Color.FromArgb(108, 117, 125),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(250, 245, 255),
                        Surface = Color.White,
                        TextPrimary = Color.FromArgb(33, 37, 41),
                        TextSecondary = Color.FromArgb(108, 117, 125),
                        Border = Color.FromArgb(230, 210, 255),
                        GridHeader = Color.FromArgb(111, 66, 193),
                        GridSelection = Color.FromArgb(240, 230, 255),
                        PriceColor = Color.FromArgb(46, 204, 113),
                        CostColor = Color.FromArgb(231, 76, 60),
                        TotalColor = Color.FromArgb(52, 152, 219),
                        DiscountColor = Color.FromArgb(230, 126, 34)
                    };
                
                case AppTheme.Orange:
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(253, 126, 20),
                        Secondary = Color.FromArgb(108, 117, 125),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(255, 248, 240),
                        Surface = Color.White,
                        TextPrimary = Color.FromArgb(33, 37, 41),
                        TextSecondary = Color.FromArgb(108, 117, 125),
                        Border = Color.FromArgb(255, 230, 200),
                        GridHeader = Color.FromArgb(253, 126, 20),
                        GridSelection = Color.FromArgb(255, 240, 220),
                        PriceColor = Color.FromArgb(46, 204, 113),
                        CostColor = Color.FromArgb(231, 76, 60),
                        TotalColor = Color.FromArgb(52, 152, 219),
                        DiscountColor = Color.FromArgb(230, 126, 34)
                    };
                
                default:
                    return new ThemeColors
                    {
                        Primary = Color.FromArgb(0, 123, 255),
                        Secondary = Color.FromArgb(108, 117, 125),
                        Success = Color.FromArgb(40, 167, 69),
                        Danger = Color.FromArgb(220, 53, 69),
                        Warning = Color.FromArgb(255, 193, 7),
                        Info = Color.FromArgb(23, 162, 184),
                        Background = Color.FromArgb(248, 249, 250),
                        Surface = Color.White,
                        TextPrimary = Color.FromArgb(33, 37, 41),
                        TextSecondary = Color.FromArgb(108, 117, 125),
                        Border = Color.FromArgb(222, 226, 230),
                        GridHeader = Color.FromArgb(0, 123, 255),
                        GridSelection = Color.FromArgb(230, 240, 255),
                        PriceColor = Color.FromArgb(46, 204, 113),
                        CostColor = Color.FromArgb(231, 76, 60),
                        TotalColor = Color.FromArgb(52, 152, 219),
                        DiscountColor = Color.FromArgb(230, 126, 34)
                    };
            }
        }
        
        /// <summary>
        /// Updates memory first, then saves, so the new palette is active even if saving throws;
        /// the empty catch drops any repository error and the call still returns normally.
        /// </summary>
        public static void SetTheme(AppTheme theme)
        {
            CurrentTheme = theme;
            Colors = GetThemeColors(theme);
            
            try
            {
                var settingsRepo = new SettingsRepository();
                // The name written by ToString is the form LoadTheme reads back with
                // Enum.TryParse, so a theme saved here round-trips by name.
                settingsRepo.SaveSetting("AppTheme", theme.ToString());
            }
            catch { }
        }
        
        /// <summary>
        /// Leaves the current theme unchanged when nothing is saved, parsing fails or the
        /// repository throws.
        /// </summary>
        public static void LoadTheme()
        {
            try
            {
                var settingsRepo = new SettingsRepository();
                var savedTheme = settingsRepo.GetSetting("AppTheme");
                
                // This TryParse overload is case-sensitive, so "dark" would not match Dark; it
                // also accepts numeric text, so "99" succeeds, CurrentTheme holds that unnamed
                // value, and GetThemeColors gives the default palette.
                if (!string.IsNullOrEmpty(savedTheme) && Enum.TryParse(savedTheme, out AppTheme theme))
                {
                    CurrentTheme = theme;
                    Colors = GetThemeColors(theme);
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Reads font settings before calling LoadTheme, and one outer catch covers all of it, so
        /// an exception while reading the font settings also skips loading the theme.
        /// </summary>
        public static void LoadSettings()
        {
            try
            {
                var settingsRepo = new SettingsRepository();
                string fontName = settingsRepo.GetSetting("AppFontName");
                string fontSizeStr = settingsRepo.GetSetting("AppFontSize");

                // An empty or missing name keeps the current DefaultFontName instead of blanking
                // it.
                if (!string.IsNullOrEmpty(fontName))
                {
                    DefaultFontName = fontName;
                }

                // InvariantCulture makes the dot the decimal separator, so "10.5" reads as 10.5
                // under any system locale; null or unparsable text leaves the size unchanged.
                if (float.TryParse(fontSizeStr, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out float size))
                {
                    // Both bounds are exclusive: 12 is accepted, while 5, 40 or 4.5 leave the
                    // current size in place.
                    if (size > 5f && size < 40f) DefaultFontSize = size;
                }

                LoadTheme();
            }
            catch { }
        }
        
        /// <summary>
        /// Copies the current palette and font into the grid, so call it again after a theme
        /// change. Only columns that exist at the time of the call get per-column styling; columns
        /// added later keep the defaults.
        /// </summary>
        public static void ApplyGridStyle(DataGridView dgv)
        {
            dgv.RowTemplate.Height = 40;
            dgv.DefaultCellStyle.Font = new Font(DefaultFontName, DefaultFontSize + 1f);
            dgv.DefaultCellStyle.ForeColor = Colors.TextPrimary;
            dgv.DefaultCellStyle.BackColor = Colors.Surface;
            dgv.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dgv.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dgv.ColumnHeadersDefaultCellStyle.Font = new Font(DefaultFontName, DefaultFontSize + 2f, FontStyle.Bold);
            dgv.ColumnHeadersDefaultCellStyle.BackColor = Colors.GridHeader;
            dgv.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            // Without this, the system visual style draws the headers and the GridHeader back
            // colour set above does not appear.
            dgv.EnableHeadersVisualStyles = false;
            dgv.DefaultCellStyle.SelectionBackColor = Colors.GridSelection;
            dgv.DefaultCellStyle.SelectionForeColor = Colors.TextPrimary;
            // The alternating colour is not in ThemeColors: Dark uses a fixed grey and every other
            // theme uses WhiteSmoke.
            dgv.AlternatingRowsDefaultCellStyle.BackColor = CurrentTheme == AppTheme.Dark 
                ? Color.FromArgb(60, 65, 70) 
                : Color.WhiteSmoke;
            dgv.AlternatingRowsDefaultCellStyle.ForeColor = Colors.TextPrimary;
            // Fill mode spreads the columns over the grid's full width, sized by their fill
            // weights.
            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgv.BackgroundColor = Colors.Background;
            dgv.BorderStyle = BorderStyle.None;
            dgv.RowHeadersVisible = false;
            dgv.GridColor = Colors.Border;
            
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                // Matching is by lower-cased substring of both the column name and the bound
                // property name, so "UnitPrice" and a column bound to "TotalAmount" both match.
                string name = column.Name.ToLower();
                string prop = column.DataPropertyName?.ToLower() ?? "";
                
                // Every money-like column gets a bold font, even one that gets no colour below;
                // "amount" is matched here but has no colour branch.
                if (name.Contains("price") || prop.Contains("price") || 
                    name.Contains("amount") || prop.Contains("amount") ||
                    name.Contains("cost") || prop.Contains("cost") ||
                    name.Contains("total") || prop.Contains("total") ||
                    name.Contains("discount") || prop.Contains("discount"))
                {
                    column.DefaultCellStyle.Font = new Font(DefaultFontName, DefaultFontSize + 1f, FontStyle.Bold);
                }
                
                // The first matching branch wins and the order is price, cost, total, discount. So
                // "TotalCost" takes CostColor, and "DiscountPrice" takes PriceColor.
                if (name.Contains("price") || prop.Contains("price") || name == "unitprice")
                {
                    column.DefaultCellStyle.ForeColor = Colors.PriceColor;
                }
                else if (name.Contains("cost") || prop.Contains("cost"))
                {
                    column.DefaultCellStyle.ForeColor = Colors.CostColor;
                }
                else if (name.Contains("total") || prop.Contains("total") || name.Contains("subtotal") || name.Contains("final"))
                {
                    column.DefaultCellStyle.ForeColor = Colors.TotalColor;
                }
                else if (name.Contains("discount") || prop.Contains("discount"))
                {
                    column.DefaultCellStyle.ForeColor = Colors.DiscountColor;
                }
            }
        }
        
        /// <summary>
        /// Can run again on a form that is already styled (RefreshAllForms does this); fonts and
        /// colours are just overwritten with the current values.
        /// </summary>
        public static void ApplyFormStyle(Form form)
        {
            if (_appIcon == null)
            {
                try 
                { 
                    // Reads the icon embedded in this assembly under the given manifest name; a
                    // missing resource gives null rather than an exception.
                    var iconStream = System.Reflection.Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream("FastFoodSystem.app.ico");
                    if (iconStream != null)
                    {
                        _appIcon = new Icon(iconStream);
                    }
                } 
                catch { }
                if (_appIcon == null)
                {
                    try 
                    { 
                        // Fallback: take the icon linked to the running executable file. A failure
                        // here is dropped too, so the form keeps its own icon.
                        _appIcon = Icon.ExtractAssociatedIcon(Application.ExecutablePath); 
                    } 
                    catch { }
                }
            }

            if (_appIcon != null) 
            {
                form.Icon = _appIcon;
                form.ShowIcon = true;
            }
            // Child controls that never set their own font take this font through ambient property
            // inheritance, so only buttons, grids and explicitly styled controls differ.
            form.Font = new Font(DefaultFontName, DefaultFontSize, FontStyle.Regular);
            form.RightToLeft = RightToLeft.Yes;
            // RightToLeft alone mirrors text; RightToLeftLayout is also needed so the form's own
            // layout and title bar are mirrored.
            form.RightToLeftLayout = true;
            form.BackColor = Colors.Background;
            form.ForeColor = Colors.TextPrimary;
            form.StartPosition = FormStartPosition.CenterScreen;
            // A fixed border with maximize turned off keeps the designed size, so the user cannot
            // resize the form.
            form.FormBorderStyle = FormBorderStyle.FixedSingle;
            form.MaximizeBox = false;
            
            // Handle grids first and wrap them in a uniform Panel
            System.Collections.Generic.List<DataGridView> gridsToWrap = new System.Collections.Generic.List<DataGridView>();
            // Grids are only collected here and moved afterwards, because reparenting a control
            // inside this loop would change form.Controls while it is being enumerated. Only
            // direct children of the form docked to Fill are checked, and grids a wrapper already
            // holds, which are styled again.
            foreach (Control control in form.Controls)
            {
                if ((control.Name == "pnlGridWrapper" ? control.Controls[0] : control) is DataGridView gridView && gridView.Dock == DockStyle.Fill)
                {
                    if (gridView.Parent != null && gridView.Parent.Name == "pnlGridWrapper")
                    {
                        ApplyGridStyle(gridView);
                    }
                    else
                    {
                        gridsToWrap.Add(gridView);
                    }
                }
                // Runs for every top-level control, grids included, but only buttons and the
                // contents of panels and group boxes are changed.
                ApplyControlStyleRecursively(control);
            }

            foreach (var gridView in gridsToWrap)
            {
                ApplyGridStyle(gridView);
                // This is the form itself, because only direct children were collected.
                Control parentContainer = gridView.Parent;
                if (parentContainer != null)
                {
                    int gridIndex = parentContainer.Controls.GetChildIndex(gridView);
                    
                    // The 20-pixel padding makes the grid sit inset from the form edges inside a
                    // transparent frame.
                    var wrapPanel = new Panel
                    {
                        Name = "pnlGridWrapper",
                        Dock = DockStyle.Fill,
                        BackColor = Color.Transparent,
                        Padding = new Padding(20)
                    };
                    
                    // The panel is added to the form first, so the grid can then be moved into it;
                    // setting Parent removes the grid from the form's collection.
                    wrapPanel.Parent = parentContainer;
                    gridView.Parent = wrapPanel;
                    
                    gridView.Dock = DockStyle.Fill;
                    // Fill-docked controls are laid out after the other docked controls when they
                    // are at the front of the z-order. Bringing the wrapper forward makes it take
                    // only the space left over by any toolbars or panels docked to the edges.
                    wrapPanel.BringToFront();
                }
            }
        }
        
        /// <summary>
        /// Goes down only through Panel and GroupBox (and their subclasses). Buttons inside any
        /// other container type are left as they are, and controls other than buttons are never
        /// changed here.
        /// </summary>
        private static void ApplyControlStyleRecursively(Control c)
        {
            if (c is Button btn)
            {
                ApplyButtonStyle(btn);
            }
            else if (c is Panel || c is GroupBox)
            {
                foreach (Control child in c.Controls)
                {
                    ApplyControlStyleRecursively(child);
                }
            }
        }
        
        /// <summary>
        /// Sets a flat borderless look and a fixed height of 35, then picks the back colour from
        /// the first action keyword found. English keywords are checked in the lower-cased Name and
        /// Arabic ones in the Text.
        /// </summary>
        public static void ApplyButtonStyle(Button btn)
        {
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.Cursor = Cursors.Hand;
            btn.Font = new Font(DefaultFontName, DefaultFontSize + 2f, FontStyle.Bold);
            btn.Height = 35;
            
            string btnText = btn.Text.ToLower();
            string btnName = btn.Name.ToLower();
            
            // The order decides ties: a button named "btnAddEdit" matches add first and goes
            // green. Matching is by substring, so "btnCancelOrder" contains cancel and gets
            // Danger.
            if (btnName.Contains("add") || btnText.Contains("إضافة") || btnText.Contains("جديد"))
            {
                btn.BackColor = Colors.Success;
                btn.ForeColor = Color.White;
            }
            else if (btnName.Contains("edit") || btnText.Contains("تعديل") || btnText.Contains("update"))
            {
                btn.BackColor = Colors.Warning;
                // Black text instead of white, because the Warning colour is a light yellow in
                // every palette.
                btn.ForeColor = Color.Black;
            }
            else if (btnName.Contains("delete") || btnText.Contains("حذف") || btnName.Contains("cancel") || btnText.Contains("إلغاء"))
            {
                btn.BackColor = Colors.Danger;
                btn.ForeColor = Color.White;
            }
            else if (btnName.Contains("save") || btnText.Contains("حفظ") || btnName.Contains("ok") || btnText.Contains("موافق"))
            {
                btn.BackColor = Colors.Primary;
                btn.ForeColor = Color.White;
            }
            else if (btnName.Contains("search") || btnText.Contains("بحث"))
            {
                btn.BackColor = Colors.Info;
                btn.ForeColor = Color.White;
            }
            else if (btnName.Contains("clear") || btnText.Contains("تفريغ") || btnText.Contains("مسح"))
            {
                btn.BackColor = Colors.Secondary;
                btn.ForeColor = Color.White;
            }
            else
            {
                // When no keyword matches, the button is recoloured only if it still has the
                // system default back colour, so a colour set in the designer is kept.
                if (btn.BackColor == Control.DefaultBackColor)
                {
                    btn.BackColor = Colors.Primary;
                    btn.ForeColor = Color.White;
                }
            }
        }
        
        /// <summary>
        /// Not called from ApplyFormStyle; panels keep their own colours unless a caller styles
        /// them with this method.
        /// </summary>
        public static void ApplyPanelStyle(Panel panel)
        {
            panel.BackColor = Colors.Surface;
            panel.ForeColor = Colors.TextPrimary;
            panel.BorderStyle = BorderStyle.None;
        }
        
        public static void ApplyGroupBoxStyle(GroupBox gb)
        {
            // Uses Background rather than Surface, so a group box blends with the form instead of
            // standing out like a styled panel.
            gb.BackColor = Colors.Background;
            gb.ForeColor = Colors.TextPrimary;
        }
        
        public static void ApplyLabelStyle(Label lbl, bool isTitle = false)
        {
            // Titles take the theme's Primary colour and 4 extra points in bold; with a base size
            // of 10 that gives 14 points.
            lbl.ForeColor = isTitle ? Colors.Primary : Colors.TextPrimary;
            lbl.Font = new Font(DefaultFontName, DefaultFontSize + (isTitle ? 4 : 0), isTitle ? FontStyle.Bold : FontStyle.Regular);
        }
        
        /// <summary>
        /// Like the label, panel and combo box helpers, this is applied only when a caller passes
        /// the control in; ApplyFormStyle never calls it.
        /// </summary>
        public static void ApplyTextBoxStyle(TextBox txt)
        {
            txt.BackColor = Colors.Surface;
            txt.ForeColor = Colors.TextPrimary;
            txt.BorderStyle = BorderStyle.FixedSingle;
            txt.Font = new Font(DefaultFontName, DefaultFontSize);
        }
        
        public static void ApplyComboBoxStyle(ComboBox cmb)
        {
            cmb.BackColor = Colors.Surface;
            cmb.ForeColor = Colors.TextPrimary;
            cmb.Font = new Font(DefaultFontName, DefaultFontSize);
        }
        
        /// <summary>
        /// Applies the current theme and font again to every open form, then forces a repaint.
        /// Invalidate(true) includes child controls, and Refresh paints at once instead of waiting
        /// for the message loop.
        /// </summary>
        public static void RefreshAllForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                // Grids that were already wrapped now sit inside their wrapper panel rather than
                // on the form, so this pass restyles them without wrapping them a second time.
                ApplyFormStyle(form);
                form.Invalidate(true);
                form.Refresh();
            }
        }
    }
}
