/*
 * One supplier statement line with date, type, reference, debit, credit and notes.
 */
using System;

namespace FastFoodSystem.Models
{
    public class SupplierStatementItem
    {
        public DateTime Date { get; set; }
        public string Type { get; set; }
        public string Reference { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        /// <summary>
        /// Stored as given; it is not computed from Debit and Credit here.
        /// </summary>
        public decimal Balance { get; set; }
        public string Notes { get; set; }
    }
}
