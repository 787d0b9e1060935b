-- The plainest data that lets every screen and flow of the module run.
INSERT INTO companies VALUES ('0001102', '示例总公司'), ('0001205', '示例分公司');

INSERT INTO users (jid, userid, lib_idcode, name, deptname) VALUES
    ('1001_0001102', '1001', '0001102', '张三', '采购部'),
    ('1002_0001102', '1002', '0001102', '李四', '采购部'),
    ('1003_0001102', '1003', '0001102', '王五', '财务部'),
    ('1004_0001102', '1004', '0001102', '赵六', '总经办'),
    ('1005_0001102', '1005', '0001102', '钱七', '信息部'),
    ('2001_0001205', '2001', '0001205', '孙八', '销售部');

-- ===== flows =====
-- one business per flow type; cgsq = purchase request (used outside company 0001102)
INSERT INTO businesses (id, business_name, folw_type, type_sign) VALUES
    ('1', '采购申请流程', '0', 'cgsq'),
    ('2', '请假申请', '1', 'qjsq'),
    ('3', '费用报销', '2', 'fybx'),
    ('4', '合同审批', '3', 'htsp'),
    ('5', '设备申购', '0', 'sbsg');
INSERT INTO node_config (business_id, node, role_value) VALUES
    ('1', 1, 'CHZ'), ('1', 2, 'CW'), ('1', 3, 'YXZJ'), ('1', 4, 'CHUNA'),
    ('2', 1, 'CHZ'),
    ('3', 1, 'CHZ'), ('3', 2, 'CW'),
    ('4', 1, 'CHZ'), ('4', 2, 'CW'), ('4', 3, 'YXZJ'),
    ('5', 1, 'CHZ'), ('5', 2, 'CW'), ('5', 3, 'YXZJ'), ('5', 4, 'CHUNA');
INSERT INTO admins (jid, companyid, businessrights) VALUES ('1005_0001102', 'all', '-1');
INSERT INTO subscribers (business_id, jid) VALUES ('1', '1004_0001102'), ('2', '1004_0001102'), ('3', '1004_0001102'), ('4', '1004_0001102'), ('5', '1004_0001102');
INSERT INTO small_types VALUES ('01', '日常'), ('02', '紧急'), ('03', '专项');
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

-- ===== approve, return and close =====
-- 各节点的审批人：李四、王五第二节点，王五第三，赵六第四，钱七第五（出纳，五节点流程固定到他）；第三节点起可退回
INSERT INTO rights (jid, right_name) VALUES
    ('1002_0001102', 'workflow.TwoNodeApply'), ('1003_0001102', 'workflow.TwoNodeApply'), ('1003_0001102', 'workflow.ThreeNodeApply'),
    ('1004_0001102', 'workflow.FourNodeApply'), ('1005_0001102', 'workflow.FiveNodeApply'),
    ('1003_0001102', 'workflow.ReturnBack'), ('1004_0001102', 'workflow.ReturnBack'), ('1005_0001102', 'workflow.ReturnBack'),
    ('1003_0001102', 'worklfow.ReturnStart'), ('1004_0001102', 'worklfow.ReturnStart'), ('1005_0001102', 'worklfow.ReturnStart'),
    ('1004_0001102', 'paybill.Apply'), ('1004_0001102', 'paybill.OnePrice'),
    ('1005_0001102', 'cgsqd.OppositionApply'), ('1005_0001102', 'paybill.OppositionApply')
    ON CONFLICT DO NOTHING;
UPDATE node_config SET person_jid = '1005_0001102' WHERE business_id IN ('1', '5') AND node = 4;
-- 业务的审批权限（"$" 分隔）：jk<节点> 在此节点为附上的采购单录借款单，end<节点> 此节点批准即结束流程
UPDATE businesses SET business_permissions = 'jk4' WHERE id = '1';
-- 三节点流程在第二节点批准即结束
INSERT INTO businesses (id, business_name, folw_type, type_sign, business_permissions) VALUES ('11', '会议室预订', '2', 'hysyd', 'end2');
INSERT INTO node_config (business_id, node, role_value) VALUES ('11', 1, 'CHZ'), ('11', 2, 'CW');

-- ===== admin console =====
-- the admin 钱七 may do everything in the console
INSERT INTO rights (jid, right_name) SELECT '1005_0001102', 'workflow_manage.' || r
    FROM unnest(ARRAY['AllFlow', 'PhoneMessage', 'InstantMessaging', 'MessageBox', 'Routing', 'Abolish', 'Time', 'Stop', 'Clear']) r;
INSERT INTO rights (jid, right_name) VALUES ('1005_0001102', 'cgsqd.Reject');
INSERT INTO workflow_colors (wfguid, color_red, color_green, color_blue, remark) VALUES ('NotPayBill', 255, 228, 196, '未付款');
-- four flows started by 孙八, one per group of time left, and one ended
INSERT INTO workflows (workflow_id, workflow_type, state, business_id, company_id, wf_sign, currently_person, from_person, start_person,
        source_person, next_persion, apply_datetime, end_datetime, product_manager_datetime, general_manager_datetime, financing_datetime) VALUES
    ('00000000-0000-0000-0000-000000000901', 1, 0, '2', '0001205', 'LC-SEED-1', '1003_0001102', '2001_0001205', '2001_0001205', '1003_0001102', '1003_0001102',
        localtimestamp - interval '1 minute', localtimestamp + interval '3 hours', localtimestamp + interval '3 hours', NULL, NULL),
    ('00000000-0000-0000-0000-000000000902', 2, 0, '3', '0001205', 'LC-SEED-2', '1004_0001102', '2001_0001205', '2001_0001205', '1004_0001102', '1004_0001102',
        localtimestamp - interval '1 hour', localtimestamp + interval '2 hours', localtimestamp + interval '20 minutes', localtimestamp + interval '2 hours', NULL),
    ('00000000-0000-0000-0000-000000000903', 3, 0, '4', '0001102', 'LC-SEED-3', '<@Many>1003_0001102$1004_0001102$', '2001_0001205', '2001_0001205',
        '<@Many>1003_0001102$1004_0001102$', '<@Many>1003_0001102$1004_0001102$',
        localtimestamp - interval '1 day', localtimestamp + interval '1 hour', localtimestamp + interval '5 minutes', localtimestamp + interval '30 minutes', NULL),
    ('00000000-0000-0000-0000-000000000904', 0, 1, '5', '0001102', 'LC-SEED-4', '1004_0001102', '1003_0001102', '2001_0001205', '1004_0001102', '1004_0001102',
        localtimestamp - interval '1 day', localtimestamp + interval '1 hour', localtimestamp - interval '3 hours', localtimestamp - interval '1 hour', localtimestamp),
    ('00000000-0000-0000-0000-000000000905', 1, 1, '2', '0001205', 'LC-SEED-5', '1003_0001102', '1003_0001102', '2001_0001205', '1003_0001102', '1003_0001102',
        localtimestamp - interval '2 days', localtimestamp - interval '1 day', localtimestamp - interval '1 day', NULL, NULL);
UPDATE workflows SET start_work_person = '孙八' WHERE wf_sign LIKE 'LC-SEED-%';
-- their waiting workflow instances, so that the handlers can approve them
INSERT INTO workflow_instances (instance_id, type_name, state, completed) SELECT workflow_id,
    (ARRAY['PurchaseApply.WFPurchaseApply', 'TellSecret.WFTellSecret', 'CommonlyMode.WFCommonly', 'FourWorkFlow.WFFour'])[workflow_type + 1]
        || ', Workflow, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null',
    CASE WHEN state = 0 OR wf_sign = 'LC-SEED-5' THEN 'Node2' ELSE 'Node3' END, wf_sign = 'LC-SEED-5'
    FROM workflows WHERE wf_sign LIKE 'LC-SEED-%';
INSERT INTO workflow_monitoring (workflow_id, work_person, end_time, admin_id) SELECT workflow_id::text, currently_person,
    COALESCE(product_manager_datetime, end_datetime)::text, '1005_0001102$' FROM workflows WHERE wf_sign LIKE 'LC-SEED-%' AND wf_sign <> 'LC-SEED-5';

-- ===== flow list =====
-- a quotation-plan business ("只看报价方案" shows the flows of type_sign bjfa)
INSERT INTO businesses (id, business_name, folw_type, type_sign) VALUES ('6', '报价方案', '1', 'bjfa');
INSERT INTO node_config (business_id, node, role_value) VALUES ('6', 1, 'CHZ');
