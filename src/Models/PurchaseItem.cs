/*
 * One purchased product line; Subtotal is a stored value and is not computed from Quantity and
 * UnitCost here.
 */
namespace FastFoodSystem.Models
{
    public class PurchaseItem
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitCost { get; set; }
        public decimal Subtotal { get; set; }
    }
}
