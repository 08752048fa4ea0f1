#!/usr/bin/env bash
# Starts the game as on a phone: serves the remote app config (stubs/ConfigServer) on loopback,
# points the config host at it and runs the Player. Arguments go to the Player (--data DIR).
set -euo pipefail
cd "$(dirname "$0")"
PORT=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 -m http.server --bind 127.0.0.1 "$PORT" --directory stubs/ConfigServer >/dev/null 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
for _ in $(seq 50); do (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.1; done
export STANDIN_HOSTS="config.example=http://127.0.0.1:$PORT"
dotnet build stubs/Player/Player.csproj -nologo -v q 1>&2
dotnet run --no-build --project stubs/Player -- "$@"
