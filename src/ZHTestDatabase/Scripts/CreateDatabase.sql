-- 测试数据库创建脚本，由 InitializeDB 在新建数据库文件时执行
CREATE TABLE test_product (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    serial_number TEXT UNIQUE
);

CREATE TABLE test_data (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    guid_id TEXT,
    product_id INTEGER,
    start_time DATETIME,
    test_time INTEGER,
    test_result TEXT,
    station_number TEXT
);

CREATE TABLE test_data_detail (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    test_data_id INTEGER,
    test_number INTEGER,
    test_time INTEGER,
    test_item TEXT,
    lower_limit TEXT,
    upper_limit TEXT,
    value_unit TEXT,
    test_value TEXT,
    test_result TEXT
);

CREATE TABLE upload_queue (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    product_id INTEGER,
    test_data_id INTEGER,
    create_time DATETIME
);

CREATE TABLE upload_result (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    product_id INTEGER,
    test_data_id INTEGER,
    upload_time DATETIME
);
