/*
 * An order at a restaurant table with customer name, guest count, start and optional end time,
 * total, status text, notes and its item lines.
 */
using System;
using System.Collections.Generic;

namespace FastFoodSystem.Models
{
    public class TableOrder
    {
        public int TableOrderId { get; set; }
        public int TableId { get; set; }
        /// <summary>
        /// Nullable, as is EndTime, so an order can exist with no sale and no end time.
        /// </summary>
        public int? SaleId { get; set; }
        public string CustomerName { get; set; }
        public int NumberOfGuests { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public decimal TotalAmount { get; set; }
        public string Status { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Starts as an empty list, so Items is not null unless a caller sets it to null.
        /// </summary>
        public List<TableOrderItem> Items { get; set; } = new List<TableOrderItem>();
    }
}
