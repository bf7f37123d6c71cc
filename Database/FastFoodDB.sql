-- FastFoodSystem database schema
-- Run as root with no database selected. Safe to run more than once.

SET NAMES utf8mb4;

CREATE DATABASE IF NOT EXISTS fastfood_db CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
USE fastfood_db;

-- ============================================================
-- Users and permissions
-- ============================================================

CREATE TABLE IF NOT EXISTS users (
    user_id INT AUTO_INCREMENT PRIMARY KEY,
    username VARCHAR(50) NOT NULL,
    password_hash VARCHAR(255) NOT NULL,
    full_name VARCHAR(100),
    role VARCHAR(50) NOT NULL DEFAULT 'Cashier',
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    barcode VARCHAR(50) DEFAULT NULL,
    created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UNIQUE KEY uq_users_username (username),
    KEY ix_users_barcode (barcode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- Same definition as PermissionRepository.EnsureTableExists (it seeds the default roles itself)
CREATE TABLE IF NOT EXISTS role_permissions (
    role_name VARCHAR(50) NOT NULL,
    permission_key VARCHAR(50) NOT NULL,
    PRIMARY KEY (role_name, permission_key)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- Key/value settings (SettingsRepository upserts with ON DUPLICATE KEY, so setting_key is the key)
CREATE TABLE IF NOT EXISTS settings (
    setting_key VARCHAR(100) NOT NULL PRIMARY KEY,
    setting_value TEXT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Customers, categories, products
-- ============================================================

CREATE TABLE IF NOT EXISTS customers (
    customer_id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    phone VARCHAR(20),
    address VARCHAR(255),
    balance DECIMAL(10,2) NOT NULL DEFAULT 0,
    points INT NOT NULL DEFAULT 0,
    KEY ix_customers_phone (phone)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS categories (
    category_id INT AUTO_INCREMENT PRIMARY KEY,
    name_ar VARCHAR(100) NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS products (
    product_id INT AUTO_INCREMENT PRIMARY KEY,
    category_id INT NULL,
    name_ar VARCHAR(150) NOT NULL,
    name_en VARCHAR(150),
    price DECIMAL(10,2) NOT NULL DEFAULT 0,
    cost DECIMAL(10,2) NOT NULL DEFAULT 0,
    stock_quantity INT NOT NULL DEFAULT 0,
    barcode VARCHAR(50),
    image_path VARCHAR(500),
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY ix_products_barcode (barcode),
    CONSTRAINT fk_products_category FOREIGN KEY (category_id) REFERENCES categories(category_id) ON DELETE SET NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Sales
-- ============================================================

CREATE TABLE IF NOT EXISTS sales (
    sale_id INT AUTO_INCREMENT PRIMARY KEY,
    user_id INT NOT NULL,
    customer_id INT NULL,
    sale_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    total_amount DECIMAL(10,2) NOT NULL DEFAULT 0,
    discount DECIMAL(10,2) NOT NULL DEFAULT 0,
    final_amount DECIMAL(10,2) NOT NULL DEFAULT 0,
    payment_method VARCHAR(50) DEFAULT 'Cash',
    notes TEXT,
    KEY ix_sales_sale_date (sale_date),
    CONSTRAINT fk_sales_user FOREIGN KEY (user_id) REFERENCES users(user_id),
    CONSTRAINT fk_sales_customer FOREIGN KEY (customer_id) REFERENCES customers(customer_id) ON DELETE SET NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS sale_items (
    sale_item_id INT AUTO_INCREMENT PRIMARY KEY,
    sale_id INT NOT NULL,
    product_id INT NOT NULL,
    quantity INT NOT NULL DEFAULT 1,
    unit_price DECIMAL(10,2) NOT NULL DEFAULT 0,
    subtotal DECIMAL(10,2) NOT NULL DEFAULT 0,
    CONSTRAINT fk_sale_items_sale FOREIGN KEY (sale_id) REFERENCES sales(sale_id) ON DELETE CASCADE,
    CONSTRAINT fk_sale_items_product FOREIGN KEY (product_id) REFERENCES products(product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Expenses, suppliers, purchases, stock adjustments
-- (same definitions as the repositories create, so both agree)
-- ============================================================

-- ExpenseRepository.EnsureTableExists
CREATE TABLE IF NOT EXISTS expenses (
    expense_id INT AUTO_INCREMENT PRIMARY KEY,
    description VARCHAR(255) NOT NULL,
    amount DECIMAL(10, 2) NOT NULL,
    expense_date DATETIME NOT NULL,
    category VARCHAR(100),
    notes TEXT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- SupplierRepository.GetAllSuppliers
CREATE TABLE IF NOT EXISTS suppliers (
    supplier_id INT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(100) NOT NULL,
    phone VARCHAR(20),
    company_name VARCHAR(100),
    balance DECIMAL(10,2) DEFAULT 0,
    created_at DATETIME DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- PurchaseRepository.CreateTables
CREATE TABLE IF NOT EXISTS purchases (
    purchase_id INT AUTO_INCREMENT PRIMARY KEY,
    supplier_id INT,
    user_id INT,
    purchase_date DATETIME DEFAULT CURRENT_TIMESTAMP,
    total_amount DECIMAL(10,2),
    invoice_number VARCHAR(50),
    notes TEXT,
    FOREIGN KEY (supplier_id) REFERENCES suppliers(supplier_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS purchase_items (
    purchase_item_id INT AUTO_INCREMENT PRIMARY KEY,
    purchase_id INT,
    product_id INT,
    quantity INT,
    unit_cost DECIMAL(10,2),
    subtotal DECIMAL(10,2),
    FOREIGN KEY (purchase_id) REFERENCES purchases(purchase_id),
    FOREIGN KEY (product_id) REFERENCES products(product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- StockAdjustmentRepository.EnsureTableExists
CREATE TABLE IF NOT EXISTS stock_adjustments (
    adjustment_id INT AUTO_INCREMENT PRIMARY KEY,
    product_id INT NOT NULL,
    quantity INT NOT NULL,
    reason VARCHAR(100),
    adjustment_date DATETIME NOT NULL,
    notes TEXT,
    FOREIGN KEY (product_id) REFERENCES products(product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Dining tables (TableRepository)
-- status holds the TableStatus member name: Available, Occupied, Reserved, Cleaning
-- ============================================================

CREATE TABLE IF NOT EXISTS tables (
    table_id INT AUTO_INCREMENT PRIMARY KEY,
    table_number VARCHAR(20) NOT NULL,
    name VARCHAR(100) NOT NULL DEFAULT '',
    capacity INT NOT NULL DEFAULT 4,
    status VARCHAR(20) NOT NULL DEFAULT 'Available',
    location VARCHAR(100),
    notes TEXT,
    occupied_since DATETIME NULL,
    current_order_id INT NULL,
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY ix_tables_status (status)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS table_reservations (
    reservation_id INT AUTO_INCREMENT PRIMARY KEY,
    table_id INT NOT NULL,
    customer_name VARCHAR(100) NOT NULL,
    customer_phone VARCHAR(20),
    number_of_guests INT NOT NULL DEFAULT 1,
    reservation_date DATE NOT NULL,
    reservation_time TIME NOT NULL,
    notes TEXT,
    is_confirmed TINYINT(1) NOT NULL DEFAULT 0,
    created_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY ix_reservations_date (reservation_date, reservation_time),
    CONSTRAINT fk_reservations_table FOREIGN KEY (table_id) REFERENCES tables(table_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- status: Active or Closed
CREATE TABLE IF NOT EXISTS table_orders (
    table_order_id INT AUTO_INCREMENT PRIMARY KEY,
    table_id INT NOT NULL,
    sale_id INT NULL,
    customer_name VARCHAR(100),
    number_of_guests INT NOT NULL DEFAULT 1,
    start_time DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    end_time DATETIME NULL,
    total_amount DECIMAL(10,2) NOT NULL DEFAULT 0,
    status VARCHAR(20) NOT NULL DEFAULT 'Active',
    notes TEXT,
    KEY ix_table_orders_table_status (table_id, status),
    CONSTRAINT fk_table_orders_table FOREIGN KEY (table_id) REFERENCES tables(table_id),
    CONSTRAINT fk_table_orders_sale FOREIGN KEY (sale_id) REFERENCES sales(sale_id) ON DELETE SET NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS table_order_items (
    item_id INT AUTO_INCREMENT PRIMARY KEY,
    table_order_id INT NOT NULL,
    product_id INT NOT NULL,
    product_name VARCHAR(150),
    quantity INT NOT NULL DEFAULT 1,
    unit_price DECIMAL(10,2) NOT NULL DEFAULT 0,
    subtotal DECIMAL(10,2) NOT NULL DEFAULT 0,
    notes TEXT,
    added_at DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    is_served TINYINT(1) NOT NULL DEFAULT 0,
    CONSTRAINT fk_table_order_items_order FOREIGN KEY (table_order_id) REFERENCES table_orders(table_order_id) ON DELETE CASCADE,
    CONSTRAINT fk_table_order_items_product FOREIGN KEY (product_id) REFERENCES products(product_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Loyalty programme (LoyaltyRepository, PascalCase names as the code spells them)
-- CustomerId is 0 for members not linked to a customers row, so it has no foreign key.
-- MembershipLevel: Bronze, Silver, Gold, Platinum. TransactionType: Earned, Redeemed.
-- ============================================================

CREATE TABLE IF NOT EXISTS LoyaltyCustomers (
    LoyaltyCustomerId INT AUTO_INCREMENT PRIMARY KEY,
    CustomerId INT NOT NULL DEFAULT 0,
    CustomerName VARCHAR(100),
    CustomerPhone VARCHAR(20),
    TotalPoints INT NOT NULL DEFAULT 0,
    UsedPoints INT NOT NULL DEFAULT 0,
    TotalSpent DECIMAL(10,2) NOT NULL DEFAULT 0,
    VisitCount INT NOT NULL DEFAULT 0,
    JoinDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastVisit DATETIME NULL,
    MembershipLevel VARCHAR(20) DEFAULT 'Bronze',
    KEY ix_loyalty_customers_phone (CustomerPhone)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS LoyaltyTransactions (
    TransactionId INT AUTO_INCREMENT PRIMARY KEY,
    LoyaltyCustomerId INT NOT NULL,
    SaleId INT NULL,
    TransactionType VARCHAR(20) NOT NULL DEFAULT 'Earned',
    Points INT NOT NULL DEFAULT 0,
    Description VARCHAR(255),
    TransactionDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY ix_loyalty_tx_customer_date (LoyaltyCustomerId, TransactionDate),
    CONSTRAINT fk_loyalty_tx_customer FOREIGN KEY (LoyaltyCustomerId) REFERENCES LoyaltyCustomers(LoyaltyCustomerId) ON DELETE CASCADE,
    CONSTRAINT fk_loyalty_tx_sale FOREIGN KEY (SaleId) REFERENCES sales(sale_id) ON DELETE SET NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS LoyaltyRewards (
    RewardId INT AUTO_INCREMENT PRIMARY KEY,
    RewardName VARCHAR(100) NOT NULL,
    Description VARCHAR(255) DEFAULT '',
    PointsRequired INT NOT NULL DEFAULT 0,
    DiscountAmount DECIMAL(10,2) NOT NULL DEFAULT 0,
    DiscountPercentage DECIMAL(5,2) NOT NULL DEFAULT 0,
    IsActive TINYINT(1) NOT NULL DEFAULT 1,
    CreatedAt DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- ============================================================
-- Seed data (INSERT IGNORE keeps re-runs harmless)
-- ============================================================

-- Default administrator, password admin123 (bcrypt)
INSERT IGNORE INTO users (user_id, username, password_hash, full_name, role, is_active)
VALUES (1, 'admin', '$2b$12$DKDDprY3C8yFxQLD7SdGhuy73uJRetbcjhTrMcf3LXQa2FJbBq1C.', 'مدير النظام', 'Admin', 1);

-- Cash customer, used by the POS as customer id 1
INSERT IGNORE INTO customers (customer_id, name, phone, address, balance, points)
VALUES (1, 'عميل نقدي', '', '', 0, 0);

-- ============================================================
-- Delivery (DeliveryRepository)
-- status holds the DeliveryStatus member name: Pending, Preparing, Ready, OutForDelivery,
-- Delivered, Cancelled. delivery_time is set only while an order is Delivered. Drivers are
-- soft-deleted (is_active = 0); an order's driver name is joined from delivery_drivers.
-- ============================================================

CREATE TABLE IF NOT EXISTS delivery_drivers (
    driver_id INT AUTO_INCREMENT PRIMARY KEY,
    driver_name VARCHAR(100) NOT NULL,
    phone VARCHAR(20),
    vehicle_type VARCHAR(50),
    vehicle_plate VARCHAR(20),
    is_available TINYINT(1) NOT NULL DEFAULT 1,
    is_active TINYINT(1) NOT NULL DEFAULT 1,
    join_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

CREATE TABLE IF NOT EXISTS delivery_areas (
    area_id INT AUTO_INCREMENT PRIMARY KEY,
    area_name VARCHAR(100) NOT NULL,
    delivery_fee DECIMAL(10,2) NOT NULL DEFAULT 0,
    estimated_minutes INT NOT NULL DEFAULT 30,
    is_active TINYINT(1) NOT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;

-- area keeps the area name as text, so deleting an area leaves its orders as they are
CREATE TABLE IF NOT EXISTS delivery_orders (
    delivery_order_id INT AUTO_INCREMENT PRIMARY KEY,
    sale_id INT NULL,
    customer_name VARCHAR(100) NOT NULL,
    customer_phone VARCHAR(20),
    delivery_address VARCHAR(255),
    area VARCHAR(100),
    order_amount DECIMAL(10,2) NOT NULL DEFAULT 0,
    delivery_fee DECIMAL(10,2) NOT NULL DEFAULT 0,
    total_amount DECIMAL(10,2) NOT NULL DEFAULT 0,
    status VARCHAR(20) NOT NULL DEFAULT 'Pending',
    driver_id INT NULL,
    order_date DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    delivery_time DATETIME NULL,
    payment_method VARCHAR(50) DEFAULT 'Cash',
    is_paid TINYINT(1) NOT NULL DEFAULT 0,
    notes TEXT,
    KEY ix_delivery_orders_order_date (order_date),
    CONSTRAINT fk_delivery_orders_sale FOREIGN KEY (sale_id) REFERENCES sales(sale_id) ON DELETE SET NULL,
    CONSTRAINT fk_delivery_orders_driver FOREIGN KEY (driver_id) REFERENCES delivery_drivers(driver_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4 COLLATE=utf8mb4_unicode_ci;
