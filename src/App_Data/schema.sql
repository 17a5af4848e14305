-- 人力资源管理 数据库结构 (SQLite)
CREATE TABLE 系统_用户 (
  用户名称 nvarchar(50) PRIMARY KEY,
  用户密码 nvarchar(50),
  用户编码 nvarchar(20),
  用户级别 nvarchar(20),
  用户说明 nvarchar(100),
  用户标识 int DEFAULT 0,
  部门名称 nvarchar(50),
  部门编码 nvarchar(20),
  工作日期 datetime,
  尝试次数 int DEFAULT 0,
  姓名 nvarchar(20),
  性别 nvarchar(2),
  出生日期 datetime,
  工作单位 nvarchar(100),
  职务 nvarchar(50),
  电话 nvarchar(50),
  传真 nvarchar(50),
  电子邮件 nvarchar(100)
);

CREATE TABLE 系统_部门 (
  部门名称 nvarchar(50) PRIMARY KEY,
  部门编码 nvarchar(20),
  负责人 nvarchar(20),
  电话 nvarchar(50),
  通信地址 nvarchar(100),
  员工人数 float,
  备注 nvarchar(200)
);

CREATE TABLE 系统_级别 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  用户级别 nvarchar(20),
  说明 nvarchar(100)
);

CREATE TABLE 系统_权限 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  系统标识 nvarchar(20),
  用户名称 nvarchar(50),
  用户级别 nvarchar(20),
  模块名称 nvarchar(50),
  授权人 nvarchar(50),
  授权时间 datetime
);

CREATE TABLE 系统_日志 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  系统标识 nvarchar(20),
  用户名称 nvarchar(50),
  操作 nvarchar(50),
  IP地址 nvarchar(50),
  操作时间 datetime DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE 系统_计数器 (
  计数器名称 nvarchar(50) PRIMARY KEY,
  计数值 int
);

CREATE TABLE 人事档案 (
  编号 nvarchar(20) PRIMARY KEY,
  部门 nvarchar(50),
  姓名 nvarchar(20),
  身份证 nvarchar(20),
  性别 nvarchar(2),
  出生日期 datetime,
  民族 nvarchar(20),
  年龄 int,
  婚否 bit,
  学历 nvarchar(20),
  毕业学校 nvarchar(50),
  所学专业 nvarchar(50),
  职称 nvarchar(20),
  外语 nvarchar(20),
  工龄 int,
  通讯地址 nvarchar(100),
  电话 nvarchar(50),
  电子邮件 nvarchar(100),
  工作日期 datetime,
  基本工资 float,
  岗位津贴 float,
  职务津贴 float,
  工龄工资 float,
  交通费 float,
  工资合计 float,
  发表论文 ntext,
  备注 ntext,
  录入人 nvarchar(20),
  录入日期 datetime,
  照片1 image,
  照片2 image,
  附件 nvarchar(200),
  附件_ image
);

CREATE TABLE 工作简历 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  编号 nvarchar(20),
  工作单位 nvarchar(100),
  职务 nvarchar(50),
  入职日期 datetime,
  离职日期 datetime,
  认证 bit
);

CREATE TABLE 工资表 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  编号 nvarchar(20),
  部门 nvarchar(50),
  姓名 nvarchar(20),
  基本工资 float,
  岗位津贴 float,
  职务津贴 float,
  交通费 float,
  工龄工资 float,
  奖金 float,
  应发合计 float,
  个人所得税 float,
  实发合计 float,
  年 int,
  月 int
);

CREATE TABLE 系统_工作邮件 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  发件人 nvarchar(50),
  收件人 nvarchar(50),
  收件人s nvarchar(500),
  主题 nvarchar(200),
  正文 ntext,
  附件名称 nvarchar(200),
  附件 image,
  发送时间 datetime,
  接收时间 datetime,
  查看标识 int DEFAULT 0,
  草稿标识 int DEFAULT 0,
  删除标识 int DEFAULT 0
);

CREATE TABLE 系统_工作日志 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  用户名称 nvarchar(50),
  日期 nvarchar(20),
  日志 ntext
);

CREATE TABLE 系统_文件仓库 (
  ID integer PRIMARY KEY AUTOINCREMENT,
  文件名称 nvarchar(200),
  附件 image
);
