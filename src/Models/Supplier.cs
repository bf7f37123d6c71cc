/*
 * A supplier with name, phone, company name, balance and creation time.
 */
using System;

namespace FastFoodSystem.Models
{
    public class Supplier
    {
        public int SupplierId { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// A plain decimal; nothing in this class changes it.
        /// </summary>
        public decimal Balance { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
