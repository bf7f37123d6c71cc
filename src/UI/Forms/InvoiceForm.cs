/*
 * Shows the invoice of one delivery order, found by its number (DeliveryOrderId) among
 * DeliveryRepository.GetAllDeliveryOrders: the customer and where it goes, the driver, the payment
 * and the amounts. "Print" hands the same order to InvoicePrinter as a sale numbered like the
 * order, with the order amount and the delivery fee as its two lines, and shows its print preview.
 * An unknown number shows a message and closes the form once it loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FastFoodSystem.BLL.Services;
using FastFoodSystem.DAL.Repositories;
using FastFoodSystem.Models;
using FastFoodSystem.UI.Helpers;

namespace FastFoodSystem.UI.Forms
{
    public class InvoiceForm : Form
    {
        /// <summary>
        /// Null when no delivery order has the requested number. The order is read once in the
        /// constructor, so later changes to it are not shown.
        /// </summary>
        private readonly DeliveryOrder? _order;
        private Label lblTitle, lblDetails, lblTotals;
        private Button btnPrint, btnClose;

        public InvoiceForm(int deliveryOrderId)
        {
            // Loads every delivery order and takes the first with the matching id. This must
            // happen before InitializeCustomComponents, which reads _order to fill the labels.
            _order = new DeliveryRepository().GetAllDeliveryOrders().FirstOrDefault(o => o.DeliveryOrderId == deliveryOrderId);
            InitializeComponent();
            InitializeCustomComponents();
            StyleHelper.ApplyFormStyle(this);
            btnPrint.BackColor = StyleHelper.Colors.Primary;
            btnClose.BackColor = StyleHelper.Colors.Secondary;
        }

        private void InitializeComponent()
        {
            this.Text = "فاتورة طلب توصيل";
            this.Size = new Size(480, 520);
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }

        private void InitializeCustomComponents()
        {
            // With no order found, _order?.DeliveryOrderId is null and the title simply ends after
            // the word for "number".
            lblTitle = new Label
            {
                Text = "فاتورة طلب توصيل رقم " + _order?.DeliveryOrderId,
                Dock = DockStyle.Top,
                Height = 50,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                BackColor = StyleHelper.Colors.Primary,
                ForeColor = Color.White
            };

            lblDetails = new Label { Location = new Point(20, 65), Size = new Size(425, 210), Font = new Font("Segoe UI", 10) };
            lblTotals = new Label { Location = new Point(20, 285), Size = new Size(425, 110), Font = new Font("Segoe UI", 11, FontStyle.Bold) };
            // When the order is missing, the detail and total labels stay empty and OnLoad closes
            // the form.
            if (_order != null)
            {
                // The stored method "Cash" is shown in Arabic and any other method as stored. A
                // null driver shows a no-driver note, and IsPaid adds a paid or unpaid tag.
                lblDetails.Text = string.Join(Environment.NewLine,
                    "التاريخ: " + _order.OrderDateDisplay,
                    "العميل: " + _order.CustomerName,
                    "الهاتف: " + _order.CustomerPhone,
                    "العنوان: " + _order.DeliveryAddress,
                    "المنطقة: " + _order.Area,
                    "السائق: " + (_order.DriverName ?? "بدون سائق"),
                    "الحالة: " + _order.StatusText,
                    "الدفع: " + (_order.PaymentMethod == "Cash" ? "نقداً" : _order.PaymentMethod) + (_order.IsPaid ? " (مدفوع)" : " (غير مدفوع)"));
                // The three amounts are shown as stored, two decimals each with the dinar suffix.
                // The total is not recomputed from the other two.
                lblTotals.Text = string.Join(Environment.NewLine,
                    $"قيمة الطلب: {_order.OrderAmount:F2} دج",
                    $"رسوم التوصيل: {_order.DeliveryFee:F2} دج",
                    $"الإجمالي: {_order.TotalAmount:F2} دج");
            }

            btnPrint = new Button { Name = "btnPrint", Text = "طباعة", Location = new Point(325, 420), Size = new Size(120, 35), ForeColor = Color.White };
            btnPrint.Click += (s, e) => ShowPrintPreview();
            btnClose = new Button { Name = "btnClose", Text = "إغلاق", Location = new Point(195, 420), Size = new Size(120, 35), ForeColor = Color.White };
            btnClose.Click += (s, e) => Close();

            this.Controls.AddRange(new Control[] { lblDetails, lblTotals, btnPrint, btnClose, lblTitle });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The message and Close come after base.OnLoad, so the form has already loaded when it
            // tells the user and closes.
            if (_order == null)
            {
                MessageBox.Show("لم يتم العثور على طلب التوصيل", "تنبيه", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Close();
            }
        }

        /// <summary>The order as a receipt in InvoicePrinter's print preview; DeliveryForm's "Print" uses it too.</summary>
        public void ShowPrintPreview()
        {
            // Precondition: the order must have been found, since _order! only silences the null
            // warning. The receipt number is the order number, and total and final amount are both
            // TotalAmount, so no discount appears.
            var sale = new Sale
            {
                SaleId = _order!.DeliveryOrderId,
                SaleDate = _order.OrderDate,
                PaymentMethod = _order.PaymentMethod,
                TotalAmount = _order.TotalAmount,
                FinalAmount = _order.TotalAmount
            };
            // Each part becomes a one-unit line whose price and subtotal are the same amount. An
            // order of 1000 with a fee of 150 prints lines of 1000.00 and 150.00.
            var items = new List<SaleItem>
            {
                new SaleItem { ProductName = "قيمة الطلب", Quantity = 1, UnitPrice = _order.OrderAmount, Subtotal = _order.OrderAmount },
                new SaleItem { ProductName = "رسوم التوصيل", Quantity = 1, UnitPrice = _order.DeliveryFee, Subtotal = _order.DeliveryFee }
            };
            // The cashier name comes from the logged-in user and is null if no one is logged in.
            // The customer name is passed for the receipt header.
            new InvoicePrinter(sale, items, InvoicePrinter.GetDefaultSettings(), AuthenticationService.CurrentUser?.FullName, _order.CustomerName).ShowPrintPreview();
        }
    }
}
