-- Tables of NewsInfo and ArticleInfo (SQLite).
CREATE TABLE News_News (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    uid INTEGER NOT NULL DEFAULT 0,
    channelid INTEGER NOT NULL DEFAULT 0,
    sortid INTEGER NOT NULL DEFAULT 0,
    typelist TEXT NOT NULL DEFAULT '',
    title TEXT NOT NULL DEFAULT '',
    subtitle TEXT NOT NULL DEFAULT '',
    color TEXT NOT NULL DEFAULT '',
    strong INTEGER NOT NULL DEFAULT 0,
    keywords TEXT NOT NULL DEFAULT '',
    otherurl TEXT NOT NULL DEFAULT '',
    content TEXT NOT NULL DEFAULT '',
    description TEXT NOT NULL DEFAULT '',
    img TEXT NOT NULL DEFAULT '',
    file TEXT NOT NULL DEFAULT '',
    source TEXT NOT NULL DEFAULT '',
    author TEXT NOT NULL DEFAULT '',
    postdatetime DATETIME NOT NULL,
    views INTEGER NOT NULL DEFAULT 0,
    downloads INTEGER NOT NULL DEFAULT 0,
    comments INTEGER NOT NULL DEFAULT 0,
    attachid TEXT NOT NULL DEFAULT '',
    editor TEXT NOT NULL DEFAULT '',
    status INTEGER NOT NULL DEFAULT 0,
    allowcomment INTEGER NOT NULL DEFAULT 0,
    allowcopy INTEGER NOT NULL DEFAULT 0,
    istop INTEGER NOT NULL DEFAULT 0
);
CREATE INDEX News_News_sortid ON News_News (sortid, status, postdatetime);

-- The single-page article of a category: its key is the category's id.
CREATE TABLE News_Article (
    sortid INTEGER PRIMARY KEY,
    title TEXT NOT NULL DEFAULT '',
    img TEXT NOT NULL DEFAULT '',
    description TEXT NOT NULL DEFAULT '',
    content TEXT NOT NULL DEFAULT '',
    attachid TEXT NOT NULL DEFAULT ''
);
