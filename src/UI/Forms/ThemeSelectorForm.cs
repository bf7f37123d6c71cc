/*
 * Lets the user pick one of the six AppTheme values. Each theme gets a card that previews its
 * palette from StyleHelper.GetThemeColors: a title bar in Primary on Background, a Surface box
 * with primary and secondary text, and swatches of the action colours. The current theme is marked
 * and selected at start; clicking a card selects it. Apply goes through StyleHelper.SetTheme, which
 * saves the theme for the next start, then StyleHelper.RefreshAllForms restyles the open screens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class ThemeSelectorForm : Form
    {
        private static readonly Dictionary<AppTheme, string> ThemeNames = new Dictionary<AppTheme, string>
        {
            { AppTheme.Default, "الافتراضي" },
            { AppTheme.Dark, "الداكن" },
            { AppTheme.Blue, "الأزرق" },
            { AppTheme.Green, "الأخضر" },
            { AppTheme.Purple, "البنفسجي" },
            { AppTheme.Orange, "البرتقالي" }
        };

        private AppTheme _selectedTheme;
        private FlowLayoutPanel flpThemes;
        private Button btnApply, btnClose;

        public ThemeSelectorForm()
        {
            _selectedTheme = StyleHelper.CurrentTheme;
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            // Set after the shared styling, which leaves these buttons with the form's colour.
            btnApply.BackColor = StyleHelper.Colors.Primary;
            btnClose.BackColor = StyleHelper.Colors.Secondary;
        }

        private void InitializeComponent()
        {
            this.Text = "اختيار الثيم";
            this.Size = new Size(720, 530);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void InitializeCustomComponents()
        {
            var headerPanel = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = StyleHelper.Colors.Primary };
            headerPanel.Controls.Add(new Label
            {
                Text = "🎨 اختر ثيم البرنامج",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                ForeColor = Color.White,
                Location = new Point(20, 15),
                AutoSize = true
            });

            flpThemes = new FlowLayoutPanel { Location = new Point(10, 70), Size = new Size(690, 350), Padding = new Padding(5) };
            foreach (AppTheme theme in Enum.GetValues(typeof(AppTheme)))
            {
                flpThemes.Controls.Add(CreateThemeCard(theme));
            }

            btnApply = new Button { Name = "btnApply", Text = "تطبيق", Location = new Point(560, 435), Size = new Size(130, 35), ForeColor = Color.White };
            btnApply.Click += BtnApply_Click;
            btnClose = new Button { Name = "btnClose", Text = "إغلاق", Location = new Point(420, 435), Size = new Size(130, 35), ForeColor = Color.White };
            btnClose.Click += (s, e) => Close();

            this.Controls.AddRange(new Control[] { flpThemes, btnApply, btnClose, headerPanel });
        }

        /// <summary>
        /// The card's Tag is its theme. Every part of the card selects the theme when clicked, and
        /// the card paints a thick frame while its theme is the selected one.
        /// </summary>
        private Panel CreateThemeCard(AppTheme theme)
        {
            ThemeColors colors = StyleHelper.GetThemeColors(theme);
            var card = new Panel { Tag = theme, Size = new Size(215, 160), Margin = new Padding(5), Padding = new Padding(4), BackColor = colors.Background, Cursor = Cursors.Hand };

            var title = new Label
            {
                Text = ThemeNames[theme] + (theme == StyleHelper.CurrentTheme ? "  ✓ (الحالي)" : ""),
                Dock = DockStyle.Top,
                Height = 32,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 10, FontStyle.Bold),
                BackColor = colors.Primary,
                ForeColor = Color.White
            };

            var surface = new Panel { Location = new Point(12, 44), Size = new Size(191, 70), BackColor = colors.Surface, BorderStyle = BorderStyle.FixedSingle };
            surface.Controls.Add(new Label { Text = "نص أساسي", Location = new Point(5, 8), AutoSize = true, ForeColor = colors.TextPrimary, Font = new Font("Segoe UI", 10, FontStyle.Bold) });
            surface.Controls.Add(new Label { Text = "نص ثانوي", Location = new Point(5, 38), AutoSize = true, ForeColor = colors.TextSecondary, Font = new Font("Segoe UI", 9) });

            card.Controls.Add(surface);
            int x = 12;
            foreach (Color swatch in new[] { colors.Success, colors.Danger, colors.Warning, colors.Info, colors.Secondary })
            {
                card.Controls.Add(new Panel { Location = new Point(x, 124), Size = new Size(30, 22), BackColor = swatch });
                x += 39;
            }
            card.Controls.Add(title);

            card.Paint += (s, e) =>
            {
                if (_selectedTheme != theme) return;
                using (var pen = new Pen(colors.TextPrimary == Color.White ? Color.White : Color.Black, 4))
                {
                    e.Graphics.DrawRectangle(pen, 2, 2, card.Width - 4, card.Height - 4);
                }
            };
            SetClickHandler(card, (s, e) => SelectTheme(theme));
            return card;
        }

        private static void SetClickHandler(Control control, EventHandler handler)
        {
            control.Click += handler;
            foreach (Control child in control.Controls)
            {
                SetClickHandler(child, handler);
            }
        }

        private void SelectTheme(AppTheme theme)
        {
            _selectedTheme = theme;
            flpThemes.Invalidate(true);
        }

        private void BtnApply_Click(object? sender, EventArgs e)
        {
            StyleHelper.SetTheme(_selectedTheme);
            StyleHelper.RefreshAllForms();
            DialogResult = DialogResult.OK;
        }
    }
}
