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

-- ===== flows =====
-- 业务：folw_type 0 五节点采购 / 1 两节点 / 2 三节点 / 3 四节点（无表单）；type_sign 单据类别（cgsq 采购申请）
CREATE TABLE businesses (
    id                   varchar(20) PRIMARY KEY,
    business_name        varchar(100) NOT NULL,
    folw_type            varchar(1) NOT NULL,
    type_sign            varchar(50) NOT NULL DEFAULT '',
    business_permissions varchar(50) NOT NULL DEFAULT '',
    business_explain     varchar(50) NOT NULL DEFAULT ''
);
-- 节点配置：node 1 起（第二节点 = 1）；role_value 节点角色（CHZ/CW/YXZJ/CHUNA）；
-- sign1 '1' 不更新监控，sign2 '1' 不发送审批信息
CREATE TABLE node_config (
    business_id varchar(20) NOT NULL REFERENCES businesses,
    node        int NOT NULL,
    role_value  varchar(20) NOT NULL DEFAULT '',
    sign1       varchar(10) NOT NULL DEFAULT '0',
    sign2       varchar(10) NOT NULL DEFAULT '0',
    PRIMARY KEY (business_id, node)
);
-- 流程管理员：companyid 'all' 为所有公司，businessrights '-1' 为所有业务
CREATE TABLE admins (
    jid            varchar(50) NOT NULL REFERENCES users,
    companyid      varchar(20) NOT NULL DEFAULT 'all',
    businessrights varchar(20) NOT NULL DEFAULT '-1'
);
-- 订阅人：start_person / company_id 为空表示任意
CREATE TABLE subscribers (
    business_id  varchar(20) NOT NULL REFERENCES businesses,
    jid          varchar(50) NOT NULL REFERENCES users,
    start_person varchar(50) NOT NULL DEFAULT '',
    company_id   varchar(20) NOT NULL DEFAULT ''
);
-- 流程类别（小类）
CREATE TABLE small_types (
    id   varchar(20) PRIMARY KEY,
    name varchar(50) NOT NULL
);
CREATE SEQUENCE wf_sign_seq;
-- 流程
CREATE TABLE workflows (
    id                       serial PRIMARY KEY,
    workflow_id              uuid NOT NULL UNIQUE,
    workflow_type            int NOT NULL,
    state                    int NOT NULL,
    business_id              varchar(20) NOT NULL REFERENCES businesses,
    company_id               varchar(20) NOT NULL DEFAULT '',
    wf_sign                  varchar(50) NOT NULL DEFAULT '',
    small_type               varchar(20) NOT NULL DEFAULT '',
    currently_person         text NOT NULL DEFAULT '',
    from_person              varchar(50) NOT NULL DEFAULT '',
    start_person             varchar(50) NOT NULL DEFAULT '',
    start_work_person        varchar(100) NOT NULL DEFAULT '',
    source_person            text NOT NULL DEFAULT '',
    next_persion             text NOT NULL DEFAULT '',
    accessory_table          text NOT NULL DEFAULT '',
    remark                   varchar(500) NOT NULL DEFAULT '',
    log                      text NOT NULL DEFAULT '',
    apply_datetime           timestamp,
    apply_update_datetime    timestamp,
    end_datetime             timestamp,
    product_manager_datetime timestamp,
    general_manager_datetime timestamp,
    financing_datetime       timestamp,
    is_client                int NOT NULL DEFAULT 0,
    is_more_work             text NOT NULL DEFAULT '',
    more_work_mapping        text NOT NULL DEFAULT ''
);
-- 附件
CREATE TABLE bus_accessories (
    id            serial PRIMARY KEY,
    wfguid        uuid NOT NULL,
    type          varchar(20) NOT NULL,
    name          text NOT NULL,
    foreignkey    varchar(100) NOT NULL DEFAULT '',
    worktime      timestamp NOT NULL DEFAULT now(),
    ftpid         int NOT NULL DEFAULT 0,
    mapping_table varchar(50) NOT NULL DEFAULT 'nothing',
    is_upload     varchar(1) NOT NULL DEFAULT '0',
    reason        text NOT NULL DEFAULT ''
);
-- 审批记录：每次保存流程一行（操作人、保存的状态、意见）
CREATE TABLE review_log (
    id          serial PRIMARY KEY,
    workflow_id uuid NOT NULL,
    jid         varchar(50) NOT NULL,
    state       int NOT NULL,
    log         text NOT NULL DEFAULT '',
    logtime     timestamp NOT NULL DEFAULT now()
);
-- 流程监控：当前处理人、到期时间、是否结束、超时通知的人
CREATE TABLE workflow_monitoring (
    workflow_id varchar(50) PRIMARY KEY,
    work_person text NOT NULL DEFAULT '',
    end_time    varchar(50) NOT NULL DEFAULT '',
    is_end      boolean NOT NULL DEFAULT false,
    admin_id    text NOT NULL DEFAULT '',
    changed     timestamp NOT NULL DEFAULT now()
);
-- 工作流运行时的实例（stubs/Workflow 的持久化服务）：等待的状态，结束否
CREATE TABLE workflow_instances (
    instance_id uuid PRIMARY KEY,
    type_name   text NOT NULL,
    state       varchar(50) NOT NULL,
    completed   boolean NOT NULL DEFAULT false,
    created     timestamp NOT NULL DEFAULT now(),
    changed     timestamp NOT NULL DEFAULT now()
);
-- FTP 上的附件文件
CREATE TABLE ftp_files (
    id       serial PRIMARY KEY,
    name     text NOT NULL,
    path     text NOT NULL DEFAULT '',
    uploaded timestamp NOT NULL DEFAULT now()
);
-- 通知：每个收件人一行；kind 为通知类别（Admins 等），shown 表示已显示
CREATE TABLE notices (
    id      serial PRIMARY KEY,
    jid     varchar(50) NOT NULL,
    text    text NOT NULL,
    kind    varchar(30) NOT NULL DEFAULT '',
    created timestamp NOT NULL DEFAULT now(),
    shown   boolean NOT NULL DEFAULT false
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

-- ===== approve, return and close =====
-- 节点固定的处理人（如出纳）：到此节点时不必选送达人
ALTER TABLE node_config ADD COLUMN person_jid varchar(50) NOT NULL DEFAULT '';

-- ===== admin console =====
-- 废除的流程（管理员操作 reject）不再列出
ALTER TABLE workflows ADD COLUMN abolished boolean NOT NULL DEFAULT false;
-- 管理员的颜色标记：每个流程一条；wfguid 'NotPayBill' 为未付款采购流程的颜色
CREATE TABLE workflow_colors (
    wfguid      varchar(50) PRIMARY KEY,
    workperson  varchar(50) NOT NULL DEFAULT '',
    color_red   int NOT NULL,
    color_green int NOT NULL,
    color_blue  int NOT NULL,
    remark      varchar(50) NOT NULL DEFAULT '',
    created     timestamp NOT NULL DEFAULT now()
);
-- 管理员操作记录：type 为 luyou/reject/flowtime/clearflow，remark 为理由，param 为新送达人或分钟数
CREATE TABLE workflow_admin_log (
    id          serial PRIMARY KEY,
    workflow_id uuid NOT NULL,
    jid         varchar(50) NOT NULL,
    type        varchar(20) NOT NULL,
    remark      text NOT NULL DEFAULT '',
    param       text NOT NULL DEFAULT '',
    logtime     timestamp NOT NULL DEFAULT now()
);

-- ===== flow list and notices =====
-- The person(s) a flow is handed to (currently_person: a jid or "<@Many>jid$jid$") get a "MessageQQ"
-- notice, which their running program shows.
CREATE FUNCTION notify_handlers() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    IF TG_OP = 'UPDATE' AND OLD.currently_person = NEW.currently_person THEN
        RETURN NULL;
    END IF;
    INSERT INTO notices (jid, text, kind)
    SELECT p, COALESCE((SELECT name FROM users WHERE jid = NEW.from_person), '') || '送来一条编号为：' || NEW.wf_sign
        || '，名为：' || (SELECT business_name FROM businesses WHERE id = NEW.business_id) || '的流程，请处理。', 'MessageQQ'
    FROM regexp_split_to_table(replace(NEW.currently_person, '<@Many>', ''), '\$') p WHERE p <> '';
    RETURN NULL;
END $$;
CREATE TRIGGER workflows_notify AFTER INSERT OR UPDATE ON workflows FOR EACH ROW EXECUTE FUNCTION notify_handlers();
