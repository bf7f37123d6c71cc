/*
 * A delivery_drivers row. IsActive false marks a driver soft-deleted by DeleteDriver, and
 * IsAvailable is a separate flag that GetAvailableDrivers also requires.
 */
using System;

namespace FastFoodSystem.Models
{
    public class DeliveryDriver
    {
        public int DriverId { get; set; }
        public string DriverName { get; set; }
        public string Phone { get; set; }
        public string VehicleType { get; set; }
        public string VehiclePlate { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsActive { get; set; }
        public DateTime JoinDate { get; set; }
    }
}
