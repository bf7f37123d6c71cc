namespace FastFoodSystem.Models
{
    public enum DeliveryStatus
    {
        Pending = 0,     // طلب جديد - Order Placed
        Preparing = 1,   // جاري التحضير - Preparing  
        Ready = 2,       // جاهز للتوصيل - Ready
        OutForDelivery = 3, // في الطريق - Out for Delivery
        Delivered = 4,   // تم التوصيل - Delivered
        Cancelled = 5    // ملغي - Cancelled
    }

    public enum TableStatus
    {
        Available = 0,  // متاحة
        Occupied = 1,   // مشغولة
        Reserved = 2,   // محجوزة
        Cleaning = 3    // قيد التنظيف
    }
}
