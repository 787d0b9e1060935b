-- Workflow module schema (PostgreSQL)

CREATE TABLE companies (
    lib_idcode varchar(20) PRIMARY KEY,
    lib_name   varchar(100) NOT NULL
);

-- jid = "<userid>_<lib_idcode>"; islive 1 在线 / 0 离开; client1-3 委托人 jid, '0' 为无
CREATE TABLE users (
    jid        varchar(50) PRIMARY KEY,
    userid     varchar(20) NOT NULL,
    lib_idcode varchar(20) NOT NULL REFERENCES companies,
    name       varchar(50) NOT NULL,
    deptname   varchar(50) NOT NULL DEFAULT '',
    islive     int NOT NULL DEFAULT 1,
    client1    varchar(50) NOT NULL DEFAULT '0',
    client2    varchar(50) NOT NULL DEFAULT '0',
    client3    varchar(50) NOT NULL DEFAULT '0'
);

CREATE TABLE wf_monitoring_log (
    id         serial PRIMARY KEY,
    methods    text,
    exceptions varchar(950),
    field      text,
    logtime    timestamp NOT NULL DEFAULT now()
);

-- host side: rights of each user, product owners
CREATE TABLE rights (
    jid        varchar(50) NOT NULL REFERENCES users,
    right_name varchar(100) NOT NULL,
    PRIMARY KEY (jid, right_name)
);
CREATE TABLE product_owners (
    product_id varchar(20) NOT NULL,
    owner      varchar(50) NOT NULL REFERENCES users,
    PRIMARY KEY (product_id, owner)
);

-- purchase request (采购申请单): lookups (kind: transport 运输方式, payment 付款期限, payway 结算方式, motive 采购动机)
CREATE TABLE purchase_lookups (
    kind varchar(20) NOT NULL,
    id   int NOT NULL,
    name varchar(50) NOT NULL,
    PRIMARY KEY (kind, id)
);
CREATE TABLE merchandise_types (
    idcode varchar(20) PRIMARY KEY,
    parent varchar(20) NOT NULL DEFAULT '',
    name   varchar(50) NOT NULL
);
CREATE TABLE products (
    product_id varchar(20) PRIMARY KEY,
    pinming    varchar(50) NOT NULL,
    material   varchar(50) NOT NULL DEFAULT '',
    normse     varchar(50) NOT NULL DEFAULT '',
    origin     varchar(50) NOT NULL DEFAULT '',
    idcode     varchar(20) REFERENCES merchandise_types
);
CREATE TABLE suppliers (
    id         int PRIMARY KEY,
    lib_idcode varchar(20) NOT NULL REFERENCES companies,
    name       varchar(100) NOT NULL
);
-- companies under 0001102 (股份公司下的公司) and account sets (帐套)
CREATE TABLE branches (
    lib_idcode varchar(20) PRIMARY KEY,
    fname      varchar(100) NOT NULL,
    parent     varchar(20) NOT NULL REFERENCES companies
);
CREATE TABLE account_sets (
    ztid       varchar(20) PRIMARY KEY,
    lib_idcode varchar(20) NOT NULL REFERENCES companies,
    name       varchar(100) NOT NULL
);
CREATE SEQUENCE purchase_no;
-- state: 0 未批准, 1 已批准, -1 作废
CREATE TABLE purchase_orders (
    ordersid        varchar(30) PRIMARY KEY,
    monycount       float8 NOT NULL DEFAULT 0,
    balance         float8 NOT NULL DEFAULT 0,
    amount          float8 NOT NULL DEFAULT 0,
    paycount        float8 NOT NULL DEFAULT 0,
    startdate       timestamp NOT NULL DEFAULT now(),
    startperson     varchar(50) NOT NULL,
    companyid       varchar(20) NOT NULL,
    remark          varchar(1000) NOT NULL DEFAULT '',
    state           int NOT NULL DEFAULT 0,
    sign1           varchar(10),
    sign2           varchar(100),
    lib_idcode      varchar(20),
    updateperson    varchar(50),
    updatecompanyid varchar(20)
);
-- lines; sign1 is the line key; state 0 open, 2 closed
CREATE TABLE purchase_lines (
    sign1         varchar(40) PRIMARY KEY,
    ordersid      varchar(30) NOT NULL REFERENCES purchase_orders ON DELETE CASCADE,
    line_no       int NOT NULL,
    productid     varchar(20), productname varchar(50), material varchar(50), normse varchar(50), origin varchar(50),
    supplierid    int, suppliername varchar(100), remark varchar(500), stock float8,
    purchasecount varchar(20), oneprice varchar(20), twoprice varchar(20), fare float8, summoney float8, amount float8,
    paymentid     varchar(20), paymentname varchar(50), taxrate float8, transportid int, transportname varchar(50),
    arrivatime    timestamp, paywayid int, paywayname varchar(50), prepaid float8, place varchar(25),
    arrivalcount  varchar(20), arrivalprice varchar(20), pandiancount varchar(20), yifumoney varchar(20),
    motiveid      int, motivename varchar(50), state int NOT NULL DEFAULT 0
);
-- approval records of an order (审批日志): rolevalue CHZ/CW/YXZJ/CHUNA, sign1 1 批准 / -1 退回
CREATE TABLE purchase_apply_records (
    id           serial PRIMARY KEY,
    ordersid     varchar(30) NOT NULL,
    rolevalue    varchar(20) NOT NULL DEFAULT '',
    workperson   varchar(50),
    workremark   varchar(500) NOT NULL DEFAULT '',
    sign1        varchar(5),
    sign2        varchar(50),
    workdatetime timestamp NOT NULL DEFAULT now()
);
-- work log of an order (详细日志)
CREATE TABLE purchase_work_log (
    id          serial PRIMARY KEY,
    ordersid    varchar(30) NOT NULL,
    workcompany varchar(20),
    workperson  varchar(50),
    worktime    timestamp NOT NULL DEFAULT now(),
    worktype    varchar(20),
    workcolumns varchar(50),
    oldvalue    varchar(500),
    newvalue    varchar(500),
    remark      varchar(500)
);
-- memos; type is the order number
CREATE TABLE memos (
    id         serial PRIMARY KEY,
    type       varchar(30) NOT NULL,
    workperson varchar(50) NOT NULL,
    remark     varchar(400) NOT NULL DEFAULT '',
    worktime   timestamp NOT NULL DEFAULT now()
);
-- pay bills (支据/借款单) and the documents they belong to
CREATE SEQUENCE paybill_no;
CREATE TABLE pay_bills (
    signid      uuid PRIMARY KEY,
    orderid     varchar(30) NOT NULL,
    companyid   varchar(20) NOT NULL,
    startperson varchar(50) NOT NULL,
    starttime   timestamp NOT NULL DEFAULT now(),
    moneycount  float8 NOT NULL DEFAULT 0,
    productname varchar(100) NOT NULL DEFAULT '',
    paymentid   varchar(20) NOT NULL DEFAULT '',
    remark      varchar(500) NOT NULL DEFAULT '',
    is_encrypt  boolean NOT NULL DEFAULT false
);
CREATE TABLE pay_bill_mappings (
    signid       uuid NOT NULL REFERENCES pay_bills ON DELETE CASCADE,
    fktablename  varchar(50) NOT NULL,
    fkcolumnname varchar(50) NOT NULL,
    fkid         varchar(50) NOT NULL
);
-- flow instances: the joint-approval columns frmCommonLog's "WorkState" view reads (the flow issue adds the rest)
CREATE TABLE workflows (
    workflowid                  uuid PRIMARY KEY,
    startperson                 varchar(50) NOT NULL DEFAULT '',
    currentlyperson             varchar(500) NOT NULL DEFAULT '',
    ismorework                  varchar(500) NOT NULL DEFAULT '',
    moreworkmapptingmorecurrent varchar(500) NOT NULL DEFAULT ''
);
