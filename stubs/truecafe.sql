-- Stand-in: the schema of the cafe program's (TrueCafe) database, made for SQLite and read through
-- the stand-in "Microsoft Access Driver (*.mdb)" (stubs/, hands on to Debian's SQLite ODBC driver).
-- Only the tables and columns WebReports2 reads or writes. Types as Access has them: ids integer,
-- dates datetime (ISO text 'yyyy-MM-dd HH:mm:ss'), money and divided numbers double, job.amount
-- single, flags text 'Y'/'N'. Rows: only what the program has from its install; no business data.
-- Make a database: sqlite3 truecafe.db < truecafe.sql

-- Options by section and name: 'global'/'club_name', 'local_language'/'global',
-- 'culture'/'currency_sign', 'printer'/'colorprofile', 'mailoptions'/<key>.
create table sys_options (
  section varchar(50),
  name varchar(50),
  val text
);

-- Service plans (tariffs) of customers and sessions.
create table service_plan (
  recno integer primary key,
  name varchar(100)
);

-- Customers, tickets (customer_type 2), members and staff (customer_type 1).
-- access_vector: char 1 '1' = staff, char 6 '1' = may use reports, char 10 '1' = admin pages.
-- payment: 2 = pre-paid, else post-paid. a_password: upper-case hex MD5 of the UTF-8 password.
-- reports_access: the report pages a staff user may open (PAccess), null = all reports.
create table client (
  recno integer primary key,
  nick varchar(50),
  fname varchar(100),
  a_password varchar(32),
  access_vector varchar(32),
  reports_access text,
  customer_type integer,
  payment integer,
  r_owner integer,
  r_service_plan integer,
  balance double,
  face_value double,
  expire_date datetime,
  address varchar(255),
  gender varchar(1),
  phone varchar(50),
  document varchar(100),
  bdate datetime,
  mdate datetime
);

-- Units of services (grid column "unit").
create table scale_unit (
  recno integer primary key,
  unit_name varchar(50)
);

-- Services; r_scale 5 = terminal time in minutes.
create table service (
  recno integer primary key,
  name varchar(100),
  r_scale integer,
  r_scale_unit integer,
  bdate datetime,
  mdate datetime
);

-- Terminals.
create table station (
  recno integer primary key,
  name varchar(100),
  bdate datetime,
  mdate datetime
);

create table cash_desk (
  recno integer primary key,
  name varchar(100)
);

-- Shifts: money counted by the program (calc) and by the operator (fact) at start and stop.
create table shift (
  recno integer primary key,
  r_cash_desk integer,
  r_start_operator integer,
  r_stop_operator integer,
  start_date datetime,
  stop_date datetime,
  start_calc double,
  start_fact double,
  payed_money double,
  stop_calc double,
  stop_fact double
);

-- Sessions (visits). r_user is the operator. receipt_printed 'Y'/'N'.
create table visit (
  recno integer primary key,
  name varchar(100),
  r_client integer,
  r_user integer,
  r_shift integer,
  r_service_plan integer,
  visit_date datetime,
  close_date datetime,
  balance double,
  payed_money double,
  receipt_printed varchar(1)
);

-- Services used in a session; discount in percent; amount in the service's units (minutes for
-- r_scale 5).
create table job (
  recno integer primary key,
  r_visit integer,
  r_service integer,
  r_station integer,
  start_time datetime,
  real_start_time datetime,
  amount single,
  cost double,
  discount double
);

-- Payments of post-paid sessions.
create table paid (
  recno integer primary key,
  r_visit integer,
  r_shift integer,
  bdate datetime,
  amount double
);

-- Top-ups; real_cash 'Y' = money taken, 'N' = promotion.
create table balance_change (
  recno integer primary key,
  r_client integer,
  r_shift integer,
  reg_date datetime,
  delta double,
  real_cash varchar(1),
  comments varchar(255)
);

-- Printed receipts; r_type 2 = of a top-up (r_object = balance_change.recno).
create table receipt (
  recno integer primary key,
  r_type integer,
  r_object integer,
  num integer
);

-- Services kept in stock.
create table inventory (
  recno integer primary key,
  r_service integer,
  mdate datetime
);

-- Stock received (quantity > 0) or written off (quantity < 0).
create table inventory_trans (
  recno integer primary key,
  r_inventory integer,
  r_user integer,
  bdate datetime,
  quantity double
);

-- Install rows.
insert into sys_options (section, name, val) values ('global', 'club_name', 'Internet cafe');

insert into service_plan (recno, name) values (1, 'Default');

insert into scale_unit (recno, unit_name) values (1, 'pcs');
insert into scale_unit (recno, unit_name) values (2, 'min');

insert into cash_desk (recno, name) values (1, 'Cash desk');

-- System clients: 1 the walk-in guest and 2 the program itself (neither signs in; recno 0 and 1
-- are left out of the customer lists, recno up to 3 out of the report rights page), 3 the
-- administrator, password 'admin'.
insert into client (recno, nick, fname, a_password, access_vector, reports_access, customer_type,
  payment, r_owner, r_service_plan, balance, bdate)
  values (1, 'guest', null, null, '0000000000', null, 0, 1, 3, 1, 0, datetime('now', 'localtime'));
insert into client (recno, nick, fname, a_password, access_vector, reports_access, customer_type,
  payment, r_owner, r_service_plan, balance, bdate)
  values (2, 'system', null, null, '0000000000', null, 0, 2, 3, 1, 0, datetime('now', 'localtime'));
insert into client (recno, nick, fname, a_password, access_vector, reports_access, customer_type,
  payment, r_owner, r_service_plan, balance, bdate)
  values (3, 'admin', 'Administrator', '21232F297A57A5A743894A0E4A801FC3', '1111111111', null, 1, 2, 3, 1, 0,
  datetime('now', 'localtime'));
