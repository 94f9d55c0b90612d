#!/bin/bash
# Builds the library, starts MariaDB, creates the pos database when it is missing,
# and serves the site at http://127.0.0.1:8080/settingOtherIncome.aspx
set -e
cd "$(dirname "$0")"
dotnet build src/Program.csproj -nologo -v q > build.log
service mariadb start > /dev/null
mysql -e "CREATE USER IF NOT EXISTS pos@localhost IDENTIFIED BY 'pos'; GRANT ALL ON pos.* TO pos@localhost"
mysql -e "USE pos" 2> /dev/null || { mysql -e "CREATE DATABASE pos"; mysql pos < db/schema.sql; }
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 > mono.log 2>&1 &
echo $! > mono.pid
nginx -p . -c nginx.conf
echo "Serving http://127.0.0.1:8080/settingOtherIncome.aspx"
