-- local.sql: the site's own label database (local.mdb), read by CAux.GRT(section, name).
-- One row in res for every GRT("section", "name") the code asks, with its English (eng) and
-- Russian (rus) text; the column read is the user's language (CultureInfo.ThreeLetterISOLanguageName).
-- The build turns this file into the SQLite file local.mdb in the site folder.

create table section (recno integer primary key, name varchar(64));
create table res (r_section integer, name varchar(64), eng varchar(255), rus varchar(255));

insert into section (recno, name) values (1, 'global');
insert into section (recno, name) values (2, 'common');
insert into section (recno, name) values (3, 'main');
insert into section (recno, name) values (4, 'service');
insert into section (recno, name) values (5, 'CLIENTmain');
insert into section (recno, name) values (6, 'reports');
insert into section (recno, name) values (7, 'shift_report');
insert into section (recno, name) values (8, 'client');
insert into section (recno, name) values (9, 'REPclient');
insert into section (recno, name) values (10, 'tickets');
insert into section (recno, name) values (11, 'top_up');
insert into section (recno, name) values (12, 'shift');
insert into section (recno, name) values (13, 'visit');
insert into section (recno, name) values (14, 'receipt');
insert into section (recno, name) values (15, 'servicelist');
insert into section (recno, name) values (16, 'station');
insert into section (recno, name) values (17, 'inventory');
insert into section (recno, name) values (18, 'traffic');

-- global
insert into res (r_section, name, eng, rus) values (1, 'amount', 'Quantity', 'Количество');
insert into res (r_section, name, eng, rus) values (1, 'cancel', 'Cancel', 'Отмена');
insert into res (r_section, name, eng, rus) values (1, 'comments', 'Comments', 'Комментарий');
insert into res (r_section, name, eng, rus) values (1, 'currency', 'Currency sign', 'Знак валюты');
insert into res (r_section, name, eng, rus) values (1, 'date', 'Date', 'Дата');
insert into res (r_section, name, eng, rus) values (1, 'hours', 'by hour', 'по часам');
insert into res (r_section, name, eng, rus) values (1, 'income', 'Income', 'Доход');
insert into res (r_section, name, eng, rus) values (1, 'minutes', 'Minutes', 'Минуты');
insert into res (r_section, name, eng, rus) values (1, 'name', 'Name', 'Название');
insert into res (r_section, name, eng, rus) values (1, 'ok', 'OK', 'ОК');
insert into res (r_section, name, eng, rus) values (1, 'operator', 'Operator', 'Оператор');
insert into res (r_section, name, eng, rus) values (1, 'payment', 'Payment', 'Оплата');
insert into res (r_section, name, eng, rus) values (1, 'payment_2', 'Post-paid', 'Постоплата');
insert into res (r_section, name, eng, rus) values (1, 'show', 'Show', 'Показать');
insert into res (r_section, name, eng, rus) values (1, 'total', 'Total', 'Итого');
insert into res (r_section, name, eng, rus) values (1, 'user', 'User', 'Пользователь');

-- common
insert into res (r_section, name, eng, rus) values (2, 'deniedmsg', 'Access denied', 'Доступ запрещён');

-- main
insert into res (r_section, name, eng, rus) values (3, 'clear', 'Clear', 'Очистить');
insert into res (r_section, name, eng, rus) values (3, 'options', 'Options', 'Настройки');
insert into res (r_section, name, eng, rus) values (3, 'reports', 'Reports', 'Отчёты');

-- service
insert into res (r_section, name, eng, rus) values (4, 'begin', 'Begin', 'Начало');
insert into res (r_section, name, eng, rus) values (4, 'end', 'End', 'Конец');
insert into res (r_section, name, eng, rus) values (4, 'hour', 'hour', 'час');
insert into res (r_section, name, eng, rus) values (4, 'main', 'Main menu', 'Главное меню');

-- CLIENTmain
insert into res (r_section, name, eng, rus) values (5, 'enter', 'Log in', 'Вход');

-- reports
insert into res (r_section, name, eng, rus) values (6, 'all_customers', 'All customers', 'Все клиенты');
insert into res (r_section, name, eng, rus) values (6, 'attachements', 'As attachment', 'Вложением');
insert into res (r_section, name, eng, rus) values (6, 'details', 'Details', 'Подробно');
insert into res (r_section, name, eng, rus) values (6, 'extended_log', 'Extended log', 'Подробный журнал');
insert into res (r_section, name, eng, rus) values (6, 'fact', 'Fact', 'Факт');
insert into res (r_section, name, eng, rus) values (6, 'in', 'In', 'Приход');
insert into res (r_section, name, eng, rus) values (6, 'inventory_turnover', 'Inventory turnover', 'Оборот товаров');
insert into res (r_section, name, eng, rus) values (6, 'local_host_access_only', 'Local access only', 'Доступ только с этого компьютера');
insert into res (r_section, name, eng, rus) values (6, 'mail', 'Mail reports', 'Отчёты по почте');
insert into res (r_section, name, eng, rus) values (6, 'mail_log', 'Mail log', 'Журнал рассылки');
insert into res (r_section, name, eng, rus) values (6, 'members', 'Members', 'Члены клуба');
insert into res (r_section, name, eng, rus) values (6, 'out', 'Out', 'Расход');
insert into res (r_section, name, eng, rus) values (6, 'overall', 'Overall', 'Общий');
insert into res (r_section, name, eng, rus) values (6, 'payload', 'Payload', 'Загрузка');
insert into res (r_section, name, eng, rus) values (6, 'period_last_month', 'Last month', 'Прошлый месяц');
insert into res (r_section, name, eng, rus) values (6, 'period_last_week', 'Last week', 'Прошлая неделя');
insert into res (r_section, name, eng, rus) values (6, 'period_yesterday', 'Yesterday', 'Вчера');
insert into res (r_section, name, eng, rus) values (6, 'plan', 'Plan', 'План');
insert into res (r_section, name, eng, rus) values (6, 'print_color_blackwhite', 'Black and white', 'Чёрно-белый');
insert into res (r_section, name, eng, rus) values (6, 'print_color_color', 'Color', 'Цветной');
insert into res (r_section, name, eng, rus) values (6, 'print_color_grayscale', 'Grayscale', 'Оттенки серого');
insert into res (r_section, name, eng, rus) values (6, 'send_now', 'Send now', 'Отправить сейчас');
insert into res (r_section, name, eng, rus) values (6, 'span', 'Period', 'Период');
insert into res (r_section, name, eng, rus) values (6, 'staff', 'Staff', 'Персонал');
insert into res (r_section, name, eng, rus) values (6, 'topups', 'Top-ups', 'Пополнения');

-- shift_report (period names, see DateSpan.cs and WUC_DatePeriod.ascx.cs)
insert into res (r_section, name, eng, rus) values (7, 'period1', 'Today', 'Сегодня');
insert into res (r_section, name, eng, rus) values (7, 'period2', 'Yesterday', 'Вчера');
insert into res (r_section, name, eng, rus) values (7, 'period3', 'This week', 'Эта неделя');
insert into res (r_section, name, eng, rus) values (7, 'period4', 'Last week', 'Прошлая неделя');
insert into res (r_section, name, eng, rus) values (7, 'period5', 'This month', 'Этот месяц');
insert into res (r_section, name, eng, rus) values (7, 'period6', 'Last month', 'Прошлый месяц');
insert into res (r_section, name, eng, rus) values (7, 'period7', 'All time', 'Всё время');
insert into res (r_section, name, eng, rus) values (7, 'period8', 'This year', 'Этот год');
insert into res (r_section, name, eng, rus) values (7, 'period9', 'Last year', 'Прошлый год');
insert into res (r_section, name, eng, rus) values (7, 'top_ups', 'Top-ups', 'Пополнения');

-- client
insert into res (r_section, name, eng, rus) values (8, 'balance', 'Balance', 'Баланс');
insert into res (r_section, name, eng, rus) values (8, 'caption', 'Customer', 'Клиент');
insert into res (r_section, name, eng, rus) values (8, 'client', 'Customers', 'Клиенты');
insert into res (r_section, name, eng, rus) values (8, 'expire_date', 'Expires', 'Срок действия');
insert into res (r_section, name, eng, rus) values (8, 'name', 'Name', 'Имя');
insert into res (r_section, name, eng, rus) values (8, 'nick', 'Nick', 'Ник');
insert into res (r_section, name, eng, rus) values (8, 'service', 'Services', 'Услуги');
insert into res (r_section, name, eng, rus) values (8, 'station', 'Terminals', 'Терминалы');
insert into res (r_section, name, eng, rus) values (8, 'tab3', 'Report rights', 'Права на отчёты');
insert into res (r_section, name, eng, rus) values (8, 'tariff', 'Tariff', 'Тариф');

-- REPclient
insert into res (r_section, name, eng, rus) values (9, 'deleted', 'Deleted', 'Удалён');
insert into res (r_section, name, eng, rus) values (9, 'unit', 'Unit', 'Ед. изм.');
insert into res (r_section, name, eng, rus) values (9, 'visits', 'Sessions', 'Сеансы');

-- tickets
insert into res (r_section, name, eng, rus) values (10, 'face_value', 'Face value', 'Номинал');
insert into res (r_section, name, eng, rus) values (10, 'owner', 'Owner', 'Владелец');
insert into res (r_section, name, eng, rus) values (10, 'tickets', 'Tickets', 'Билеты');

-- top_up
insert into res (r_section, name, eng, rus) values (11, 'virtual_cash', 'Promotion', 'Бонус');

-- shift
insert into res (r_section, name, eng, rus) values (12, 'cash_desk', 'Cash desk', 'Касса');
insert into res (r_section, name, eng, rus) values (12, 'shift', 'Shift', 'Смена');
insert into res (r_section, name, eng, rus) values (12, 'shifts', 'Shifts', 'Смены');
insert into res (r_section, name, eng, rus) values (12, 'start_calc', 'Start (calc.)', 'Начало (расчёт)');
insert into res (r_section, name, eng, rus) values (12, 'start_fact', 'Start (fact)', 'Начало (факт)');
insert into res (r_section, name, eng, rus) values (12, 'stop_calc', 'End (calc.)', 'Конец (расчёт)');
insert into res (r_section, name, eng, rus) values (12, 'stop_fact', 'End (fact)', 'Конец (факт)');

-- visit
insert into res (r_section, name, eng, rus) values (13, 'amount', 'Amount', 'Сумма');
insert into res (r_section, name, eng, rus) values (13, 'caption', 'Session', 'Сеанс');
insert into res (r_section, name, eng, rus) values (13, 'payed', 'Paid', 'Оплачено');
insert into res (r_section, name, eng, rus) values (13, 'refresh', 'Refresh', 'Обновить');
insert into res (r_section, name, eng, rus) values (13, 'state_6', 'Opened', 'Открыт');
insert into res (r_section, name, eng, rus) values (13, 'state_7', 'Closed', 'Закрыт');
insert into res (r_section, name, eng, rus) values (13, 'units', 'Quantity', 'Количество');

-- receipt
insert into res (r_section, name, eng, rus) values (14, 'receipt', 'Receipt', 'Чек');

-- servicelist
insert into res (r_section, name, eng, rus) values (15, 'service', 'Service', 'Услуга');

-- station
insert into res (r_section, name, eng, rus) values (16, 'caption', 'Terminal', 'Терминал');

-- inventory
insert into res (r_section, name, eng, rus) values (17, 'available', 'In stock', 'В наличии');
insert into res (r_section, name, eng, rus) values (17, 'inventory', 'Inventory', 'Товары');

-- traffic
insert into res (r_section, name, eng, rus) values (18, 'file', 'File', 'Файл');
insert into res (r_section, name, eng, rus) values (18, 'host', 'Host', 'Хост');
insert into res (r_section, name, eng, rus) values (18, 'source_ip', 'Source IP', 'IP-адрес');
insert into res (r_section, name, eng, rus) values (18, 'url_log', 'URL log', 'Журнал URL');
