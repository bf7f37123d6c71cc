/*
 * Checks the invoice settings form's test print. The test changes fields on the form and opens the
 * print preview twice, once with the barcode option checked and once without. It renders each
 * previewed page into a bitmap and compares how much dark ink each page has. Cancelling must leave
 * the settings object the caller passed in as it was.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastFoodSystem.UI.Forms;
using Xunit;

namespace FastFoodSystem.Tests
{
    [Collection("db")]
    public class InvoiceSettingsTests
    {
        /// <summary>Draws the previewed document's page on a bitmap and counts its dark pixels.</summary>
        static int Ink(PrintDocument doc)
        {
            // A 315 by 900 canvas, used as both the margin and page bounds of the print event.
            using (var bmp = new Bitmap(315, 900))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                var rect = new Rectangle(0, 0, 315, 900);
                var args = new PrintPageEventArgs(g, rect, rect, new PageSettings());
                // OnPrintPage is protected, so reflection calls it to run the document's PrintPage
                // handlers against this bitmap.
                typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(doc, new object[] { args });
                int ink = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) ink++;
                return ink;
            }
        }

        [Fact]
        public void TestPrintPreviewsTheSampleInvoiceWithTheSettingsOnScreen()
        {
            Ui.Login();
            using (var ui = new Ui())
            {
                var given = new FastFoodSystem.UI.Helpers.InvoiceSettings { CompanyName = "مطعم قائم" };
                var form = Ui.Show(new InvoiceSettingsForm(given));
                Ui.Get<TextBox>(form, "txtCompanyName").Text = "مطعم المعاينة";
                Ui.Get<ComboBox>(form, "cboPaperSize").SelectedIndex = 0;
                var inks = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    Ui.Get<CheckBox>(form, "chkShowBarcode").Checked = i == 0;
                    // The lambda reads the loop variable i, which is one variable shared by both
                    // passes. It stores into the right slot because the preview opens during that
                    // pass's click.
                    ui.OnDialog = f => { if (f is PrintPreviewDialog p) inks[i] = Ink(p.Document); return false; };
                    Ui.Click(Ui.Get<Button>(form, "btnTestPrint"));
                }
                Assert.IsType<PrintPreviewDialog>(ui.Dialogs.Last());
                Ui.Click(Ui.Get<Button>(form, "btnCancel"));
                Assert.Equal("مطعم قائم", given.CompanyName); // the caller's settings, as they were
                Assert.True(inks[1] > 1000, "the invoice is drawn");
                // With the barcode on, the page must carry over 1000 more dark pixels than without
                // it.
                Assert.True(inks[0] > inks[1] + 1000, "the barcode follows the setting");
            }
        }
    }
}
