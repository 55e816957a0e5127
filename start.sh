#!/usr/bin/env bash
# The start: builds, starts the server stand-in (game server on 127.0.0.1:9933, site on 127.0.0.1:9980, its log in
# server.log) and runs the program against it, reading the player's typed lines. Usage: bash start.sh [page address]
set -e
cd "$(dirname "$0")"
dotnet build Game.sln -v q -nologo > /dev/null
dotnet stubs/Server/bin/Debug/net10.0/Server.dll < /dev/null > server.log 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1
SFS_HOST=127.0.0.1 SITE_URL=http://127.0.0.1:9980 dotnet host/bin/Debug/net10.0/host.dll "${1:-http://127.0.0.1/?session=s1}"
