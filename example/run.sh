#!/usr/bin/env bash
# The start with the server stand-in beside it: bash example/run.sh <save file> < commands
# SERVER_ARGS passes options to the server stand-in (e.g. "--gift <uuid> gold 700"); its log goes to SERVER_LOG,
# its state to a file beside the log, read again at the next start.
cd "$(dirname "$0")/.." || exit 1
dotnet build stubs/Server/Server.csproj -v q -nologo >/dev/null && dotnet build example/Example.csproj -v q -nologo >/dev/null || exit 1
log=${SERVER_LOG:-/tmp/game-server.log}
dotnet run --no-build --project stubs/Server -- --state "${log%.log}.state.json" $SERVER_ARGS > "$log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
sleep 2
dotnet run --no-build --project example -- "$@"
