/*
 * A change to one product's stock, with the product's name beside its id, a quantity, reason, date
 * and notes.
 */
using System;

namespace FastFoodSystem.Models
{
    public class StockAdjustment
    {
        public int AdjustmentId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        /// <summary>
        /// A plain int with no range check here.
        /// </summary>
        public int Quantity { get; set; }
        public string Reason { get; set; }
        public DateTime AdjustmentDate { get; set; }
        public string Notes { get; set; }
    }
}
