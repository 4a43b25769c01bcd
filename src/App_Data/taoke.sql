-- 淘宝客导购站 数据库结构（SQL Server）
-- 只含程序明文 SQL 点名的表，以及代码从结果行读取的列；隐藏字符串里的表不在此列。

-- 用途：Skin.cs（皮肤头尾：按 webewm=主机名 读 skin、photo、touxian、icp）
create table [webconm] (
  id int identity(1,1) primary key,
  webewm nvarchar(255),
  skin nvarchar(255),
  photo nvarchar(255),
  touxian nvarchar(255),
  icp nvarchar(255)
);

-- 用途：Skin.cs（头部导航）
create table [webdhlei] (
  id int identity(1,1) primary key,
  fuid int,
  xuhao int,
  url nvarchar(255)
);

-- 用途：_default.aspx.cs（首页热词）、sitemap.aspx.cs
create table [Thotsy] (
  ids int identity(1,1) primary key,
  webhost nvarchar(255),
  handles nvarchar(255),
  keywords nvarchar(255),
  catname nvarchar(255),
  Popnotes int default 0
);

-- 用途：_default.aspx.cs（首页站点设置与皮肤）
create table [Tsites] (
  id int identity(1,1) primary key,
  webhost nvarchar(255),
  siteurl nvarchar(255),
  titles nvarchar(255),
  keywords nvarchar(255),
  homecontent ntext,
  pid nvarchar(255),
  appkey nvarchar(255),
  skin nvarchar(255)
);

-- 用途：sitemap.aspx.cs（分类）
create table [Tcat] (
  id int identity(1,1) primary key,
  webhost nvarchar(255),
  Anewn nvarchar(255),
  listShow bit default 1
);

-- 用途：sitemap.aspx.cs（团购页）
create table [Ttopwl] (
  ids int identity(1,1) primary key,
  webhost nvarchar(255),
  handles nvarchar(255)
);

-- 用途：index.aspx.cs（商品页站点设置与皮肤）
create table [dorvitra_taoke_Site] (
  SiteID int identity(1,1) primary key,
  SiteUrl nvarchar(255),
  WebSite nvarchar(255),
  Pid nvarchar(255),
  AppKey nvarchar(255),
  Skin nvarchar(255)
);

-- 用途：index.aspx.cs（商品）
create table [dorvitra_taoke_Product] (
  KeyID int identity(1,1) primary key,
  siteid int,
  sitedomain nvarchar(255),
  siteapi nvarchar(255),
  ProductName nvarchar(255),
  ProductUrl ntext,
  ProductPic ntext,
  ProductPrice float default 0
);

-- 用途：keywords.ascx.cs（搜索结果：本主机 ntitle 含关键词的商品）
create table [goods] (
  id int identity(1,1) primary key,
  host nvarchar(255),
  ProductId nvarchar(50),
  Cover nvarchar(255),
  ntitle nvarchar(255),
  Money float default 0,
  CouponAmount float default 0,
  SubsidyAmount float default 0,
  Commission float default 0,
  SupplyCost float default 0
);

-- 用途：father.aspx.cs、tag.aspx.cs（站点设置与皮肤）
create table [ao_site] (
  id int identity(1,1) primary key,
  siteurl nvarchar(255),
  website nvarchar(255),
  pid nvarchar(255),
  appkey nvarchar(255),
  skin nvarchar(255)
);

-- 用途：father.aspx.cs（分类标题）
create table [ao_tag] (
  id int identity(1,1) primary key,
  siteid int,
  tkname nvarchar(255),
  tagname nvarchar(255),
  keywords nvarchar(255),
  description ntext
);

-- 用途：tag.aspx.cs（标签标题）
create table [ao_tags] (
  id int identity(1,1) primary key,
  siteid int,
  tkname nvarchar(255),
  name nvarchar(255),
  tagname nvarchar(255),
  keywords nvarchar(255)
);

-- 用途：father.aspx.cs、tag.aspx.cs（相关标签）
create table [ao_item] (
  id int identity(1,1) primary key,
  tkname nvarchar(255),
  type int,
  itmegs nvarchar(255),
  tagname nvarchar(255),
  tag nvarchar(255),
  name nvarchar(255),
  IsLt20 bit default 0,
  IsLt25 bit default 0,
  isview bit default 1,
  fid int default 0,
  xid int default 0,
  codeid int default 0
);

-- 用途：father.aspx.cs（与 ao_item.type 关联）
create table [ao_type] (
  id int identity(1,1) primary key,
  itmegs nvarchar(255)
);

-- 用途：web_search.aspx.cs（会员站点设置与皮肤）
create table [tb_taoquan_webrights] (
  id int identity(1,1) primary key,
  webname nvarchar(255),
  weburl nvarchar(255),
  inwebid nvarchar(50),
  pid nvarchar(255),
  appkey nvarchar(255),
  skinname nvarchar(255)
);

-- 用途：web_search.aspx.cs（收录站点）
create table [tb_taoquan_web] (
  id int identity(1,1) primary key,
  webname nvarchar(255),
  weburl nvarchar(255)
);

-- 用途：web_search.aspx.cs（搜索记录）
create table [tb_taoquan_searchkey] (
  id int identity(1,1) primary key,
  webname nvarchar(255),
  outwebid nvarchar(255),
  outwebname nvarchar(255),
  inwebid nvarchar(50),
  datetimes datetime default getdate()
);

-- 用途：keywords.ascx.cs（搜索结果控件的推荐词）
create table [kw] (
  id int identity(1,1) primary key,
  Title nvarchar(255),
  Clicks int default 0
);

-- 用途：list.ascx.cs（分类、标签页的商品列表）
create table [taoke_kind] (
  id int identity(1,1) primary key,
  host nvarchar(255),
  fatherid int,
  px int default 0,
  itemid nvarchar(255),
  title nvarchar(255),
  link ntext,
  img1 ntext,
  zkprice float default 0,
  coupon_amount nvarchar(50)
);

-- 用途：skin_default_default.cs（首页轮播专区）
create table [ET_indexslides] (
  aid int identity(1,1) primary key,
  site nvarchar(255),
  title nvarchar(255),
  img ntext
);

-- 用途：skin_default_default.cs（专区链接）
create table [ET_indexslide_url] (
  aid int identity(1,1) primary key,
  slideid int,
  fenqunid int,
  title nvarchar(255),
  url ntext,
  img ntext,
  isuse bit default 1
);

-- 用途：skin_default_default.cs（分群）
create table [ET_fenquns] (
  fenqunid int identity(1,1) primary key,
  fenqunname nvarchar(255)
);

-- 用途：skin_default_default.cs（专题）
create table [ET_indextags] (
  aid int identity(1,1) primary key,
  site nvarchar(255),
  title nvarchar(255),
  isuse bit default 1
);

-- 用途：skin_default_default.cs（搜索热词）
create table [ET_tagwords] (
  id int identity(1,1) primary key,
  site nvarchar(255),
  keyword nvarchar(255),
  nid nvarchar(255),
  classid int,
  title nvarchar(255),
  num float default 0
);

-- 用途：skin_default_lproduct.ascx.cs（分类的标签 Nbeizhu）
create table [newstype] (
  NClass int identity(1,1) primary key,
  Nbeizhu nvarchar(255)
);

-- 用途：skin_default_lproduct.ascx.cs、skin_classs.ascx.cs（商品）
create table [NewsTable] (
  id int identity(1,1) primary key,
  NClass nvarchar(255),
  NTitle nvarchar(255),
  Nurl ntext,
  NImgurl ntext,
  Ncontent float default 0
);

-- 用途：login.aspx.cs（管理员，密码为大写十六进制 MD5）
create table [dorvitra_admin] (
  id int identity(1,1) primary key,
  adminuser nvarchar(255),
  adminpass nvarchar(255)
);

-- 用途：addcaiji.aspx.cs（联盟账号，经 List.alimamauser 列出）
create table [daorucaiji] (
  id int identity(1,1) primary key,
  username nvarchar(255),
  nickname nvarchar(255),
  userid nvarchar(255),
  siteid nvarchar(255),
  adzoneid nvarchar(255)
);

-- 用途：addcaiji.aspx.cs（采集类目）
create table [daorucat] (
  id int identity(1,1) primary key,
  username nvarchar(255),
  catid int,
  catname nvarchar(255),
  catnum int default 0
);

-- 用途：addcaiji.aspx.cs（采集入库，代码里写作 [DuomaiDB].[dbo].[article]）
create table [article] (
  aid int identity(1,1) primary key,
  atitle nvarchar(255),
  aurl ntext,
  source ntext,
  keyenc nvarchar(50),
  aeprice nvarchar(50),
  article ntext,
  aimgurl ntext,
  aimgsrc ntext,
  cid int,
  articleid bigint,
  keywords nvarchar(255),
  faddtime datetime
);

-- 用途：addapi.aspx.cs（接口采集的商品）
create table [ec_taokeitem] (
  id int identity(1,1) primary key,
  title nvarchar(255),
  pictop ntext,
  siteurl nvarchar(255),
  content ntext,
  cuntao ntext,
  coupon_total_count int,
  coupon_remain_count int,
  linkaddress nvarchar(255),
  tagname nvarchar(255),
  classid int,
  classname nvarchar(255),
  classfatherid int,
  classfathername nvarchar(255)
);

-- 用途：addapi.aspx.cs（标签）
create table [ec_tags] (
  id int identity(1,1) primary key,
  webtags nvarchar(255),
  webtitle nvarchar(255),
  siteurl nvarchar(255),
  classid int,
  classname nvarchar(255),
  classfatherid int,
  classfathername nvarchar(255)
);

-- 用途：addapi.aspx.cs（站点的 appkey）
create table [ec_apilist] (
  id int identity(1,1) primary key,
  siteurl nvarchar(255),
  appkey nvarchar(255),
  appsecret nvarchar(255)
);

-- 用途：addapi.aspx.cs（大类）
create table [bigclass] (
  id int identity(1,1) primary key,
  bigclass nvarchar(255),
  siteurl nvarchar(255) default '',
  ordernumber int default 0
);

-- 用途：addapi.aspx.cs（小类）
create table [smallclass] (
  id int identity(1,1) primary key,
  smallclass nvarchar(255),
  bigorderid nvarchar(255) default '',
  ordernumber int default 0
);

-- 用途：addclass.aspx.cs
create table [ca_class] (
  id int identity(1,1) primary key,
  classname nvarchar(255),
  classfather int default 0,
  classkeywords nvarchar(255),
  classdescription ntext,
  siteurl nvarchar(255),
  fileurl nvarchar(255)
);

-- 用途：addsite.aspx.cs
create table [ca_sitelist] (
  id int identity(1,1) primary key,
  sitename nvarchar(255),
  sitetitle nvarchar(255),
  siteurl nvarchar(255),
  siteip nvarchar(255),
  pid nvarchar(255),
  appkey nvarchar(255),
  appsecret nvarchar(255),
  skin nvarchar(255),
  sitekeywords nvarchar(255),
  sitedescription ntext,
  sitetongji ntext,
  siteLOGO nvarchar(255),
  beian nvarchar(255)
);

-- 用途：addlink.aspx.cs（按站点 Did 的搜索链接）
create table [TaokeSearch] (
  ID int identity(1,1) primary key,
  Did int,
  title nvarchar(255),
  skey nvarchar(255)
);

-- 用途：editsite.aspx.cs
create table [DomainName] (
  Did int identity(1,1) primary key,
  Dname nvarchar(255),
  Dtitle nvarchar(255),
  Durl nvarchar(255),
  Dip nvarchar(255),
  pid nvarchar(255),
  appkey nvarchar(255),
  appSecret nvarchar(255),
  Dskin nvarchar(255),
  Dkeywords nvarchar(255),
  Ddescription ntext,
  Dtongji ntext,
  Dlogo nvarchar(255),
  Dicp nvarchar(255)
);

-- 用途：admin_editclass.aspx.cs
create table [webequipment] (
  id int identity(1,1) primary key,
  name nvarchar(255),
  fathertreeid int default 0,
  siteurl nvarchar(255),
  pic nvarchar(255),
  keywords nvarchar(255),
  description ntext,
  orderindex int default 0
);

-- 用途：adminclass.aspx.cs
create table [class] (
  id int identity(1,1) primary key,
  classname nvarchar(255),
  displayorder int default 0,
  ts int default 0,
  Utitle nvarchar(255),
  Ukeywords ntext,
  cid int default 0,
  classimg nvarchar(255)
);

-- 用途：adminsite.aspx.cs、adminclass.aspx.cs
create table [site] (
  id int identity(1,1) primary key,
  cid int default 0,
  title nvarchar(255),
  keywords nvarchar(255),
  description ntext,
  sort int default 0
);

-- 用途：adminsite.aspx.cs（随站点删除）
create table [bc] (
  id int identity(1,1) primary key,
  sid int
);

-- 用途：adminsite.aspx.cs（随站点删除）
create table [tag] (
  id int identity(1,1) primary key,
  sid int
);

-- 用途：adminsite.aspx.cs（随站点删除）
create table [pic] (
  id int identity(1,1) primary key,
  sid int
);

-- 用途：admintags.aspx.cs
create table [Tags] (
  ID int identity(1,1) primary key,
  Tagname nvarchar(255)
);
