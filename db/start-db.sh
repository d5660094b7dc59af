#!/usr/bin/env bash
# Starts MariaDB for the suite on 127.0.0.1 with a data folder of its own, and leaves a running one alone.
# On first start it creates the root/123 login; every start (re)loads db/schema.sql, whose statements are idempotent.
# Usage: db/start-db.sh [port] [data folder]     (defaults: 9171, .data/mysql beside this project)
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-9171}
data=${2:-$here/../.data/mysql}
mkdir -p "$data"
data=$(cd "$data" && pwd)
sock="$data/mysqld.sock"
ping() { mysqladmin --no-defaults --protocol=tcp -h127.0.0.1 -P"$port" -uroot -p123 ping >/dev/null 2>&1; }
if ping; then
  exit 0
fi
if [ ! -d "$data/mysql" ]; then
  mariadb-install-db --no-defaults --datadir="$data" --user="$(id -un)" --auth-root-authentication-method=normal >"$data/install.log" 2>&1
  fresh=1
fi
setsid mariadbd --no-defaults --datadir="$data" --port="$port" --bind-address=127.0.0.1 --socket="$sock" \
  --user="$(id -un)" --pid-file="$data/mysqld.pid" --log-error="$data/error.log" --character-set-server=utf8mb4 \
  </dev/null >/dev/null 2>&1 &
for i in $(seq 1 120); do
  mysqladmin --no-defaults --socket="$sock" -uroot -p123 ping >/dev/null 2>&1 && break
  mysqladmin --no-defaults --socket="$sock" -uroot ping >/dev/null 2>&1 && break
  sleep 0.5
done
if [ -n "$fresh" ]; then
  mysql --no-defaults --socket="$sock" -uroot <<SQL
ALTER USER 'root'@'localhost' IDENTIFIED BY '123';
CREATE USER IF NOT EXISTS 'root'@'127.0.0.1' IDENTIFIED BY '123';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'127.0.0.1' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SQL
fi
mysql --no-defaults --protocol=tcp -h127.0.0.1 -P"$port" -uroot -p123 < "$here/schema.sql"
ping
