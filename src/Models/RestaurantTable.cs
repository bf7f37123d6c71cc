/*
 * A dining table with its number, name, capacity, location and notes, its current status, when it
 * became occupied and the order on it. StatusColor and StatusDisplay are read-only and derive a
 * color and an Arabic label from Status each time they are read, so they change as soon as Status
 * is set.
 */
using System;
using System.Drawing;

namespace FastFoodSystem.Models
{
    public class RestaurantTable
    {
        public int TableId { get; set; }
        public string TableNumber { get; set; }
        public string Name { get; set; }
        public int Capacity { get; set; }
        public TableStatus Status { get; set; }
        public string Location { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Both nullable, so a table can have no occupation time and no current order.
        /// </summary>
        public DateTime? OccupiedSince { get; set; }
        public int? CurrentOrderId { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedAt { get; set; }

        public Color StatusColor
        {
            get
            {
                // Each of the four named statuses has its own fixed RGB color; any other
                // TableStatus value gets one shared default color.
                switch (Status)
                {
                    case TableStatus.Available: return Color.FromArgb(46, 204, 113);
                    case TableStatus.Occupied: return Color.FromArgb(231, 76, 60);
                    case TableStatus.Reserved: return Color.FromArgb(243, 156, 18);
                    case TableStatus.Cleaning: return Color.FromArgb(52, 152, 219);
                    default: return Color.FromArgb(149, 165, 166);
                }
            }
        }

        public string StatusDisplay
        {
            get
            {
                // The same four statuses get Arabic labels; any other value shows its enum member
                // name, or its number if it is not a defined member.
                switch (Status)
                {
                    case TableStatus.Available: return "متاحة";
                    case TableStatus.Occupied: return "مشغولة";
                    case TableStatus.Reserved: return "محجوزة";
                    case TableStatus.Cleaning: return "قيد التنظيف";
                    default: return Status.ToString();
                }
            }
        }
    }
}
