#!/usr/bin/env bash
# Installs MariaDB where it is missing, starts it in Oracle mode (the dialect of the service's SQL),
# creates the database and user of src/appsettings.json and loads src/schema.sql.
set -euo pipefail
cd "$(dirname "$0")"

if ! dpkg -s mariadb-server >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

conf=/etc/mysql/mariadb.conf.d/99-beltalin.cnf
settings=$'[mysqld]\nsql_mode=ORACLE\nlower_case_table_names=1'
if [ "$(cat "$conf" 2>/dev/null)" != "$settings" ]; then
  echo "$settings" > "$conf"
  service mariadb stop || true
fi
service mariadb status >/dev/null || service mariadb start

mariadb -e "CREATE DATABASE IF NOT EXISTS beltalin;
  CREATE USER IF NOT EXISTS 'beltalin'@'localhost' IDENTIFIED BY 'beltalin';
  GRANT ALL ON beltalin.* TO 'beltalin'@'localhost';"
mariadb beltalin < src/schema.sql
