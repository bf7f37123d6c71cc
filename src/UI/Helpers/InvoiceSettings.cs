/*
 * What an invoice shows and on which paper. InvoiceSettingsForm edits these fields and
 * InvoicePrinter draws from them; InvoicePrinter.GetDefaultSettings gives the starting values.
 */
namespace FastFoodSystem.UI.Helpers
{
    public class InvoiceSettings
    {
        // معلومات الشركة
        public string CompanyName { get; set; } = "";
        public string CompanyNameEn { get; set; } = "";
        public string Address { get; set; } = "";
        public string Phone { get; set; } = "";
        public string Email { get; set; } = "";
        public string TaxNumber { get; set; } = "";
        public string Footer { get; set; } = "";

        // إعدادات الطباعة
        /// <summary>
        /// Its numeric value is the index of the paper-size combo in InvoiceSettingsForm.
        /// </summary>
        public InvoiceSize PaperSize { get; set; } = InvoiceSize.Thermal80mm;
        public bool ShowLogo { get; set; } = true;
        public bool ShowBarcode { get; set; } = true;
        public bool ShowTaxDetails { get; set; } = true;
    }
}
