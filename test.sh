#!/bin/bash
# Builds everything, starts a test instance of the site (127.0.0.1:8181, data in data-test/), runs the xunit
# tests under Mono and stops the site. Arguments go to xunit.console (e.g. -class WebReports2.Tests.ChartTests).
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
exec 9>/tmp/wr2-test.lock; flock 9   # one test run at a time on this machine
"$ROOT/build.sh"
export SITE_DATA="$ROOT/data-test" SITE_URL="http://127.0.0.1:8181/"
DATA_DIR="$SITE_DATA" "$ROOT/start.sh" stop
rm -rf "$SITE_DATA"
DATA_DIR="$SITE_DATA" PORT=8181 "$ROOT/start.sh" 9>&-
trap 'DATA_DIR="$SITE_DATA" "$ROOT/start.sh" stop' EXIT
export ODBCSYSINI="$SITE_DATA/odbc" MONO_IOMAP=all
PACKAGES="$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')"
cd "$ROOT/tests/bin"
mono "$PACKAGES/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" WebReports2.Tests.dll -noshadow "$@"
