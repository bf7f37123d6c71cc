/*
 * Header of a purchase from a supplier by a user, with total, invoice number and notes; it has no
 * id or date.
 */
namespace FastFoodSystem.Models
{
    public class Purchase
    {
        public int SupplierId { get; set; }
        public int UserId { get; set; }
        public decimal TotalAmount { get; set; }
        public string InvoiceNumber { get; set; }
        public string Notes { get; set; }
    }
}
