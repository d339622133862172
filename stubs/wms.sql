-- Stand-in for the FangPage host framework's own tables (SQLite), with a small seed.
CREATE TABLE WMS_SortApp (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    indexpage TEXT NOT NULL DEFAULT ''
);
CREATE TABLE WMS_Sort (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    channelid INTEGER NOT NULL DEFAULT 0,
    appid INTEGER NOT NULL DEFAULT 0,
    parentid INTEGER NOT NULL DEFAULT 0,
    subcounts INTEGER NOT NULL DEFAULT 0,
    display INTEGER NOT NULL DEFAULT 0,
    name TEXT NOT NULL DEFAULT '',
    types TEXT NOT NULL DEFAULT ''
);
CREATE TABLE WMS_Type (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    display INTEGER NOT NULL DEFAULT 0,
    name TEXT NOT NULL DEFAULT ''
);
CREATE TABLE WMS_User (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    isperm INTEGER NOT NULL DEFAULT 0,
    name TEXT NOT NULL DEFAULT ''
);
CREATE TABLE WMS_Attach (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    attachid TEXT NOT NULL DEFAULT '',
    postid INTEGER NOT NULL DEFAULT 0,
    uid INTEGER NOT NULL DEFAULT 0,
    name TEXT NOT NULL DEFAULT '',
    filepath TEXT NOT NULL DEFAULT ''
);

INSERT INTO WMS_SortApp (id, indexpage) VALUES (1, 'newsmanage.aspx'), (2, 'articlemanage.aspx');
-- Channel 1: news 1 > 2 > 3, news 4, and the single-page category 5.
INSERT INTO WMS_Sort (id, channelid, appid, parentid, subcounts, display, name, types) VALUES
    (1, 1, 1, 0, 1, 1, '新闻中心', '1,2'),
    (2, 1, 1, 1, 1, 1, '国内新闻', ''),
    (3, 1, 1, 2, 0, 1, '本地新闻', ''),
    (4, 1, 1, 0, 0, 2, '通知公告', ''),
    (5, 1, 2, 0, 0, 3, '关于我们', '');
INSERT INTO WMS_Type (id, display, name) VALUES (1, 1, '图片'), (2, 2, '视频');
INSERT INTO WMS_User (id, isperm, name) VALUES (1, 1, 'admin'), (2, 0, 'editor');
