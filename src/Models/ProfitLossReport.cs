/*
 * Totals for a profit and loss report, from which NetProfit is worked out.
 */
namespace FastFoodSystem.Models
{
    public class ProfitLossReport
    {
        public decimal TotalSales { get; set; }
        public decimal TotalExpenses { get; set; }
        public decimal TotalCostOfGoods { get; set; }

        /// <summary>
        /// Recomputed on each read; for example, sales 1000, cost of goods 400 and expenses 150
        /// give 450.
        /// </summary>
        public decimal NetProfit => TotalSales - TotalCostOfGoods - TotalExpenses;
    }
}
