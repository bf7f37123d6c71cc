/*
 * A customer's loyalty record with points, spending and visit totals, plus display text derived
 * from them.
 */
using System;

namespace FastFoodSystem.Models
{
    public class LoyaltyCustomer
    {
        public int LoyaltyCustomerId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhone { get; set; }
        public int TotalPoints { get; set; }
        public int UsedPoints { get; set; }
        public decimal TotalSpent { get; set; }
        public int VisitCount { get; set; }
        public DateTime JoinDate { get; set; }
        public DateTime? LastVisit { get; set; }
        public string MembershipLevel { get; set; }

        /// <summary>
        /// Points earned minus points used: 1500 total and 400 used leaves 1100, and the result
        /// goes negative if UsedPoints exceeds TotalPoints.
        /// </summary>
        public int AvailablePoints => TotalPoints - UsedPoints;

        /// <summary>
        /// N0 groups thousands with no decimals in the current culture, so 1100 shows as 1,100 in
        /// an English culture.
        /// </summary>
        public string PointsDisplay => $"{AvailablePoints:N0}";

        // A missing level is treated as Bronze, the same default LoyaltyRepository stores.
        public string LevelDisplay
        {
            get
            {
                string level = string.IsNullOrEmpty(MembershipLevel) ? "Bronze" : MembershipLevel;
                // Matching ignores case, so GOLD and gold give the same label; an unknown level is
                // shown as stored.
                switch (level.ToLowerInvariant())
                {
                    case "bronze": return "برونزي 🥉";
                    case "silver": return "فضي 🥈";
                    case "gold": return "ذهبي 🥇";
                    case "platinum": return "بلاتيني 💎";
                    default: return level;
                }
            }
        }
    }
}
