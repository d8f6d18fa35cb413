#!/bin/bash
# Builds everything: the Access ODBC driver stand-in, the ServiceController stand-in, WebReports2 (the site's
# bin/), the label database local.mdb, the Cassini updater, TestCassiniUpdating and the tests.
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
make -s -C "$ROOT/stubs/accessodbc"
build() { flock /tmp/wr2build.lock dotnet build -nologo -v q -clp:ErrorsOnly "$ROOT/$1"; }
build WebReports2/src/WebReports2.csproj
[ -f "$ROOT/CassiniUpdatingTo32/src/CassiniUpdatingTo32.csproj" ] && build CassiniUpdatingTo32/src/CassiniUpdatingTo32.csproj
[ -f "$ROOT/WebReports2/src/TestCassiniUpdating/TestCassiniUpdating.csproj" ] && build WebReports2/src/TestCassiniUpdating/TestCassiniUpdating.csproj
build tests/WebReports2.Tests.csproj
SITE="$ROOT/WebReports2/src"
if [ ! -f "$SITE/local.mdb" ] || [ "$SITE/local.sql" -nt "$SITE/local.mdb" ]; then
  rm -f "$SITE/local.mdb"; sqlite3 "$SITE/local.mdb" < "$SITE/local.sql"
fi
