/*
 * A product category row as CategoryRepository reads and writes it.
 */
namespace FastFoodSystem.Models
{
    public class Category
    {
        public int CategoryId { get; set; }
        public string NameAr { get; set; }
    }
}
