/*
 * A loyalty reward priced in points, with text helpers for its cost and its discount.
 */
using System;

namespace FastFoodSystem.Models
{
    public class LoyaltyReward
    {
        public int RewardId { get; set; }
        public string RewardName { get; set; }
        public string Description { get; set; }
        public int PointsRequired { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercentage { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedAt { get; set; }

        public string PointsDisplay => $"{PointsRequired:N0} نقطة";

        /// <summary>
        /// A percentage above zero wins over the fixed amount: 12.5 shows as 12.5% and 10 as 10%;
        /// otherwise the amount shows with two decimals.
        /// </summary>
        public string DiscountDisplay => DiscountPercentage > 0
            ? $"{DiscountPercentage:0.##}%"
            : $"{DiscountAmount:N2} دج";
    }
}
