#!/usr/bin/env bash
# Starts MariaDB for LTax4 in its own data folder, on 127.0.0.1:${DB_PORT:-10500}, and loads
# db/schema.sql into the database `assesment` for the user test / YOUR_PASSWORD: the fallback
# connection string of DatabaseContext. The schema is loaded when the database is new;
# `--reset` drops the database first, so it starts empty.
# The SQL mode is the old non-strict one: the migration's given SQL compares int columns with text.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${DB_PORT:-10500}
data=${DB_DATA:-$root/.db/$port}
sock=$data/mysqld.sock
user=$(whoami)
sql() { mariadb --no-defaults --socket="$sock" -uroot "$@"; }

if ! mariadb-admin --no-defaults --socket="$sock" -uroot ping >/dev/null 2>&1; then
  if [ ! -d "$data/mysql" ]; then
    mkdir -p "$data"
    mariadb-install-db --no-defaults --datadir="$data" --user="$user" --lower-case-table-names=1 \
      --auth-root-authentication-method=socket --skip-test-db >"$data/install.log" 2>&1
  fi
  mariadbd --no-defaults --datadir="$data" --socket="$sock" --port="$port" --bind-address=127.0.0.1 \
    --user="$user" --lower-case-table-names=1 --character-set-server=utf8mb4 \
    --collation-server=utf8mb4_unicode_ci --sql-mode=NO_ENGINE_SUBSTITUTION --pid-file="$data/mysqld.pid" --log-error="$data/error.log" \
    >/dev/null 2>&1 &
  for _ in $(seq 1 60); do
    mariadb-admin --no-defaults --socket="$sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
  done
fi

if [ "${1:-}" = "--reset" ]; then
  sql -e "DROP DATABASE IF EXISTS assesment"
fi
if [ -z "$(sql -N -e "SHOW DATABASES LIKE 'assesment'")" ]; then
  sql <<'SQL'
CREATE DATABASE assesment CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
CREATE USER IF NOT EXISTS 'test'@'localhost' IDENTIFIED BY 'YOUR_PASSWORD';
CREATE USER IF NOT EXISTS 'test'@'%' IDENTIFIED BY 'YOUR_PASSWORD';
GRANT ALL ON assesment.* TO 'test'@'localhost';
GRANT ALL ON assesment.* TO 'test'@'%';
SQL
  sql assesment <"$root/db/schema.sql"
fi
echo "MariaDB on 127.0.0.1:$port, database assesment"
