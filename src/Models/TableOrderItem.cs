using System;

namespace FastFoodSystem.Models
{
    public class TableOrderItem
    {
        public int TableOrderItemId { get; set; }
        public int TableOrderId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Subtotal { get; set; }
        public string Notes { get; set; }
        public DateTime AddedAt { get; set; }
        public bool IsServed { get; set; }
    }
}
