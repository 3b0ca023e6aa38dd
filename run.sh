#!/bin/bash
# bash run.sh: builds the site and serves it at http://127.0.0.1:8080/.
# bash run.sh test: builds it and runs the tests on a copy with the tests' own data, at port 8081.
set -e
cd "$(dirname "$0")"
dotnet build src
site=$PWD/src port=8080
if [ "$1" = test ]; then
    site=$(mktemp -d) port=8081
    cp -r src/. "$site"
    rm -f "$site/App_Data/db.sqlite"
fi
db=$site/App_Data/db.sqlite
if [ ! -f "$db" ]; then
    sqlite3 "$db" < src/App_Data/schema.sql
    [ "$1" = test ] && sqlite3 "$db" < tests/data.sql
fi
run=$(mktemp -d)
sed "s/8080/$port/; s/9000/$((port + 1000))/" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$((port + 1000)) &
fcgi=$!
trap 'kill $fcgi; nginx -p "$run" -c nginx.conf -s stop' EXIT
nginx -p "$run" -c nginx.conf
until (echo > /dev/tcp/127.0.0.1/$((port + 1000))) 2> /dev/null; do sleep 1; done
if [ "$1" = test ]; then
    SITE=http://127.0.0.1:$port/ DB=$db dotnet test tests
else
    wait
fi
