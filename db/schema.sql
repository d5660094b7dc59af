-- Schema of the suite's four MySQL databases. Loaded by db/start-db.sh on every start; every statement is idempotent.
-- Ids and dates are varchar, as the code formats them; byte[] values are blobs.

CREATE DATABASE IF NOT EXISTS `SelnoRex-User-DataBase` DEFAULT CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS `SelnoRex-UserIcon-DataBase` DEFAULT CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS `SelnoRex-UserMsg-DataBase` DEFAULT CHARACTER SET utf8mb4;
CREATE DATABASE IF NOT EXISTS `SelnoRex-Main-Service-DataBase` DEFAULT CHARACTER SET utf8mb4;

USE `SelnoRex-User-DataBase`;

CREATE TABLE IF NOT EXISTS UserList (
  UserId varchar(100) NOT NULL,
  UserNo varchar(100) NOT NULL PRIMARY KEY,
  UserPass varchar(100) NOT NULL,
  UserTName varchar(100) NOT NULL DEFAULT '',
  UserSex int NOT NULL DEFAULT 0,
  UserAge int NOT NULL DEFAULT 0,
  UserZW varchar(100) NOT NULL DEFAULT '',
  UserState varchar(10) NOT NULL DEFAULT '0',
  UserDetail varchar(500) NOT NULL DEFAULT '',
  UserTel varchar(100) NOT NULL DEFAULT '',
  UserIcon varchar(100) NOT NULL DEFAULT '',
  UserMobile varchar(100) NOT NULL DEFAULT '',
  UserEmail varchar(100) NOT NULL DEFAULT '',
  UserRemark varchar(500) NOT NULL DEFAULT '',
  UserAddress varchar(200) NOT NULL DEFAULT '',
  UserWebSite varchar(200) NOT NULL DEFAULT '',
  UserLevel int NOT NULL DEFAULT 0,
  UserRole varchar(100) NOT NULL DEFAULT 'Users'
);

CREATE TABLE IF NOT EXISTS UserOnlineList (
  UId varchar(100) NOT NULL,
  UserNo varchar(100) NOT NULL PRIMARY KEY,
  UserOnline int NOT NULL DEFAULT 0,
  UserMAC varchar(100) NULL,
  UserLoginDateTime varchar(30) NULL,
  UserLastDateTime varchar(30) NULL,
  UserAtServerName varchar(100) NULL,
  SubServerName varchar(100) NULL,
  UserClientVesion varchar(50) NULL,
  UserComputerName varchar(100) NULL,
  UserTcpAddress varchar(100) NULL
);

CREATE TABLE IF NOT EXISTS UserFriendList (
  CId varchar(100) NOT NULL PRIMARY KEY,
  UserNo varchar(100) NOT NULL,
  FriendId varchar(100) NOT NULL,
  FriendRemarkName varchar(100) NULL,
  FriendGroupId varchar(200) NOT NULL,
  CreateDateTime varchar(30) NULL,
  OnlinePrompt int NOT NULL DEFAULT 0,
  StopMessage int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS UserFriendGroupList (
  FriendGroupId varchar(200) NOT NULL,
  PFriendGroupId varchar(200) NOT NULL DEFAULT '',
  FriendGroupName varchar(100) NOT NULL DEFAULT '',
  FriendGroupSort int NOT NULL DEFAULT 0,
  UserNo varchar(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS WorkGroup (
  WorkGroupId varchar(100) NOT NULL PRIMARY KEY,
  PWorkGroupId varchar(100) NOT NULL DEFAULT '',
  WorkGroupName varchar(100) NOT NULL DEFAULT '',
  WorkGroupRemark varchar(500) NOT NULL DEFAULT '',
  SortNum int NOT NULL DEFAULT 0,
  WorkGroupRestrict int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS WorkGroupUserList (
  WId varchar(100) NOT NULL PRIMARY KEY,
  UserNo varchar(100) NOT NULL,
  WorkGroupId varchar(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS UserConfigTable (
  CId varchar(100) NOT NULL PRIMARY KEY,
  ConfigItem varchar(100) NOT NULL,
  ConfigItemValue text NULL,
  UserNo varchar(150) NOT NULL
);

CREATE TABLE IF NOT EXISTS MsgGroupList (
  MsgGroupId varchar(100) NOT NULL PRIMARY KEY,
  MsgGroupName varchar(100) NOT NULL DEFAULT '',
  MsgGroupDetail varchar(500) NULL,
  MsgGroupRemark varchar(500) NULL,
  MsgGroupType int NOT NULL DEFAULT 0,
  MsgGroupLevel int NOT NULL DEFAULT 0,
  MsgGroupCreateTime varchar(30) NULL
);

CREATE TABLE IF NOT EXISTS MsgGroupUserList (
  MsgGroupId varchar(100) NOT NULL,
  UserNo varchar(100) NOT NULL,
  IsAdmin int NOT NULL DEFAULT 0,
  MsgGroupState int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS RoleTable (
  RoleId varchar(100) NOT NULL PRIMARY KEY,
  RoleName varchar(100) NOT NULL,
  IsDefault int NOT NULL DEFAULT 0
);

INSERT IGNORE INTO RoleTable(RoleId, RoleName, IsDefault) VALUES ('Users', '普通用户', 1), ('Administrators', '管理员', 1);

CREATE TABLE IF NOT EXISTS RoleTableItem (
  RoleId varchar(100) NOT NULL,
  RoleItemName varchar(100) NOT NULL,
  RoleItemValue varchar(500) NULL
);

USE `SelnoRex-UserIcon-DataBase`;

CREATE TABLE IF NOT EXISTS UserIconList (
  UserNo varchar(100) NOT NULL PRIMARY KEY,
  UserIcon longblob NULL,
  UserPhoto longblob NULL
);

USE `SelnoRex-UserMsg-DataBase`;

CREATE TABLE IF NOT EXISTS MsgTempTable (
  MsgId varchar(100) NOT NULL PRIMARY KEY,
  UserNo varchar(100) NOT NULL,
  MsgDetail longblob NULL,
  Sender varchar(100) NULL,
  MsgCreateTime varchar(30) NULL
);

CREATE TABLE IF NOT EXISTS MsgTempRecordTable (
  MsgId varchar(100) NOT NULL PRIMARY KEY,
  UserNo varchar(100) NOT NULL,
  MsgDetail longblob NULL,
  Sender varchar(100) NULL,
  MsgCreateTime varchar(30) NULL,
  MsgType int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS PlugInMsgTable (
  PlugMsgId varchar(100) NOT NULL PRIMARY KEY,
  PlugId varchar(100) NULL,
  PlugMsgDetail longblob NULL,
  PlugMsgDateTime varchar(30) NULL,
  PlugMsgToUserNo varchar(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS RecordSoundTempTable (
  RecordSender varchar(100) NOT NULL,
  RecordToUserNo varchar(100) NOT NULL,
  Record longblob NULL,
  RecordDateTime varchar(30) NULL
);

CREATE TABLE IF NOT EXISTS AddFriendRequest (
  Cid varchar(100) NOT NULL PRIMARY KEY,
  CDetail varchar(500) NULL,
  CRemarkName varchar(100) NULL,
  CFriendGroupId varchar(200) NULL,
  UserNo varchar(100) NOT NULL,
  ToUserNo varchar(100) NOT NULL,
  CState int NOT NULL DEFAULT 0,
  CCreateTime varchar(30) NULL,
  CToUserNoDetail varchar(500) NULL,
  CFinish int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS AddMsgGroupRequest (
  CId varchar(100) NOT NULL PRIMARY KEY,
  MsgGroupId varchar(100) NOT NULL,
  CDetail varchar(500) NULL,
  UserNo varchar(100) NOT NULL,
  CCreateTime varchar(30) NULL,
  CState int NOT NULL DEFAULT 0,
  AdminUserNo varchar(100) NULL
);

CREATE TABLE IF NOT EXISTS SendFileTempTable (
  SendFileId varchar(100) NOT NULL,
  UserNo varchar(100) NOT NULL,
  FromUserNo varchar(100) NULL,
  SendedTime varchar(30) NULL,
  ShowText varchar(1000) NULL,
  SendFileCount int NOT NULL DEFAULT 0,
  SendIsFile int NOT NULL DEFAULT 0,
  SendType int NOT NULL DEFAULT 0,
  SendFileState int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS MsgGroupMessageTable (
  MsgId varchar(100) NOT NULL PRIMARY KEY,
  MsgGroupId varchar(100) NOT NULL,
  MsgSender varchar(100) NULL,
  MsgDetail longblob NULL,
  MsgDataTime varchar(30) NULL,
  MsgType int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS MsgGroupMessageUserList (
  MsgGroupId varchar(100) NOT NULL,
  UserNo varchar(100) NOT NULL,
  MsgIdList varchar(10000) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS NotifyTable (
  NotifyId varchar(100) NOT NULL PRIMARY KEY,
  NotifyTitle varchar(200) NULL,
  NotifyDetail longblob NULL,
  NotifyFiles text NULL,
  NotifyTo text NULL,
  NotifyType int NOT NULL DEFAULT 0,
  NotifyDateTime varchar(30) NULL,
  NotifyAddrss varchar(200) NULL,
  NotifySender varchar(100) NULL,
  NotifyForce int NOT NULL DEFAULT 0,
  NotifyReaderList text NULL
);

USE `SelnoRex-Main-Service-DataBase`;

CREATE TABLE IF NOT EXISTS SubServerList (
  SubServerName varchar(100) NOT NULL PRIMARY KEY,
  SubServerNetAddress varchar(200) NULL,
  SubServerState int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS SystemMsgTable (
  MsgTitle varchar(200) NULL,
  MsgDetail text NULL,
  MsgDateTime varchar(30) NULL,
  MsgType int NOT NULL DEFAULT 0,
  SubServerName varchar(100) NULL
);

CREATE TABLE IF NOT EXISTS MappingPortServerList (
  MappingServerAddress varchar(200) NOT NULL,
  MappingState int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS DocumentServerList (
  DServerAddress varchar(200) NOT NULL,
  DServerState int NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS LinkLabelTable (
  LId varchar(100) NOT NULL PRIMARY KEY,
  LTitle varchar(200) NULL,
  LLinkAddress varchar(500) NULL,
  LLinkType int NOT NULL DEFAULT 0,
  LIcon varchar(200) NULL,
  LType int NOT NULL DEFAULT 0,
  LNewWindow int NOT NULL DEFAULT 0,
  LSort int NOT NULL DEFAULT 0,
  SubServerName varchar(100) NOT NULL DEFAULT ''
);
