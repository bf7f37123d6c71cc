/*
 * Draws one sale's invoice on a single page as an InvoiceSettings object says, and shows it in a
 * print preview dialog, from whose toolbar the user can send it to a printer. The page is A4 or a
 * thermal roll 80 or 58 mm wide; a roll page is as long as the lines need. Text is laid out right
 * to left. The logo is the file SettingsRepository.GetLogoPath finds; the barcode is the sale
 * number in Code 39.
 */
using System.Drawing.Printing;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;

namespace FastFoodSystem.UI.Helpers
{
    public class InvoicePrinter
    {
        private readonly Sale _sale;
        private readonly List<SaleItem> _items;
        private readonly InvoiceSettings _settings;
        private readonly string _userName;
        private readonly string _customerName;
        private string _logoPath;

        // Code 39 patterns for the digits and the start/stop character '*': nine elements, bar
        // first, bars and spaces alternating; '1' is a wide element, '0' a narrow one.
        private static readonly Dictionary<char, string> Code39 = new Dictionary<char, string>
        {
            { '0', "000110100" }, { '1', "100100001" }, { '2', "001100001" }, { '3', "101100000" },
            { '4', "000110001" }, { '5', "100110000" }, { '6', "001110000" }, { '7', "000100101" },
            { '8', "100100100" }, { '9', "001100100" }, { '*', "010010100" }
        };

        public InvoicePrinter(Sale sale, List<SaleItem> items, InvoiceSettings settings, string userName, string customerName)
        {
            _sale = sale;
            _items = items;
            _settings = settings;
            _userName = userName;
            _customerName = customerName;
        }

        /// <summary>
        /// Everything comes from the stored settings that SettingsForm keeps (empty when the
        /// database cannot be reached); until the Invoice* keys are stored, the paper is the 80 mm
        /// roll and every part of the invoice is shown.
        /// </summary>
        public static InvoiceSettings GetDefaultSettings()
        {
            var repo = new SettingsRepository();
            return new InvoiceSettings
            {
                CompanyName = repo.GetSetting("CompanyName"),
                CompanyNameEn = repo.GetSetting("InvoiceCompanyNameEn"),
                Address = repo.GetSetting("CompanyAddress"),
                Phone = repo.GetSetting("CompanyPhone"),
                Email = repo.GetSetting("InvoiceEmail"),
                TaxNumber = repo.GetSetting("InvoiceTaxNumber"),
                Footer = repo.GetSetting("ReceiptFooterNote"),
                PaperSize = int.TryParse(repo.GetSetting("InvoicePaperSize"), out int size) ? (InvoiceSize)size : InvoiceSize.Thermal80mm,
                ShowLogo = repo.GetSetting("InvoiceShowLogo") != "0",
                ShowBarcode = repo.GetSetting("InvoiceShowBarcode") != "0",
                ShowTaxDetails = repo.GetSetting("InvoiceShowTaxDetails") != "0"
            };
        }

        public void ShowPrintPreview()
        {
            _logoPath = _settings.ShowLogo ? new SettingsRepository().GetLogoPath() : null;
            using (var doc = new PrintDocument())
            using (var dlg = new PrintPreviewDialog { Document = doc, Width = 900, Height = 700, StartPosition = FormStartPosition.CenterParent })
            {
                doc.DocumentName = "فاتورة رقم " + _sale.SaleId;
                // Sizes are in hundredths of an inch: A4 is 210 x 297 mm, the rolls 80 and 58 mm wide.
                doc.DefaultPageSettings.PaperSize = _settings.PaperSize == InvoiceSize.A4
                    ? new PaperSize("A4", 827, 1169)
                    : new PaperSize("Receipt", _settings.PaperSize == InvoiceSize.Thermal80mm ? 315 : 228, 420 + 25 * _items.Count);
                doc.PrintPage += PrintPage;
                dlg.ShowDialog();
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            bool a4 = _settings.PaperSize == InvoiceSize.A4;
            float scale = a4 ? 1.3f : _settings.PaperSize == InvoiceSize.Thermal80mm ? 1f : 0.8f;
            float margin = a4 ? 40 : 6;
            float left = e.PageBounds.Left + margin, width = e.PageBounds.Width - 2 * margin, y = e.PageBounds.Top + margin;

            using (var fontTitle = new Font("Arial", 12 * scale, FontStyle.Bold))
            using (var fontNormal = new Font("Arial", 8 * scale))
            using (var fontBold = new Font("Arial", 8 * scale, FontStyle.Bold))
            using (var fontTotal = new Font("Arial", 10 * scale, FontStyle.Bold))
            using (var pen = new Pen(Color.Black, 1))
            {
                // Right to left, so Near is the right edge and Far the left.
                StringFormat Format(StringAlignment a) => new StringFormat(StringFormatFlags.DirectionRightToLeft) { Alignment = a };
                float Height(string text, Font font, float w) => g.MeasureString(text, font, (int)w, Format(StringAlignment.Near)).Height;
                void Line() { y += 3; g.DrawLine(pen, left, y, left + width, y); y += 4; }
                void Text(string text, Font font, StringAlignment a = StringAlignment.Center)
                {
                    if (string.IsNullOrEmpty(text)) return;
                    float h = Height(text, font, width);
                    g.DrawString(text, font, Brushes.Black, new RectangleF(left, y, width, h), Format(a));
                    y += h;
                }
                // A label at the right edge and its value at the left edge of the same line.
                void Pair(string label, string value, Font font)
                {
                    g.DrawString(value, font, Brushes.Black, new RectangleF(left, y, width, font.Height), Format(StringAlignment.Far));
                    Text(label, font, StringAlignment.Near);
                }
                // Item columns from the right: name 45%, quantity 13%, price 20%, subtotal 22%.
                void Row(Font font, string name, string qty, string price, string subtotal)
                {
                    float nameW = width * 0.45f, h = Math.Max(Height(name, font, nameW), font.Height);
                    g.DrawString(name, font, Brushes.Black, new RectangleF(left + width - nameW, y, nameW, h), Format(StringAlignment.Near));
                    g.DrawString(qty, font, Brushes.Black, new RectangleF(left + width * 0.42f, y, width * 0.13f, h), Format(StringAlignment.Center));
                    g.DrawString(price, font, Brushes.Black, new RectangleF(left + width * 0.22f, y, width * 0.2f, h), Format(StringAlignment.Center));
                    g.DrawString(subtotal, font, Brushes.Black, new RectangleF(left, y, width * 0.22f, h), Format(StringAlignment.Far));
                    y += h;
                }

                // الشعار
                if (_settings.ShowLogo && !string.IsNullOrEmpty(_logoPath) && File.Exists(_logoPath))
                {
                    try
                    {
                        using (var stream = new FileStream(_logoPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var logo = new Bitmap(stream))
                        {
                            float size = 60 * scale;
                            g.DrawImage(logo, left + (width - size) / 2, y, size, size);
                            y += size + 5;
                        }
                    }
                    catch { }
                }

                // بيانات الشركة
                Text(_settings.CompanyName, fontTitle);
                Text(_settings.CompanyNameEn, fontBold);
                Text(_settings.Address, fontNormal);
                Text(_settings.Phone, fontNormal);
                Text(_settings.Email, fontNormal);
                if (_settings.ShowTaxDetails && !string.IsNullOrEmpty(_settings.TaxNumber))
                    Text("الرقم الضريبي: " + _settings.TaxNumber, fontNormal);
                Line();

                // بيانات الفاتورة
                Pair("فاتورة رقم: " + _sale.SaleId, _sale.SaleDate.ToString("yyyy/MM/dd HH:mm"), fontBold);
                if (!string.IsNullOrEmpty(_userName)) Text("الكاشير: " + _userName, fontNormal, StringAlignment.Near);
                if (!string.IsNullOrEmpty(_customerName)) Text("العميل: " + _customerName, fontNormal, StringAlignment.Near);
                if (!string.IsNullOrEmpty(_sale.PaymentMethod))
                    Text("طريقة الدفع: " + (_sale.PaymentMethod == "Cash" ? "نقداً" : _sale.PaymentMethod), fontNormal, StringAlignment.Near);
                Line();

                // الأصناف
                Row(fontBold, "الصنف", "الكمية", "السعر", "المجموع");
                Line();
                foreach (var item in _items)
                    Row(fontNormal, item.ProductName, item.Quantity.ToString(), item.UnitPrice.ToString("0.00"), item.Subtotal.ToString("0.00"));
                Line();

                // المجاميع
                Pair("المجموع:", _sale.TotalAmount.ToString("0.00"), fontNormal);
                if (_sale.Discount > 0) Pair("الخصم:", _sale.Discount.ToString("0.00"), fontNormal);
                Pair("الإجمالي:", _sale.FinalAmount.ToString("0.00"), fontTotal);
                Line();

                if (_settings.ShowBarcode)
                {
                    y += 4;
                    DrawBarcode(g, _sale.SaleId.ToString(), left, y, width, 40 * scale);
                    y += 40 * scale + 2;
                    Text(_sale.SaleId.ToString(), fontNormal);
                }

                y += 6;
                Text(_settings.Footer, fontNormal);
                Text("شكراً لزيارتكم", fontBold);
            }
        }

        /// <summary>
        /// Code 39 of the digits between start and stop characters, centred in the given width.
        /// A wide element is three narrow ones, so a character is 15 units wide plus a one-unit gap;
        /// the narrow width is at most 2 hundredths of an inch, with 10 units of quiet zone each side.
        /// </summary>
        private static void DrawBarcode(Graphics g, string digits, float left, float top, float width, float height)
        {
            string code = "*" + digits + "*";
            float narrow = Math.Min(2f, width / (16f * code.Length + 20));
            float x = left + (width - narrow * (16f * code.Length - 1)) / 2;
            foreach (char c in code)
            {
                string pattern = Code39[c];
                for (int i = 0; i < pattern.Length; i++)
                {
                    float w = pattern[i] == '1' ? narrow * 3 : narrow;
                    if (i % 2 == 0) g.FillRectangle(Brushes.Black, x, top, w, height);
                    x += w;
                }
                x += narrow;
            }
        }
    }
}
