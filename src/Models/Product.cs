/*
 * A product with Arabic and English names, sale price and cost, stock count, barcode, image path
 * and active flag.
 */
namespace FastFoodSystem.Models
{
    public class Product
    {
        public int ProductId { get; set; }
        /// <summary>
        /// Nullable, because deleting a category leaves its products with no category.
        /// </summary>
        public int? CategoryId { get; set; }
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public decimal Price { get; set; }
        public decimal Cost { get; set; }
        public int StockQuantity { get; set; }
        public string Barcode { get; set; }
        public string ImagePath { get; set; }
        public bool IsActive { get; set; }
    }
}
