-- SimpleCRM database: the tables and columns that the SQL in src/ reads and writes.
-- db.db is made from this file: sqlite3 db.db < db.sql

CREATE TABLE T_CUSTOMER (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    NAME TEXT,
    ADDRESS TEXT,
    TEL TEXT,
    CREATETIME DATETIME,
    REMARK TEXT,
    DELETEFLAG INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE T_SALER (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    NAME TEXT,
    ADDRESS TEXT,
    TEL TEXT,
    CREATETIME DATETIME,
    REMARK TEXT,
    ISLAYOFF INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE T_PROVINCE (
    ID INTEGER PRIMARY KEY,
    NAME TEXT,
    REMARK TEXT
);

CREATE TABLE T_SALESDEPARTMENT (
    ID INTEGER PRIMARY KEY,
    NAME TEXT
);

-- ID is not generated: OrderService.AddOrder inserts it from CodeHelper.GetNextID.
CREATE TABLE T_ORDER (
    ID INTEGER PRIMARY KEY,
    CODE TEXT,
    DATE TEXT,
    CUSTOMER INTEGER,
    SALER INTEGER,
    YEAR INTEGER,
    MONTH INTEGER,
    DAY INTEGER,
    SALESDEPARTMENT INTEGER,
    SALEAREA INTEGER
);

-- The amounts are TEXT, as the Goods model keeps them as strings.
CREATE TABLE T_GOODS (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ORDERID INTEGER,
    NAME TEXT,
    UNIT TEXT,
    ACOUNT TEXT,
    GROSS TEXT,
    TARE TEXT,
    SUTTLE TEXT,
    DEDUCTION TEXT,
    TAXPRICE TEXT,
    TOTAL TEXT,
    REMARK TEXT
);

-- CodeHelper inserts only CDATA after it has handed out number 1 for that date, so CVAL starts at 1.
CREATE TABLE T_CODE (
    CDATA TEXT,
    CVAL INTEGER NOT NULL DEFAULT 1
);

INSERT INTO T_PROVINCE(ID, NAME) VALUES
    (1, '北京市'), (2, '天津市'), (3, '河北省'), (4, '山西省'), (5, '内蒙古自治区'),
    (6, '辽宁省'), (7, '吉林省'), (8, '黑龙江省'), (9, '上海市'), (10, '江苏省'),
    (11, '浙江省'), (12, '安徽省'), (13, '福建省'), (14, '江西省'), (15, '山东省'),
    (16, '河南省'), (17, '湖北省'), (18, '湖南省'), (19, '广东省'), (20, '广西壮族自治区'),
    (21, '海南省'), (22, '重庆市'), (23, '四川省'), (24, '贵州省'), (25, '云南省'),
    (26, '西藏自治区'), (27, '陕西省'), (28, '甘肃省'), (29, '青海省'), (30, '宁夏回族自治区'),
    (31, '新疆维吾尔自治区'), (32, '台湾省'), (33, '香港特别行政区'), (34, '澳门特别行政区');

INSERT INTO T_SALESDEPARTMENT(ID, NAME) VALUES
    (1, '销售一部'), (2, '销售二部'), (3, '销售三部');
