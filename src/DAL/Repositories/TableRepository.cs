/*
 * Manages dining tables, their reservations and open table orders, and reports table counts and
 * today's takings. Tables are never removed: DeleteTable clears is_active, and every table read
 * filters on that flag, while reservation and order queries do not. A table's status is stored as
 * the enum member name and parsed back on read. An order starts with CreateTableOrder and gets
 * items from AddItemToTableOrder. CloseTableOrder finishes it with a total and sale id;
 * GetActiveTableOrder finds the newest Active order and GetTodaySalesFromTables sums closed ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FastFoodSystem.Models;

namespace FastFoodSystem.DAL.Repositories
{
    public class TableRepository
    {
        public List<RestaurantTable> GetAllTables()
        {
            string query = "SELECT * FROM tables WHERE is_active = 1 ORDER BY table_number";
            return MapTablesToList(DatabaseHelper.ExecuteQuery(query));
        }

        /// <summary>
        /// status.ToString() gives the enum member name, the same text AddTable and
        /// UpdateTableStatus store, so the filter matches only while the stored values and the enum
        /// names agree.
        /// </summary>
        public List<RestaurantTable> GetTablesByStatus(TableStatus status)
        {
            string query = "SELECT * FROM tables WHERE status = @status AND is_active = 1 ORDER BY table_number";
            var param = new Dictionary<string, object> { { "@status", status.ToString() } };
            return MapTablesToList(DatabaseHelper.ExecuteQuery(query, param));
        }

        /// <summary>
        /// Returns null both for an unknown id and for a deleted table, since deleted tables keep
        /// their row with is_active = 0.
        /// </summary>
        public RestaurantTable? GetTableById(int tableId)
        {
            string query = "SELECT * FROM tables WHERE table_id = @id AND is_active = 1";
            var param = new Dictionary<string, object> { { "@id", tableId } };
            DataTable dt = DatabaseHelper.ExecuteQuery(query, param);
            return dt.Rows.Count > 0 ? MapTableRow(dt.Rows[0]) : null;
        }

        /// <summary>
        /// A new table always starts active, with created_at taken from the database clock; TableId
        /// is not sent.
        /// </summary>
        public void AddTable(RestaurantTable table)
        {
            string query = @"
                INSERT INTO tables (table_number, name, capacity, status, location, notes, is_active, created_at)
                VALUES (@num, @name, @cap, @status, @loc, @notes, 1, NOW())";
            
            var parameters = new Dictionary<string, object>
            {
                { "@num", table.TableNumber },
                { "@name", table.Name },
                { "@cap", table.Capacity },
                { "@status", table.Status.ToString() },
                { "@loc", table.Location! },
                { "@notes", table.Notes! }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Overwrites every editable column from the object as given, including occupied_since and
        /// current_order_id; is_active and created_at are left untouched.
        /// </summary>
        public void UpdateTable(RestaurantTable table)
        {
            string query = @"
                UPDATE tables SET
                    table_number = @num,
                    name = @name,
                    capacity = @cap,
                    status = @status,
                    location = @loc,
                    notes = @notes,
                    occupied_since = @occ,
                    current_order_id = @order
                WHERE table_id = @id";
            
            var parameters = new Dictionary<string, object>
            {
                { "@id", table.TableId },
                { "@num", table.TableNumber },
                { "@name", table.Name },
                { "@cap", table.Capacity },
                { "@status", table.Status.ToString() },
                { "@loc", table.Location! },
                { "@notes", table.Notes! },
                { "@occ", table.OccupiedSince! },
                { "@order", table.CurrentOrderId! }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Ties the occupancy fields to the status: only Occupied stamps occupied_since with the
        /// local time, and any other status clears it. The order id is stored when given and
        /// cleared otherwise, so UpdateTableStatus(5, TableStatus.Available) frees table 5 by
        /// nulling both fields.
        /// </summary>
        public void UpdateTableStatus(int tableId, TableStatus status, int? orderId = null)
        {
            string query = @"
                UPDATE tables SET
                    status = @status,
                    occupied_since = @occ,
                    current_order_id = @order
                WHERE table_id = @id";
            
            var parameters = new Dictionary<string, object>
            {
                { "@id", tableId },
                { "@status", status.ToString() },
                { "@occ", status == TableStatus.Occupied ? (object)DateTime.Now : DBNull.Value },
                { "@order", orderId.HasValue ? (object)orderId.Value : DBNull.Value }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// A soft delete: the row stays, so reservation queries that join on it still find their
        /// table, but it disappears from every table read here.
        /// </summary>
        public void DeleteTable(int tableId)
        {
            string query = "UPDATE tables SET is_active = 0 WHERE table_id = @id";
            var param = new Dictionary<string, object> { { "@id", tableId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        private List<RestaurantTable> MapTablesToList(DataTable dt)
        {
            var list = new List<RestaurantTable>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(MapTableRow(row));
            }
            return list;
        }

        /// <summary>
        /// Enum.Parse throws on status text that is not a TableStatus member name, so one such row
        /// fails the whole list. A NULL location or notes comes back as an empty string rather than
        /// null, because the value is DBNull, which is not null and prints as empty.
        /// </summary>
        private RestaurantTable MapTableRow(DataRow row)
        {
            return new RestaurantTable
            {
                TableId = Convert.ToInt32(row["table_id"]),
                TableNumber = row["table_number"].ToString()!,
                Name = row["name"].ToString()!,
                Capacity = Convert.ToInt32(row["capacity"]),
                Status = (TableStatus)Enum.Parse(typeof(TableStatus), row["status"].ToString()!),
                Location = row["location"]?.ToString(),
                Notes = row["notes"]?.ToString(),
                OccupiedSince = row["occupied_since"] != DBNull.Value ? Convert.ToDateTime(row["occupied_since"]) : null,
                CurrentOrderId = row["current_order_id"] != DBNull.Value ? Convert.ToInt32(row["current_order_id"]) : null,
                IsActive = Convert.ToBoolean(row["is_active"]),
                CreatedAt = Convert.ToDateTime(row["created_at"])
            };
        }

        #region Reservations

        /// <summary>
        /// Lists reservations on or after the given date, defaulting to today, with the table name
        /// joined in and sorted by date and then time. Reservations on inactive tables still
        /// appear, because the join does not check is_active.
        /// </summary>
        public List<TableReservation> GetAllReservations(DateTime? date = null)
        {
            string query = @"
                SELECT r.*, t.name as table_name 
                FROM table_reservations r
                JOIN tables t ON r.table_id = t.table_id
                WHERE r.reservation_date >= @date
                ORDER BY r.reservation_date, r.reservation_time";
            
            var param = new Dictionary<string, object> { { "@date", date ?? DateTime.Today } };
            return MapReservationsToList(DatabaseHelper.ExecuteQuery(query, param));
        }

        /// <summary>
        /// Has the same shape as GetAllReservations but covers one table and uses the database
        /// server's current date instead of the local clock.
        /// </summary>
        public List<TableReservation> GetReservationsByTable(int tableId)
        {
            string query = @"
                SELECT r.*, t.name as table_name 
                FROM table_reservations r
                JOIN tables t ON r.table_id = t.table_id
                WHERE r.table_id = @tableId AND r.reservation_date >= CURDATE()
                ORDER BY r.reservation_date, r.reservation_time";
            var param = new Dictionary<string, object> { { "@tableId", tableId } };
            return MapReservationsToList(DatabaseHelper.ExecuteQuery(query, param));
        }

        /// <summary>
        /// A new reservation always starts unconfirmed; ConfirmReservation sets the flag later.
        /// </summary>
        public void AddReservation(TableReservation reservation)
        {
            string query = @"
                INSERT INTO table_reservations 
                (table_id, customer_name, customer_phone, number_of_guests, reservation_date, reservation_time, notes, is_confirmed, created_at)
                VALUES (@table, @name, @phone, @guests, @date, @time, @notes, 0, NOW())";
            
            var parameters = new Dictionary<string, object>
            {
                { "@table", reservation.TableId },
                { "@name", reservation.CustomerName },
                { "@phone", reservation.CustomerPhone },
                { "@guests", reservation.NumberOfGuests },
                { "@date", reservation.ReservationDate },
                { "@time", reservation.ReservationTime },
                { "@notes", reservation.Notes! }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        public void ConfirmReservation(int reservationId)
        {
            string query = "UPDATE table_reservations SET is_confirmed = 1 WHERE reservation_id = @id";
            var param = new Dictionary<string, object> { { "@id", reservationId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        /// <summary>
        /// Cancelling deletes the reservation row rather than flagging it, so it drops out of both
        /// reservation lists.
        /// </summary>
        public void CancelReservation(int reservationId)
        {
            string query = "DELETE FROM table_reservations WHERE reservation_id = @id";
            var param = new Dictionary<string, object> { { "@id", reservationId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        /// <summary>
        /// table_name exists only in the joined queries, so the mapper checks for the column first.
        /// The reservation time is read through its text form, such as "19:30:00", and parsed back
        /// into a TimeSpan.
        /// </summary>
        private List<TableReservation> MapReservationsToList(DataTable dt)
        {
            var list = new List<TableReservation>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new TableReservation
                {
                    ReservationId = Convert.ToInt32(row["reservation_id"]),
                    TableId = Convert.ToInt32(row["table_id"]),
                    TableName = row.Table.Columns.Contains("table_name") ? row["table_name"]?.ToString() : null,
                    CustomerName = row["customer_name"].ToString()!,
                    CustomerPhone = row["customer_phone"].ToString()!,
                    NumberOfGuests = Convert.ToInt32(row["number_of_guests"]),
                    ReservationDate = Convert.ToDateTime(row["reservation_date"]),
                    ReservationTime = TimeSpan.Parse(row["reservation_time"].ToString()!),
                    Notes = row["notes"]?.ToString(),
                    IsConfirmed = Convert.ToBoolean(row["is_confirmed"]),
                    CreatedAt = Convert.ToDateTime(row["created_at"])
                });
            }
            return list;
        }

        #endregion

        #region Table Orders (POS Integration)

        /// <summary>
        /// The insert and SELECT LAST_INSERT_ID() run as one command on one connection, so the
        /// scalar returned is the id generated by this insert. Every new order starts Active, with
        /// start_time from the database clock.
        /// </summary>
        public int CreateTableOrder(TableOrder order)
        {
            string query = @"
                INSERT INTO table_orders 
                (table_id, customer_name, number_of_guests, start_time, status, notes)
                VALUES (@table, @name, @guests, NOW(), 'Active', @notes);
                SELECT LAST_INSERT_ID();";
            
            var parameters = new Dictionary<string, object>
            {
                { "@table", order.TableId },
                { "@name", order.CustomerName },
                { "@guests", order.NumberOfGuests },
                { "@notes", order.Notes! }
            };
            return Convert.ToInt32(DatabaseHelper.ExecuteScalar(query, parameters));
        }

        /// <summary>
        /// The subtotal is stored as the item carries it and is not recalculated here from quantity
        /// and unit price. Items start unserved and are stamped with the database time, which
        /// GetTableOrderItems uses to order them.
        /// </summary>
        public void AddItemToTableOrder(int tableOrderId, TableOrderItem item)
        {
            string query = @"
                INSERT INTO table_order_items 
                (table_order_id, product_id, product_name, quantity, unit_price, subtotal, notes, added_at, is_served)
                VALUES (@order, @prod, @name, @qty, @price, @sub, @notes, NOW(), 0)";
            
            var parameters = new Dictionary<string, object>
            {
                { "@order", tableOrderId },
                { "@prod", item.ProductId },
                { "@name", item.ProductName },
                { "@qty", item.Quantity },
                { "@price", item.UnitPrice },
                { "@sub", item.Subtotal },
                { "@notes", item.Notes! }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// Uses item_id, the same key GetTableOrderItems maps into TableOrderItemId.
        /// </summary>
        public void MarkItemAsServed(int itemId)
        {
            string query = "UPDATE table_order_items SET is_served = 1 WHERE item_id = @id";
            var param = new Dictionary<string, object> { { "@id", itemId } };
            DatabaseHelper.ExecuteNonQuery(query, param);
        }

        /// <summary>
        /// Closing ends the Active state, so GetActiveTableOrder stops returning the order and
        /// GetTodaySalesFromTables starts counting it. The table's own status is not changed here;
        /// UpdateTableStatus does that.
        /// </summary>
        public void CloseTableOrder(int tableOrderId, decimal totalAmount, int saleId)
        {
            string query = @"
                UPDATE table_orders SET
                    end_time = NOW(),
                    total_amount = @total,
                    sale_id = @sale,
                    status = 'Closed'
                WHERE table_order_id = @id";
            
            var parameters = new Dictionary<string, object>
            {
                { "@id", tableOrderId },
                { "@total", totalAmount },
                { "@sale", saleId }
            };
            DatabaseHelper.ExecuteNonQuery(query, parameters);
        }

        /// <summary>
        /// If more than one order for the table is still Active, the newest by start_time wins. The
        /// order is returned with its items already loaded by a second query.
        /// </summary>
        public TableOrder? GetActiveTableOrder(int tableId)
        {
            string query = @"
                SELECT * FROM table_orders 
                WHERE table_id = @table AND status = 'Active'
                ORDER BY start_time DESC
                LIMIT 1";
            var param = new Dictionary<string, object> { { "@table", tableId } };
            DataTable dt = DatabaseHelper.ExecuteQuery(query, param);
            
            if (dt.Rows.Count == 0) return null;
            
            DataRow row = dt.Rows[0];
            // A NULL sale id or end time maps to null, as it is for an order that has not been
            // closed.
            var order = new TableOrder
            {
                TableOrderId = Convert.ToInt32(row["table_order_id"]),
                TableId = Convert.ToInt32(row["table_id"]),
                SaleId = row["sale_id"] != DBNull.Value ? Convert.ToInt32(row["sale_id"]) : null,
                CustomerName = row["customer_name"].ToString()!,
                NumberOfGuests = Convert.ToInt32(row["number_of_guests"]),
                StartTime = Convert.ToDateTime(row["start_time"]),
                EndTime = row["end_time"] != DBNull.Value ? Convert.ToDateTime(row["end_time"]) : null,
                TotalAmount = Convert.ToDecimal(row["total_amount"]),
                Status = row["status"].ToString()!,
                Notes = row["notes"]?.ToString()
            };
            order.Items = GetTableOrderItems(order.TableOrderId);
            return order;
        }

        public List<TableOrderItem> GetTableOrderItems(int tableOrderId)
        {
            string query = "SELECT * FROM table_order_items WHERE table_order_id = @id ORDER BY added_at";
            var param = new Dictionary<string, object> { { "@id", tableOrderId } };
            DataTable dt = DatabaseHelper.ExecuteQuery(query, param);
            
            var list = new List<TableOrderItem>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new TableOrderItem
                {
                    TableOrderItemId = Convert.ToInt32(row["item_id"]),
                    TableOrderId = Convert.ToInt32(row["table_order_id"]),
                    ProductId = Convert.ToInt32(row["product_id"]),
                    ProductName = row["product_name"].ToString()!,
                    Quantity = Convert.ToInt32(row["quantity"]),
                    UnitPrice = Convert.ToDecimal(row["unit_price"]),
                    Subtotal = Convert.ToDecimal(row["subtotal"]),
                    Notes = row["notes"]?.ToString(),
                    AddedAt = Convert.ToDateTime(row["added_at"]),
                    IsServed = Convert.ToBoolean(row["is_served"])
                });
            }
            return list;
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Returns zeros when no row comes back, and COALESCE turns the NULL sums of an empty table
        /// into 0. A table whose status is none of the three named ones counts only in Total. With
        /// 10 tables of which 4 are available, 3 occupied and 2 reserved, the remaining 1 shows up
        /// only in Total.
        /// </summary>
        public (int Total, int Available, int Occupied, int Reserved) GetTableStatistics()
        {
            string query = @"
                SELECT 
                    COUNT(*) as total,
                    COALESCE(SUM(CASE WHEN status = 'Available' THEN 1 ELSE 0 END), 0) as available,
                    COALESCE(SUM(CASE WHEN status = 'Occupied' THEN 1 ELSE 0 END), 0) as occupied,
                    COALESCE(SUM(CASE WHEN status = 'Reserved' THEN 1 ELSE 0 END), 0) as reserved
                FROM tables WHERE is_active = 1";
            
            DataTable dt = DatabaseHelper.ExecuteQuery(query);
            if (dt == null || dt.Rows.Count == 0)
                return (0, 0, 0, 0);
                
            DataRow row = dt.Rows[0];
            return (
                Total: row["total"] == DBNull.Value ? 0 : Convert.ToInt32(row["total"]),
                Available: row["available"] == DBNull.Value ? 0 : Convert.ToInt32(row["available"]),
                Occupied: row["occupied"] == DBNull.Value ? 0 : Convert.ToInt32(row["occupied"]),
                Reserved: row["reserved"] == DBNull.Value ? 0 : Convert.ToInt32(row["reserved"])
            );
        }

        /// <summary>
        /// Sums closed orders by the day they started, not the day they closed. An order opened at
        /// 23:50 yesterday and closed at 00:20 today counts for yesterday and is left out here.
        /// IFNULL makes a day with no closed orders return 0.
        /// </summary>
        public decimal GetTodaySalesFromTables()
        {
            string query = @"
                SELECT IFNULL(SUM(total_amount), 0) 
                FROM table_orders 
                WHERE DATE(start_time) = CURDATE() AND status = 'Closed'";
            return Convert.ToDecimal(DatabaseHelper.ExecuteScalar(query));
        }

        #endregion
    }
}
