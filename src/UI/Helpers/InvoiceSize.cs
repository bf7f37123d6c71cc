/*
 * Invoice paper formats: an A4 page or 80 mm and 58 mm thermal rolls.
 */
namespace FastFoodSystem.UI.Helpers
{
    public enum InvoiceSize
    {
        A4 = 0,
        Thermal80mm = 1,
        Thermal58mm = 2
    }
}
