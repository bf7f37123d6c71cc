/*
 * Reads the product categories that the POS and the product screen list, in id order, and adds,
 * renames and deletes them for the categories screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class CategoryRepository
    {
        public List<Category> GetAllCategories()
        {
            var list = new List<Category>();
            foreach (DataRow row in DatabaseHelper.ExecuteQuery("SELECT category_id, name_ar FROM categories ORDER BY category_id").Rows)
            {
                list.Add(new Category
                {
                    CategoryId = Convert.ToInt32(row["category_id"]),
                    NameAr = row["name_ar"].ToString()
                });
            }
            return list;
        }

        public void AddCategory(Category category)
        {
            DatabaseHelper.ExecuteNonQuery("INSERT INTO categories (name_ar) VALUES (@name)",
                new Dictionary<string, object> { { "@name", category.NameAr } });
        }

        /// <summary>
        /// Renames the category; its products keep pointing at it.
        /// </summary>
        public void UpdateCategory(Category category)
        {
            DatabaseHelper.ExecuteNonQuery("UPDATE categories SET name_ar = @name WHERE category_id = @id",
                new Dictionary<string, object> { { "@id", category.CategoryId }, { "@name", category.NameAr } });
        }

        /// <summary>
        /// Removes the row outright. The products foreign key is ON DELETE SET NULL, so the
        /// category's products stay, with no category, and the cached product list is dropped
        /// because it still holds the old category id.
        /// </summary>
        public void DeleteCategory(int categoryId)
        {
            DatabaseHelper.ExecuteNonQuery("DELETE FROM categories WHERE category_id = @id",
                new Dictionary<string, object> { { "@id", categoryId } });
            FastFoodSystem.BLL.Managers.CacheManager.InvalidateProducts();
        }
    }
}
