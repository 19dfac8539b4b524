#!/usr/bin/env bash
# Starts MariaDB, loads db/schema.sql, builds, and serves src/ at http://127.0.0.1:8080/frmSpecification.aspx
set -e
cd "$(dirname "$0")"
mkdir -p run
service mariadb start
mysql < db/schema.sql
dotnet build src
pkill -f fastcgi-mono-server4 || true
nginx -p "$PWD/" -c nginx.conf -s stop 2>/dev/null || true
fastcgi-mono-server4 --applications=/:"$PWD/src" --socket=tcp:127.0.0.1:9000 > run/fastcgi.log 2>&1 &
nginx -p "$PWD/" -c nginx.conf
# The first request compiles the pages; wait for it.
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/frmLogin.aspx && exit 0
    sleep 2
done
echo "the site did not answer" >&2
exit 1
