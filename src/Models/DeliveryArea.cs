/*
 * A delivery_areas row; UpdateArea writes IsActive, and GetActiveAreas returns only active areas.
 */
namespace FastFoodSystem.Models
{
    public class DeliveryArea
    {
        public int AreaId { get; set; }
        public string AreaName { get; set; }
        public decimal DeliveryFee { get; set; }
        public int EstimatedMinutes { get; set; }
        public bool IsActive { get; set; }
    }
}
