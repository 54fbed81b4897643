#!/bin/sh
cd "$(dirname "$0")"
if [ "$1" = stop ]; then nginx -p "$PWD/" -c nginx.conf -s stop; kill $(cat fastcgi.pid); exit; fi
service postgresql start
DB=postgresql://belletra:belletra@127.0.0.1/belletra
psql $DB -c '' 2>/dev/null || { su postgres -c "psql -c \"CREATE ROLE belletra LOGIN PASSWORD 'belletra'\" -c 'CREATE DATABASE belletra OWNER belletra'" && psql $DB -f src/App_Data/schema.sql; } || exit 1
dotnet build src -p:UseSharedCompilation=false || exit 1
(cd src && MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:9000) >fastcgi.log 2>&1 &
echo $! >fastcgi.pid
nginx -p "$PWD/" -c nginx.conf
