/*
 * Holds one theme's palette as seventeen independent, settable System.Drawing.Color properties.
 * The class has no logic, validation or defaults, so any property its filler never sets stays
 * default(Color), which is Color.Empty, and nothing checks that the colours fit together.
 */
using System.Drawing;

namespace FastFoodSystem.UI.Helpers
{
    /// <summary>
    /// One theme's palette, as StyleHelper.GetThemeColors fills it.
    /// </summary>
    public class ThemeColors
    {
        public Color Primary { get; set; }
        public Color Secondary { get; set; }
        public Color Success { get; set; }
        public Color Danger { get; set; }
        public Color Warning { get; set; }
        public Color Info { get; set; }
        public Color Background { get; set; }
        public Color Surface { get; set; }
        public Color TextPrimary { get; set; }
        public Color TextSecondary { get; set; }
        public Color Border { get; set; }
        public Color GridHeader { get; set; }
        public Color GridSelection { get; set; }
        public Color PriceColor { get; set; }
        public Color CostColor { get; set; }
        public Color TotalColor { get; set; }
        public Color DiscountColor { get; set; }
    }
}
