/*
 * A sale header: the selling user, an optional customer, date, total, discount, final amount,
 * payment method and notes.
 */
using System;

namespace FastFoodSystem.Models
{
    public class Sale
    {
        public int SaleId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Nullable, so a sale need not name a customer.
        /// </summary>
        public int? CustomerId { get; set; }
        public DateTime SaleDate { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// Set on its own; nothing here derives it from TotalAmount and Discount.
        /// </summary>
        public decimal FinalAmount { get; set; }
        public string PaymentMethod { get; set; }
        public string Notes { get; set; }
    }
}
