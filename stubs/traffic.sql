-- Stand-in: the schema of the cafe program's traffic database (TrueCafeTrafficDatabase), made for
-- SQLite and read through the stand-in "Microsoft Access Driver (*.mdb)" (stubs/). Only table URL
-- as the URL log (DURLlog, WUC_URLlog) reads it; url_date is ISO text 'yyyy-MM-dd HH:mm:ss'.
-- Make a database: sqlite3 traffic.db < traffic.sql
create table URL (
  url_date datetime,
  source_ip varchar(50),
  host varchar(255),
  file text
);
