#!/usr/bin/env bash
# Stand-in for the SQL Server host: installs MariaDB from Debian's packages when it is missing,
# starts it, waits until it answers and creates the administrator login that INI/BRGCommonDB.ini
# names. Idempotent: it runs before every test run and every example run.
set -euo pipefail
ini="$(cd "$(dirname "$0")" && pwd)/INI/BRGCommonDB.ini"
value() { sed -n "s/^$1=//p" "$ini" | tr -d '\r' | head -n 1; }

if [ ! -x /usr/sbin/mariadbd ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null || true
fi
for _ in $(seq 1 60); do
  mariadb-admin ping >/dev/null 2>&1 && break
  sleep 1
done
mariadb-admin ping >/dev/null

user="$(value AdminUser)"
password="$(value AdminPassword)"
mariadb -uroot <<SQL
CREATE USER IF NOT EXISTS '$user'@'%' IDENTIFIED BY '$password';
ALTER USER '$user'@'%' IDENTIFIED BY '$password';
GRANT ALL PRIVILEGES ON *.* TO '$user'@'%' WITH GRANT OPTION;
SQL
echo "MariaDB is ready on port $(value BCL.Port)."
