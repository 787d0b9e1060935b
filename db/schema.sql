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
