#!/usr/bin/env bash
# Starts the game server stand-in and the game; typed commands are read from standard input, and the
# server stops when the game ends. Options after the script name go to the player (--data DIR).
# GAME_SERVER_PORT (8095) and SETTINGS_VERSION (2, the version of the settings the server holds) can be set.
set -euo pipefail
cd "$(dirname "$0")"
port=${GAME_SERVER_PORT:-8095}
dotnet build Player -nologo -v q > /dev/null
dotnet build stubs/GameServer -nologo -v q > /dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" src/Resources/DefaultSettings.json "${SETTINGS_VERSION:-2}" &
server=$!
trap 'kill $server' EXIT
until (echo > "/dev/tcp/127.0.0.1/$port") 2> /dev/null; do sleep 0.1; done
dotnet Player/bin/Debug/net10.0/Player.dll --server "http://127.0.0.1:$port" "$@"
