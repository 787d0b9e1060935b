-- The plainest data that lets every job run.
INSERT INTO companies VALUES ('0001102', '示例总公司'), ('0001205', '示例分公司');

INSERT INTO users (jid, userid, lib_idcode, name, deptname) VALUES
    ('1001_0001102', '1001', '0001102', '张三', '采购部'),
    ('1002_0001102', '1002', '0001102', '李四', '采购部'),
    ('1003_0001102', '1003', '0001102', '王五', '财务部'),
    ('1004_0001102', '1004', '0001102', '赵六', '总经办'),
    ('1005_0001102', '1005', '0001102', '钱七', '信息部'),
    ('2001_0001205', '2001', '0001205', '孙八', '销售部');

-- purchase request: rights, lookups, products with owners, suppliers, companies under 0001102, account sets
INSERT INTO rights (jid, right_name) VALUES
    ('1001_0001102', 'cgsqd.Apply'), ('1001_0001102', 'cgsqd.btnSubmit'), ('1001_0001102', 'cgsqd.CloseRow'),
    ('1001_0001102', 'cgsqd.CloseRowApply'), ('1001_0001102', 'cgsqd.Reject'), ('1001_0001102', 'cgsqd.Audit'),
    ('1001_0001102', 'cgsqd.ForceModify'), ('1001_0001102', 'cgsqd.OppositionApply'), ('1001_0001102', 'PayBill.Delete'),
    ('1002_0001102', 'cgsqd.Apply'), ('1002_0001102', 'cgsqd.btnSubmit'),
    ('1003_0001102', 'cgsqd.CwApply'), ('1004_0001102', 'cgsqd.Audit');
INSERT INTO purchase_lookups VALUES
    ('transport', 1, '汽运'), ('transport', 2, '铁运'), ('transport', 3, '自提'),
    ('payment', 1, '预付'), ('payment', 2, '货到付款'), ('payment', 3, '月结'),
    ('payway', 1, '现金'), ('payway', 2, '电汇'), ('payway', 3, '承兑'),
    ('motive', 1, '正常备货'), ('motive', 2, '客户订货'), ('motive', 3, '补库');
INSERT INTO merchandise_types VALUES ('01', '', '金属'), ('0101', '01', '钢材'), ('0102', '01', '铝材'), ('02', '', '化工');
INSERT INTO products VALUES
    ('P001', '圆钢', 'Q235', 'Φ20', '唐山', '0101'),
    ('P002', '角钢', 'Q345', '50×5', '邯郸', '0101'),
    ('P003', '铝板', '6061', '2mm', '南山', '0102'),
    ('P004', '纯碱', '工业级', '40kg', '天津', '02');
INSERT INTO product_owners VALUES ('P001', '1001_0001102'), ('P002', '1001_0001102'), ('P003', '1002_0001102'), ('P004', '1002_0001102');
INSERT INTO suppliers VALUES (1, '0001102', '甲钢铁有限公司'), (2, '0001102', '乙铝业有限公司'), (3, '0001205', '丙化工有限公司');
INSERT INTO branches VALUES ('0001103', '示例一公司', '0001102'), ('0001104', '示例二公司', '0001102');
INSERT INTO account_sets VALUES ('ZT01', '0001102', '总公司帐套'), ('ZT02', '0001102', '总公司旧帐套'), ('ZT05', '0001205', '分公司帐套');
