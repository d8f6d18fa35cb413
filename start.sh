#!/bin/bash
# Starts the WebReports2 site: nginx (HTTP on 127.0.0.1:$PORT) in front of fastcgi-mono-server4,
# the stand-in for the Cassini web server. "./start.sh stop" stops it.
# Settings: PORT (default 8080), DATA_DIR (default ./data: databases, ODBC ini files, logs).
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
PORT="${PORT:-8080}"
DATA_DIR="$(mkdir -p "${DATA_DIR:-$ROOT/data}" && cd "${DATA_DIR:-$ROOT/data}" && pwd)"
SITE="$ROOT/WebReports2/src"

stop() {
  for p in nginx fastcgi; do
    [ -f "$DATA_DIR/$p.pid" ] && kill "$(cat "$DATA_DIR/$p.pid")" 2>/dev/null || true
    rm -f "$DATA_DIR/$p.pid"
  done
}
if [ "$1" = "stop" ]; then stop; exit 0; fi

[ -f "$SITE/bin/WebReports2.dll" ] && [ -f "$ROOT/stubs/accessodbc/libaccessodbc.so" ] || "$ROOT/build.sh"

# The cafe's databases, made from the stand-in schemas on first start.
[ -f "$DATA_DIR/truecafe.db" ] || sqlite3 "$DATA_DIR/truecafe.db" < "$ROOT/stubs/truecafe.sql"
[ -f "$DATA_DIR/traffic.db" ] || sqlite3 "$DATA_DIR/traffic.db" < "$ROOT/stubs/traffic.sql"

# ODBC: the Access driver stand-in and the two DSNs that web.config names.
mkdir -p "$DATA_DIR/odbc" "$DATA_DIR/tmp"
cat > "$DATA_DIR/odbc/odbcinst.ini" <<INI
[Microsoft Access Driver (*.mdb)]
Description=Stand-in for the Microsoft Access ODBC driver (SQLite underneath)
Driver=$ROOT/stubs/accessodbc/libaccessodbc.so
INI
cat > "$DATA_DIR/odbc/odbc.ini" <<INI
[TrueCafe]
Driver=Microsoft Access Driver (*.mdb)
DBQ=$DATA_DIR/truecafe.db

[TrueCafeTraffic]
Driver=Microsoft Access Driver (*.mdb)
DBQ=$DATA_DIR/traffic.db
INI

cat > "$DATA_DIR/nginx.conf" <<CONF
worker_processes 1;
pid $DATA_DIR/nginx.pid;
error_log $DATA_DIR/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $DATA_DIR/tmp;
  fastcgi_temp_path $DATA_DIR/tmp;
  proxy_temp_path $DATA_DIR/tmp;
  uwsgi_temp_path $DATA_DIR/tmp;
  scgi_temp_path $DATA_DIR/tmp;
  server {
    listen 127.0.0.1:$PORT;
    location / {
      root $SITE;
      index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$DATA_DIR/fastcgi.sock;
    }
  }
}
CONF

stop
rm -f "$DATA_DIR/fastcgi.sock"
cd "$SITE"
MONO_IOMAP=all ODBCSYSINI="$DATA_DIR/odbc" TMPDIR="$DATA_DIR/tmp" \
  setsid fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix:"$DATA_DIR/fastcgi.sock" \
  /logfile="$DATA_DIR/fastcgi.log" > "$DATA_DIR/fastcgi.out" 2>&1 < /dev/null &
echo $! > "$DATA_DIR/fastcgi.pid"
for i in $(seq 1 100); do [ -S "$DATA_DIR/fastcgi.sock" ] && break; sleep 0.2; done
chmod 666 "$DATA_DIR/fastcgi.sock" 2>/dev/null || true
nginx -c "$DATA_DIR/nginx.conf" -p "$DATA_DIR" -e "$DATA_DIR/nginx-error.log"
for i in $(seq 1 150); do
  curl -s -o /dev/null "http://127.0.0.1:$PORT/PLogin.aspx" && break; sleep 0.2
done
echo "WebReports2: http://127.0.0.1:$PORT/"
