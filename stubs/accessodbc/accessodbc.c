/*
 * Stand-in for the Microsoft Access ODBC driver ("Microsoft Access Driver (*.mdb)").
 * A unixODBC driver that hands every call to Debian's SQLite ODBC driver (libsqlite3odbc.so,
 * path SQLITEODBC set by the Makefile) and changes only what Access does differently:
 *  - SQL text: #date# (M/d/yyyy h:mm:ss AM|PM or yyyy.MM.dd) becomes 'yyyy-MM-dd HH:mm:ss',
 *    #date# + N becomes the date N days later (capped at 9999-12-31 23:59:59);
 *  - a column declared "single" is reported as SQL_REAL;
 *  - DBQ=<file> (in the connection string or the DSN) becomes Database=<file>, \ turned to /;
 *    a missing file is not created (NoCreat=1): Access fails to open it.
 * Only ANSI entry points are exported; unixODBC converts the application's W calls to them.
 * Errors go through SQLError, as unixODBC does with the SQLite driver itself: the driver manager
 * keeps them and answers the application's SQLGetDiagRec/SQLGetDiagField (and SQLGetFunctions).
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sql.h>
#include <sqlext.h>
#include <odbcinst.h>

static void *fn(const char *name)
{
	static void *lib;
	if (!lib && !(lib = dlopen(SQLITEODBC, RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND)))
		fprintf(stderr, "accessodbc: %s\n", dlerror());
	return lib ? dlsym(lib, name) : NULL;
}

#define REAL(name) __typeof__(&name) f = fn(#name)
#define FWD(name, params, args) \
	SQLRETURN SQL_API name params { REAL(name); return f ? f args : SQL_ERROR; }

FWD(SQLAllocHandle, (SQLSMALLINT t, SQLHANDLE in, SQLHANDLE *out), (t, in, out))
FWD(SQLFreeHandle, (SQLSMALLINT t, SQLHANDLE h), (t, h))
FWD(SQLSetEnvAttr, (SQLHENV h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER n), (h, a, v, n))
FWD(SQLSetConnectAttr, (SQLHDBC h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER n), (h, a, v, n))
FWD(SQLGetConnectAttr, (SQLHDBC h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER n, SQLINTEGER *l), (h, a, v, n, l))
FWD(SQLSetStmtAttr, (SQLHSTMT h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER n), (h, a, v, n))
FWD(SQLGetStmtAttr, (SQLHSTMT h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER n, SQLINTEGER *l), (h, a, v, n, l))
FWD(SQLGetInfo, (SQLHDBC h, SQLUSMALLINT i, SQLPOINTER v, SQLSMALLINT n, SQLSMALLINT *l), (h, i, v, n, l))
FWD(SQLDisconnect, (SQLHDBC h), (h))
FWD(SQLEndTran, (SQLSMALLINT t, SQLHANDLE h, SQLSMALLINT c), (t, h, c))
FWD(SQLError, (SQLHENV e, SQLHDBC c, SQLHSTMT h, SQLCHAR *st, SQLINTEGER *ne, SQLCHAR *m,
	SQLSMALLINT n, SQLSMALLINT *l), (e, c, h, st, ne, m, n, l))
FWD(SQLGetDescField, (SQLHDESC h, SQLSMALLINT r, SQLSMALLINT i, SQLPOINTER v, SQLINTEGER n,
	SQLINTEGER *l), (h, r, i, v, n, l))
FWD(SQLBindCol, (SQLHSTMT h, SQLUSMALLINT c, SQLSMALLINT t, SQLPOINTER v, SQLLEN n, SQLLEN *l),
	(h, c, t, v, n, l))
FWD(SQLBindParameter, (SQLHSTMT h, SQLUSMALLINT p, SQLSMALLINT io, SQLSMALLINT ct, SQLSMALLINT st,
	SQLULEN sz, SQLSMALLINT dd, SQLPOINTER v, SQLLEN n, SQLLEN *l), (h, p, io, ct, st, sz, dd, v, n, l))
FWD(SQLExecute, (SQLHSTMT h), (h))
FWD(SQLNumResultCols, (SQLHSTMT h, SQLSMALLINT *n), (h, n))
FWD(SQLRowCount, (SQLHSTMT h, SQLLEN *n), (h, n))
FWD(SQLFetch, (SQLHSTMT h), (h))
FWD(SQLGetData, (SQLHSTMT h, SQLUSMALLINT c, SQLSMALLINT t, SQLPOINTER v, SQLLEN n, SQLLEN *l),
	(h, c, t, v, n, l))
FWD(SQLMoreResults, (SQLHSTMT h), (h))
FWD(SQLCloseCursor, (SQLHSTMT h), (h))
FWD(SQLFreeStmt, (SQLHSTMT h, SQLUSMALLINT o), (h, o))
FWD(SQLCancel, (SQLHSTMT h), (h))

/* ---- SQL text: Access date literals ---- */

static long daynum(int y, int m, int d)	/* days since 0000-03-01 */
{
	y -= m <= 2;
	int doy = (153 * (m > 2 ? m - 3 : m + 9) + 2) / 5 + d - 1;
	return 146097L * (y / 400) + (y % 400) * 365 + (y % 400) / 4 - (y % 400) / 100 + doy;
}

static void civil(long z, int *y, int *m, int *d)
{
	long doe = z % 146097;
	long yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
	long doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
	long mp = (5 * doy + 2) / 153;
	*d = doy - (153 * mp + 2) / 5 + 1;
	*m = mp < 10 ? mp + 3 : mp - 9;
	*y = z / 146097 * 400 + yoe + (*m <= 2);
}

/* s..e is the text between the two #; writes the literal to out, returns its length or 0 */
static int datelit(const char *s, const char *e, long plus, char *out)
{
	char t[48], ap[2] = "";
	int y, m, d, H = 0, M = 0, S = 0, k = 0, r;
	if (e - s >= (long)sizeof t)
		return 0;
	memcpy(t, s, e - s);
	t[e - s] = 0;
	r = sscanf(t, "%d/%d/%d%n %d:%d:%d%n %1[AaPp]%*[Mm]%n", &m, &d, &y, &k, &H, &M, &S, &k, ap, &k);
	if (r < 3) {
		k = 0;
		if (sscanf(t, "%d.%d.%d%n", &y, &m, &d, &k) != 3)
			return 0;
	}
	if (t[k] || m < 1 || m > 12 || d < 1 || d > 31 || y < 1 || H > 23 || M > 59 || S > 59)
		return 0;
	if (*ap && H == 12)
		H = 0;
	if (*ap == 'P' || *ap == 'p')
		H += 12;
	civil(daynum(y, m, d) + plus, &y, &m, &d);
	if (y > 9999)
		return sprintf(out, "'9999-12-31 23:59:59'");
	return sprintf(out, "'%04d-%02d-%02d %02d:%02d:%02d'", y, m, d, H, M, S);
}

static char *fixsql(const char *in, SQLINTEGER n)
{
	size_t len = n == SQL_NTS ? strlen(in) : (size_t)n;
	const char *p = in, *end = in + len;
	char *out = malloc(3 * len + 32), *o = out;
	int quoted = 0;
	if (!out)
		return NULL;
	while (p < end) {
		const char *e = *p == '#' && !quoted ? memchr(p + 1, '#', end - p - 1) : NULL;
		if (e) {
			const char *q = e + 1;
			long plus = 0;
			while (q < end && *q == ' ')
				q++;
			if (q < end && *q == '+') {
				char *ne;
				while (++q < end && *q == ' ')
					;
				plus = strtol(q, &ne, 10);
				q = ne > q ? ne : e + 1;
			} else
				q = e + 1;
			int w = datelit(p + 1, e, plus, o);
			if (w) {
				o += w;
				p = q;
				continue;
			}
		}
		if (*p == '\'')
			quoted = !quoted;
		*o++ = *p++;
	}
	*o = 0;
	return out;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT h, SQLCHAR *sql, SQLINTEGER n)
{
	REAL(SQLExecDirect);
	char *t = fixsql((char *)sql, n);
	SQLRETURN r = f && t ? f(h, (SQLCHAR *)t, SQL_NTS) : SQL_ERROR;
	free(t);
	return r;
}

SQLRETURN SQL_API SQLPrepare(SQLHSTMT h, SQLCHAR *sql, SQLINTEGER n)
{
	REAL(SQLPrepare);
	char *t = fixsql((char *)sql, n);
	SQLRETURN r = f && t ? f(h, (SQLCHAR *)t, SQL_NTS) : SQL_ERROR;
	free(t);
	return r;
}

/* ---- column types: Access Single is SQL_REAL ---- */

static int issingle(SQLHSTMT h, SQLUSMALLINT c)
{
	REAL(SQLColAttribute);
	char t[32] = "";
	SQLSMALLINT l;
	return f && SQL_SUCCEEDED(f(h, c, SQL_DESC_TYPE_NAME, t, sizeof t, &l, NULL)) && !strcasecmp(t, "single");
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT h, SQLUSMALLINT c, SQLUSMALLINT i, SQLPOINTER v,
	SQLSMALLINT n, SQLSMALLINT *l, SQLLEN *num)
{
	REAL(SQLColAttribute);
	SQLRETURN r = f ? f(h, c, i, v, n, l, num) : SQL_ERROR;
	if (SQL_SUCCEEDED(r) && num && (i == SQL_DESC_TYPE || i == SQL_DESC_CONCISE_TYPE) && issingle(h, c))
		*num = SQL_REAL;	/* SQL_COLUMN_TYPE is SQL_DESC_CONCISE_TYPE */
	return r;
}

SQLRETURN SQL_API SQLDescribeCol(SQLHSTMT h, SQLUSMALLINT c, SQLCHAR *name, SQLSMALLINT n,
	SQLSMALLINT *l, SQLSMALLINT *type, SQLULEN *sz, SQLSMALLINT *dd, SQLSMALLINT *nl)
{
	REAL(SQLDescribeCol);
	SQLRETURN r = f ? f(h, c, name, n, l, type, sz, dd, nl) : SQL_ERROR;
	if (SQL_SUCCEEDED(r) && type && issingle(h, c))
		*type = SQL_REAL;
	return r;
}

/* ---- connecting: DBQ= is the database file ---- */

static void slashes(char *s)
{
	for (; *s; s++)
		if (*s == '\\')
			*s = '/';
}

/* copy the connection string, DBQ=x turned into Database=x (a DSN's DBQ added the same way), NoCreat=1 */
static SQLRETURN drvconnect(SQLHDBC h, SQLHWND w, const char *in, size_t len, SQLCHAR *out,
	SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT how)
{
	REAL(SQLDriverConnect);
	char *s = malloc(2 * len + 1100), *o = s, dsn[256] = "", dbq[1024];
	const char *p = in, *end = in + len;
	int hasdb = 0;
	SQLRETURN r;
	if (!s)
		return SQL_ERROR;
	while (p < end) {
		const char *eq = memchr(p, '=', end - p), *v, *e;
		if (!eq)
			break;
		v = eq + 1;
		for (e = v; e < end && *e != ';'; e++)
			if (*e == '{')
				while (e + 1 < end && *e != '}')
					e++;
		while (p < eq && *p == ' ')
			p++;
		if (eq - p == 3 && !strncasecmp(p, "DBQ", 3)) {
			o += sprintf(o, "Database=%.*s;", (int)(e - v), v);
			slashes(o - (e - v) - 1);
			hasdb = 1;
		} else {
			if (eq - p == 8 && !strncasecmp(p, "Database", 8))
				hasdb = 1;
			if (eq - p == 3 && !strncasecmp(p, "DSN", 3) && e - v < (long)sizeof dsn)
				sprintf(dsn, "%.*s", (int)(e - v), v);
			o += sprintf(o, "%.*s;", (int)(e - p), p);
		}
		p = e < end ? e + 1 : end;
	}
	o += sprintf(o, "NoCreat=1;");
	if (!hasdb && *dsn && SQLGetPrivateProfileString(dsn, "DBQ", "", dbq, sizeof dbq, "odbc.ini") > 0) {
		slashes(dbq);
		sprintf(o, "Database=%s;", dbq);
	}
	r = f ? f(h, w, (SQLCHAR *)s, SQL_NTS, out, outmax, outlen, how) : SQL_ERROR;
	free(s);
	return r;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC h, SQLHWND w, SQLCHAR *in, SQLSMALLINT n, SQLCHAR *out,
	SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT how)
{
	return drvconnect(h, w, (char *)in, n == SQL_NTS ? strlen((char *)in) : (size_t)n, out, outmax, outlen, how);
}
