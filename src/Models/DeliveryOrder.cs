/*
 * A delivery_orders row plus the driver name joined in on read, with display helpers. StatusText
 * and StatusColor switch on Status to give an Arabic label and an RGB colour; a status outside the
 * six listed members falls back to its member name and a grey.
 */
using System;
using System.Drawing;

namespace FastFoodSystem.Models
{
    public class DeliveryOrder
    {
        public int DeliveryOrderId { get; set; }
        /// <summary>
        /// Null when the order has no sale; the null is sent as SQL NULL on insert.
        /// </summary>
        public int? SaleId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhone { get; set; }
        public string DeliveryAddress { get; set; }
        public string Area { get; set; }
        public decimal OrderAmount { get; set; }
        public decimal DeliveryFee { get; set; }
        public decimal TotalAmount { get; set; }
        public DeliveryStatus Status { get; set; }
        public int? DriverId { get; set; }
        /// <summary>
        /// Not a column of delivery_orders: it is filled from the joined driver row and never
        /// written back.
        /// </summary>
        public string DriverName { get; set; }
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// Writes ignore this value; the repository stamps the time on the move to Delivered and
        /// clears it for any other status.
        /// </summary>
        public DateTime? DeliveryTime { get; set; }
        public string PaymentMethod { get; set; }
        public bool IsPaid { get; set; }
        public string Notes { get; set; }

        public string StatusText
        {
            get
            {
                switch (Status)
                {
                    case DeliveryStatus.Pending: return "طلب جديد";
                    case DeliveryStatus.Preparing: return "جاري التحضير";
                    case DeliveryStatus.Ready: return "جاهز للتوصيل";
                    case DeliveryStatus.OutForDelivery: return "في الطريق";
                    case DeliveryStatus.Delivered: return "تم التوصيل";
                    case DeliveryStatus.Cancelled: return "ملغي";
                    default: return Status.ToString();
                }
            }
        }

        public Color StatusColor
        {
            get
            {
                switch (Status)
                {
                    case DeliveryStatus.Pending: return Color.FromArgb(243, 156, 18);
                    case DeliveryStatus.Preparing: return Color.FromArgb(52, 152, 219);
                    case DeliveryStatus.Ready: return Color.FromArgb(155, 89, 182);
                    case DeliveryStatus.OutForDelivery: return Color.FromArgb(230, 126, 34);
                    case DeliveryStatus.Delivered: return Color.FromArgb(46, 204, 113);
                    case DeliveryStatus.Cancelled: return Color.FromArgb(231, 76, 60);
                    default: return Color.FromArgb(149, 165, 166);
                }
            }
        }

        /// <summary>
        /// Shows minutes on a 24-hour clock, so seconds are dropped.
        /// </summary>
        public string OrderDateDisplay => OrderDate.ToString("yyyy-MM-dd HH:mm");
    }
}
