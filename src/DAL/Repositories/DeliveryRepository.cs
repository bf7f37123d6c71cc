/*
 * Manages delivery orders, the drivers who carry them and the delivery areas with their fees. An
 * order's status is stored as the DeliveryStatus member name and parsed back on read; its driver
 * name is not stored but joined in from delivery_drivers. delivery_time is set only while an order
 * is Delivered: the move to Delivered stamps it with the local time and any other status clears it.
 * Drivers are never removed: DeleteDriver clears is_active, so old orders keep their driver's name,
 * and the driver lists filter on that flag. Areas are deleted outright, since orders keep the area
 * name as text; GetAllAreas lists inactive areas too, GetActiveAreas does not.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class DeliveryRepository
    {
        #region Delivery Orders

        /// <summary>
        /// Every order, cancelled ones included, newest first, with the driver's name joined in;
        /// an order without a driver gets a null DriverName.
        /// </summary>
        public List<DeliveryOrder> GetAllDeliveryOrders()
        {
            string query = @"
                SELECT o.*, d.driver_name
                FROM delivery_orders o
                LEFT JOIN delivery_drivers d ON o.driver_id = d.driver_id
                ORDER BY o.order_date DESC";
            return MapOrdersToList(DatabaseHelper.ExecuteQuery(query));
        }

        /// <summary>
        /// DriverName and DeliveryOrderId are not sent; an order added as Delivered gets the
        /// current local time as its delivery time.
        /// </summary>
        public void AddDeliveryOrder(DeliveryOrder order)
        {
            string query = @"
                INSERT INTO delivery_orders
                (sale_id, customer_name, customer_phone, delivery_address, area, order_amount, delivery_fee,
                 total_amount, status, driver_id, order_date, delivery_time, payment_method, is_paid, notes)
                VALUES (@sale, @name, @phone, @address, @area, @amount, @fee,
                        @total, @status, @driver, @date, @time, @payment, @paid, @notes)";

            var parameters = new Dictionary<string, object>
            {
                { "@sale", order.SaleId! },
                { "@name", order.CustomerName },
                { "@phone", order.CustomerPhone },
                { "@address", order.DeliveryAddress },
                { "@area", order.Area },
                { "@amount", order.OrderAmount },
                { "@fee", order.DeliveryFee },
                { "@total", order.TotalAmount },
                { "@status", order.Status.ToString() },
                { "@driver", order.DriverId! },
                { "@date", order.OrderDate },
                { "@time", order.Status == DeliveryStatus.Delivered ? (object)DateTime.Now : DBNull.Value },
                { "@payment", order.PaymentMethod },
                { "@paid", order.IsPaid },
                { "@notes", order.Notes }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Overwrites the editable columns from the object; sale_id and order_date are left as
        /// stored, and delivery_time follows the status as in UpdateDeliveryStatus.
        /// </summary>
        public void UpdateDeliveryOrder(DeliveryOrder order)
        {
            string query = @"
                UPDATE delivery_orders SET
                    customer_name = @name,
                    customer_phone = @phone,
                    delivery_address = @address,
                    area = @area,
                    order_amount = @amount,
                    delivery_fee = @fee,
                    total_amount = @total,
                    status = @status,
                    driver_id = @driver,
                    delivery_time = IF(@delivered, COALESCE(delivery_time, @now), NULL),
                    payment_method = @payment,
                    is_paid = @paid,
                    notes = @notes
                WHERE delivery_order_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", order.DeliveryOrderId },
                { "@name", order.CustomerName },
                { "@phone", order.CustomerPhone },
                { "@address", order.DeliveryAddress },
                { "@area", order.Area },
                { "@amount", order.OrderAmount },
                { "@fee", order.DeliveryFee },
                { "@total", order.TotalAmount },
                { "@status", order.Status.ToString() },
                { "@driver", order.DriverId! },
                { "@delivered", order.Status == DeliveryStatus.Delivered },
                { "@now", DateTime.Now },
                { "@payment", order.PaymentMethod },
                { "@paid", order.IsPaid },
                { "@notes", order.Notes }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// A move to Delivered stamps delivery_time with the local time; saving Delivered again
        /// keeps the first stamp, and any other status clears it.
        /// </summary>
        public void UpdateDeliveryStatus(int deliveryOrderId, DeliveryStatus status)
        {
            string query = @"
                UPDATE delivery_orders SET
                    status = @status,
                    delivery_time = IF(@delivered, COALESCE(delivery_time, @now), NULL)
                WHERE delivery_order_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", deliveryOrderId },
                { "@status", status.ToString() },
                { "@delivered", status == DeliveryStatus.Delivered },
                { "@now", DateTime.Now }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Gives the order its driver and sends it on its way (OutForDelivery), whatever its status
        /// was. The name is not stored: reads join it from the driver's row.
        /// </summary>
        public void AssignDriver(int deliveryOrderId, int driverId, string driverName)
        {
            string query = @"
                UPDATE delivery_orders SET
                    driver_id = @driver,
                    status = @status,
                    delivery_time = NULL
                WHERE delivery_order_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", deliveryOrderId },
                { "@driver", driverId },
                { "@status", DeliveryStatus.OutForDelivery.ToString() }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        private List<DeliveryOrder> MapOrdersToList(DataTable dt)
        {
            var list = new List<DeliveryOrder>();
            foreach (DataRow row in dt.Rows)
            {
                // NULL text columns come back as null, so "no driver" shows as null, not "".
                list.Add(new DeliveryOrder
                {
                    DeliveryOrderId = Convert.ToInt32(row["delivery_order_id"]),
                    SaleId = row["sale_id"] != DBNull.Value ? Convert.ToInt32(row["sale_id"]) : null,
                    CustomerName = row["customer_name"].ToString()!,
                    CustomerPhone = row["customer_phone"] != DBNull.Value ? row["customer_phone"].ToString() : null,
                    DeliveryAddress = row["delivery_address"] != DBNull.Value ? row["delivery_address"].ToString() : null,
                    Area = row["area"] != DBNull.Value ? row["area"].ToString() : null,
                    OrderAmount = Convert.ToDecimal(row["order_amount"]),
                    DeliveryFee = Convert.ToDecimal(row["delivery_fee"]),
                    TotalAmount = Convert.ToDecimal(row["total_amount"]),
                    Status = (DeliveryStatus)Enum.Parse(typeof(DeliveryStatus), row["status"].ToString()!),
                    DriverId = row["driver_id"] != DBNull.Value ? Convert.ToInt32(row["driver_id"]) : null,
                    DriverName = row["driver_name"] != DBNull.Value ? row["driver_name"].ToString() : null,
                    OrderDate = Convert.ToDateTime(row["order_date"]),
                    DeliveryTime = row["delivery_time"] != DBNull.Value ? Convert.ToDateTime(row["delivery_time"]) : null,
                    PaymentMethod = row["payment_method"] != DBNull.Value ? row["payment_method"].ToString() : null,
                    IsPaid = Convert.ToBoolean(row["is_paid"]),
                    Notes = row["notes"] != DBNull.Value ? row["notes"].ToString() : null
                });
            }
            return list;
        }

        #endregion

        #region Drivers

        /// <summary>
        /// Every driver not deleted, busy ones included.
        /// </summary>
        public List<DeliveryDriver> GetAllDrivers()
        {
            string query = "SELECT * FROM delivery_drivers WHERE is_active = 1 ORDER BY driver_name";
            return MapDriversToList(DatabaseHelper.ExecuteQuery(query));
        }

        public List<DeliveryDriver> GetAvailableDrivers()
        {
            string query = "SELECT * FROM delivery_drivers WHERE is_available = 1 AND is_active = 1 ORDER BY driver_name";
            return MapDriversToList(DatabaseHelper.ExecuteQuery(query));
        }

        /// <summary>
        /// Finds deleted drivers too; null only for an unknown id.
        /// </summary>
        public DeliveryDriver? GetDriverById(int driverId)
        {
            string query = "SELECT * FROM delivery_drivers WHERE driver_id = @id";
            var param = new Dictionary<string, object> { { "@id", driverId } };
            var list = MapDriversToList(DatabaseHelper.ExecuteQuery(query, param));
            return list.Count > 0 ? list[0] : null;
        }

        public void AddDriver(DeliveryDriver driver)
        {
            string query = @"
                INSERT INTO delivery_drivers (driver_name, phone, vehicle_type, vehicle_plate, is_available, is_active, join_date)
                VALUES (@name, @phone, @type, @plate, @available, @active, @join)";

            var parameters = new Dictionary<string, object>
            {
                { "@name", driver.DriverName },
                { "@phone", driver.Phone },
                { "@type", driver.VehicleType },
                { "@plate", driver.VehiclePlate },
                { "@available", driver.IsAvailable },
                { "@active", driver.IsActive },
                { "@join", driver.JoinDate }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Writes the details and availability; is_active and join_date are left untouched.
        /// </summary>
        public void UpdateDriver(DeliveryDriver driver)
        {
            string query = @"
                UPDATE delivery_drivers SET
                    driver_name = @name,
                    phone = @phone,
                    vehicle_type = @type,
                    vehicle_plate = @plate,
                    is_available = @available
                WHERE driver_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", driver.DriverId },
                { "@name", driver.DriverName },
                { "@phone", driver.Phone },
                { "@type", driver.VehicleType },
                { "@plate", driver.VehiclePlate },
                { "@available", driver.IsAvailable }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// A soft delete: the row stays for the orders that name the driver.
        /// </summary>
        public void DeleteDriver(int driverId)
        {
            string query = "UPDATE delivery_drivers SET is_active = 0 WHERE driver_id = @id";
            var param = new Dictionary<string, object> { { "@id", driverId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        private List<DeliveryDriver> MapDriversToList(DataTable dt)
        {
            var list = new List<DeliveryDriver>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new DeliveryDriver
                {
                    DriverId = Convert.ToInt32(row["driver_id"]),
                    DriverName = row["driver_name"].ToString()!,
                    Phone = row["phone"] != DBNull.Value ? row["phone"].ToString() : null,
                    VehicleType = row["vehicle_type"] != DBNull.Value ? row["vehicle_type"].ToString() : null,
                    VehiclePlate = row["vehicle_plate"] != DBNull.Value ? row["vehicle_plate"].ToString() : null,
                    IsAvailable = Convert.ToBoolean(row["is_available"]),
                    IsActive = Convert.ToBoolean(row["is_active"]),
                    JoinDate = Convert.ToDateTime(row["join_date"])
                });
            }
            return list;
        }

        #endregion

        #region Areas

        public List<DeliveryArea> GetAllAreas()
        {
            string query = "SELECT * FROM delivery_areas ORDER BY area_name";
            return MapAreasToList(DatabaseHelper.ExecuteQuery(query));
        }

        public List<DeliveryArea> GetActiveAreas()
        {
            string query = "SELECT * FROM delivery_areas WHERE is_active = 1 ORDER BY area_name";
            return MapAreasToList(DatabaseHelper.ExecuteQuery(query));
        }

        public void AddArea(DeliveryArea area)
        {
            string query = @"
                INSERT INTO delivery_areas (area_name, delivery_fee, estimated_minutes, is_active)
                VALUES (@name, @fee, @minutes, @active)";

            var parameters = new Dictionary<string, object>
            {
                { "@name", area.AreaName },
                { "@fee", area.DeliveryFee },
                { "@minutes", area.EstimatedMinutes },
                { "@active", area.IsActive }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Writes every column, is_active included, which is how an area is turned off and on.
        /// </summary>
        public void UpdateArea(DeliveryArea area)
        {
            string query = @"
                UPDATE delivery_areas SET
                    area_name = @name,
                    delivery_fee = @fee,
                    estimated_minutes = @minutes,
                    is_active = @active
                WHERE area_id = @id";

            var parameters = new Dictionary<string, object>
            {
                { "@id", area.AreaId },
                { "@name", area.AreaName },
                { "@fee", area.DeliveryFee },
                { "@minutes", area.EstimatedMinutes },
                { "@active", area.IsActive }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        public void DeleteArea(int areaId)
        {
            string query = "DELETE FROM delivery_areas WHERE area_id = @id";
            var param = new Dictionary<string, object> { { "@id", areaId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        private List<DeliveryArea> MapAreasToList(DataTable dt)
        {
            var list = new List<DeliveryArea>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new DeliveryArea
                {
                    AreaId = Convert.ToInt32(row["area_id"]),
                    AreaName = row["area_name"].ToString()!,
                    DeliveryFee = Convert.ToDecimal(row["delivery_fee"]),
                    EstimatedMinutes = Convert.ToInt32(row["estimated_minutes"]),
                    IsActive = Convert.ToBoolean(row["is_active"])
                });
            }
            return list;
        }

        #endregion
    }
}
