/*
 * One expense entry: what was spent, how much, when, under which category, with notes.
 */
using System;

namespace FastFoodSystem.Models
{
    public class Expense
    {
        public int ExpenseId { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public DateTime ExpenseDate { get; set; }
        public string Category { get; set; }
        public string Notes { get; set; }
    }
}
