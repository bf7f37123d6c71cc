using System.Windows.Forms;

namespace FastFoodSystem.UI.Helpers
{
    public enum AppTheme
    {
        Default = 0,
        Dark = 1,      // Standard dark theme
        Blue = 2,      // Professional blue
        Green = 3,     // Forest green
        Purple = 4,    // Royal purple
        Orange = 5     // Vibrant orange
    }
}
