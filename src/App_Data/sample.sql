-- 示例数据：主机 localhost 的几条记录，外加一个管理员（admin / admin888）。
-- 自增列不写值，按插入顺序从 1 起编号，下面的关联（siteid、slideid、fenqunid、NClass）依此而定。

-- Skin.cs：User/skin/<skin>/skin.xml，故 skin 为 default
insert into [webconm] (webewm, skin, photo, touxian, icp) values
('localhost', 'default', '', 'https://img.taoke.example/touxian.jpg', '粤ICP备00000000号');

insert into [webdhlei] (fuid, xuhao, url) values
(0, 1, 'sitemap.aspx'),
(0, 2, 'sousuo.aspx?key=连衣裙'),
(0, 3, 'index.aspx?keyid=1');

-- 首页 default.aspx：载入 skin/<skin>/index_content.ascx，故 skin 为 default
insert into [Tsites] (webhost, siteurl, titles, keywords, homecontent, pid, appkey, skin) values
('localhost', 'localhost', '淘客导购 - 每日精选优惠券', '优惠券,淘宝客,导购', '每天精选淘宝、天猫的优惠商品。', 'mm_10000000_20000000_30000000', '23456789', 'default');

insert into [Thotsy] (webhost, handles, keywords, catname, Popnotes) values
('localhost', 'nvzhuang', '女装', '', 120),
('localhost', 'lianyiqun', '连衣裙', 'nvzhuang', 80),
('localhost', 'yundongxie', '运动鞋', '', 60);

insert into [Tcat] (webhost, Anewn, listShow) values
('localhost', '女装', 1),
('localhost', '男装', 1),
('localhost', '停用分类', 0);

insert into [Ttopwl] (webhost, handles) values
('localhost', 'jujia'),
('localhost', 'chuju');

-- 商品页 index.aspx?keyid=1：载入 /skin/<Skin>/webtitle.ascx，故 Skin 为 default；
-- 商品按 keyid = 参数、sitedomain 为主机名找，最新商品是 siteid 为站点 SiteID（1）的
insert into [dorvitra_taoke_Site] (SiteUrl, WebSite, Pid, AppKey, Skin) values
('localhost', '淘客导购', 'mm_10000000_20000000_30000000', '23456789', 'default');

insert into [dorvitra_taoke_Product] (siteid, sitedomain, siteapi, ProductName, ProductUrl, ProductPic, ProductPrice) values
(1, 'localhost', 'localhost', '夏季新款雪纺连衣裙', 'https://detail.tmall.example/item.htm?id=1001', 'img.taoke.example/p/1001.jpg', 89.9),
(1, 'localhost', 'localhost', '高腰百褶半身裙', 'https://item.taobao.com/item.htm?id=1002', 'https://img.taoke.example/p/1002.jpg', 59),
(1, 'localhost', 'localhost', '男士透气运动鞋', 'https://detail.tmall.example/item.htm?id=1003', 'img.taoke.example/p/1003.jpg', 129.5);

-- 搜索结果 sousuo.aspx?key=连衣裙：Cover 含 26ymd 的显示领券金额，其余显示到手价
insert into [goods] (host, ProductId, Cover, ntitle, Money, CouponAmount, SubsidyAmount, Commission, SupplyCost) values
('localhost', '2001', 'https://img.taoke.example/26ymd/2001.jpg', '夏季新款雪纺连衣裙', 99, 20, 5, 30, 69),
('localhost', '2002', 'https://img.taoke.example/p/2002.jpg', '法式碎花连衣裙', 129, 30, 10, 20, 85),
('localhost', '2003', 'https://img.taoke.example/p/2003.jpg', '男士透气运动鞋', 129.5, 20, 0, 10, 90);

-- 分类页 father.aspx?id=1、标签页 tag.aspx?tag=1：载入 "/" + skin + "/index.ascx"，故 skin 为 skin/default
insert into [ao_site] (siteurl, website, pid, appkey, skin) values
('localhost', '淘客导购', 'mm_10000000_20000000_30000000', '23456789', 'skin/default');

insert into [ao_tag] (siteid, tkname, tagname, keywords, description) values
(1, 'localhost', '女装', '女装,连衣裙,半身裙', '当季热门女装优惠券。'),
(2, 'localhost', '男装', '男装,运动鞋', '男装、鞋靴优惠券。');

insert into [ao_tags] (siteid, tkname, name, tagname, keywords) values
(1, 'localhost', '连衣裙', 'lianyiqun', '连衣裙,雪纺'),
(1, 'localhost', '半身裙', 'banshenqun', '半身裙,百褶裙');

insert into [ao_type] (itmegs) values
('nvzhuang'),
('nanzhuang');

insert into [ao_item] (tkname, type, itmegs, tagname, tag, name, IsLt20, IsLt25, isview, fid, xid, codeid) values
('localhost', 1, 'lianyiqun', '连衣裙', 'lianyiqun', '连衣裙', 0, 0, 1, 3, 1, 3),
('localhost', 1, 'banshenqun', '半身裙', 'banshenqun', '半身裙', 0, 0, 1, 2, 1, 2),
('localhost', 2, 'yundongxie', '运动鞋', 'yundongxie', '运动鞋', 0, 0, 1, 1, 1, 1);

-- list.ascx.cs（分类、标签页的列表，fatherid 对应 father.aspx 的 id）
insert into [taoke_kind] (host, fatherid, px, itemid, title, link, img1, zkprice, coupon_amount) values
('localhost', 1, 1, '1001', '夏季新款雪纺连衣裙', 'https://detail.tmall.example/item.htm?id=1001', 'lianyiqun1001.jpg', 89.9, '20'),
('localhost', 1, 2, '1002', '高腰百褶半身裙', 'https://item.taobao.com/item.htm?id=1002', 'banshenqun1002.jpg', 59, '10'),
('localhost', 2, 3, '1003', '男士透气运动鞋', 'https://detail.tmall.example/item.htm?id=1003', 'https://img.taoke.example/p/1003.jpg', 129.5, '30');

-- 搜索页 sousuo.aspx：载入 skin/<skinname>/Web_Search.ascx
insert into [tb_taoquan_webrights] (webname, weburl, inwebid, pid, appkey, skinname) values
('localhost', 'localhost', '1', 'mm_10000000_20000000_30000000', '23456789', 'default');

insert into [tb_taoquan_web] (webname, weburl) values
('淘客导购', 'localhost');

insert into [kw] (Title, Clicks) values
('优惠150元的通用幼教平台150', 7000),
('优惠120元的通用幼教平台120', 3000);

-- 首页内容 skin/default/index_content.ascx（skin_default_default.cs）
insert into [ET_indexslides] (site, title, img) values
('localhost', '今日精选', '/sousuo.aspx?key=精选'),
('localhost', '限时秒杀', '/sousuo.aspx?key=秒杀');

insert into [ET_fenquns] (fenqunname) values
('女装群'),
('数码群');

insert into [ET_indexslide_url] (slideid, fenqunid, title, url, img, isuse) values
(1, 1, '雪纺连衣裙 券后89.9元', '/index.aspx?keyid=1', '', 1),
(1, 1, '百褶半身裙 第二件半价', '/index.aspx?keyid=1', '', 1),
(2, 2, '蓝牙耳机 限时秒杀', '/sousuo.aspx?key=蓝牙耳机', '', 1),
(2, 2, '已下架的链接', '/', '', 0);

insert into [ET_indextags] (site, title, isuse) values
('localhost', '夏日清凉', 1),
('localhost', '开学季', 1),
('localhost', '已停用专题', 0);

insert into [ET_tagwords] (site, keyword, nid, classid, title, num) values
('localhost', '连衣裙', 'https://s.taoke.example/searchActivity', 1, '女装', 50),
('localhost', '运动鞋', '运动鞋', 2, '鞋靴', 35.5),
('localhost', '蓝牙耳机', '蓝牙耳机', 3, '数码', 20);

-- skin_default_lproduct.ascx.cs（id=1 → Nbeizhu nvzhuang）、skin_classs.ascx.cs（sid=1）；
-- NClass 按 appSettings url_name 为 2 或未列出的值时的 .html 形式
insert into [newstype] (Nbeizhu) values
('nvzhuang'),
('nanzhuang');

insert into [NewsTable] (NClass, NTitle, Nurl, NImgurl, Ncontent) values
('http://localhost/nvzhuang.html', '夏季新款雪纺连衣裙', 'https://detail.tmall.example/item.htm?id=1001', '雪纺连衣裙', 89.9),
('http://localhost/nvzhuang.html', '高腰百褶半身裙', 'https://img.taoke.example/p/1002.jpg', 'img.taoke.example/p/1002.jpg', 59),
('http://localhost/1.html', '男士透气运动鞋', 'https://detail.tmall.example/item.htm?id=1003', '透气运动鞋', 129.5);

-- 管理员 admin，密码 admin888 的 MD5（大写十六进制）
insert into [dorvitra_admin] (adminuser, adminpass) values
('admin', '7FEF6171469E80D32C0559F88B377245');
