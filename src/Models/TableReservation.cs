using System;

namespace FastFoodSystem.Models
{
    public class TableReservation
    {
        public int ReservationId { get; set; }
        public int TableId { get; set; }
        public string TableName { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhone { get; set; }
        public int NumberOfGuests { get; set; }
        public DateTime ReservationDate { get; set; }
        public TimeSpan ReservationTime { get; set; }
        public string Notes { get; set; }
        public bool IsConfirmed { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
