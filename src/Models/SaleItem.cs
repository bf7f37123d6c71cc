/*
 * One line of a sale; ProductName and Subtotal are stored values, not looked up or computed here.
 */
namespace FastFoodSystem.Models
{
    public class SaleItem
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Subtotal { get; set; }
    }
}
