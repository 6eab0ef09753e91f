create table Archives (recId integer primary key, dept text, type text, date text, person text, key text, project text, fileName text, userId integer);
create table WordArchives (recId integer primary key, dept text, type text, date text, person text, key text, project text, fileName text, userId integer);
create table Photos (recId integer primary key, dept text, date text, person text, key text, project text, fileName text, userId integer);
create table User (Uno integer primary key, Uname text, Upwd text, Ulevel integer default 0);
