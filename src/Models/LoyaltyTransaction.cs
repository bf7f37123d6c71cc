/*
 * One entry in a loyalty customer's points history, optionally tied to a sale, with display
 * strings for its type and its signed points.
 */
using System;

namespace FastFoodSystem.Models
{
    public class LoyaltyTransaction
    {
        public int TransactionId { get; set; }
        public int LoyaltyCustomerId { get; set; }
        /// <summary>
        /// Nullable, so a points entry can exist without any sale behind it.
        /// </summary>
        public int? SaleId { get; set; }
        public string TransactionType { get; set; }
        public int Points { get; set; }
        public string Description { get; set; }
        public DateTime TransactionDate { get; set; }

        public string TransactionTypeDisplay
        {
            get
            {
                // Earned and Redeemed get Arabic labels; any other type, null included, falls to
                // default and is shown exactly as stored.
                switch (TransactionType)
                {
                    case "Earned": return "إضافة نقاط";
                    case "Redeemed": return "استبدال نقاط";
                    default: return TransactionType;
                }
            }
        }

        // Redeemed rows are stored with negative points, so only positive values need a sign.
        public string PointsDisplay => Points > 0 ? $"+{Points:N0}" : $"{Points:N0}";
    }
}
