#!/usr/bin/env bash
# Lays a fresh database, starts the site in the background, waits until it answers, runs the tests against it,
# then stops what it started and exits with the tests' code.
cd "$(dirname "$0")"
SITE="$PWD/src/ZENLATIX/NRI_BAV_4.0_R4_LoadBalancer_2Instances/LoadBalancer_Inst1"
export PORT="${PORT:-8080}" BACKEND_SITE="$SITE" MSBUILDDISABLENODEREUSE=1 DOTNET_CLI_USE_MSBUILD_SERVER=0
export BACKEND_URL="http://127.0.0.1:$PORT/"
rm -rf "$SITE/App_Data/Backend.db" "$SITE/App_Data/OCQueue" "$SITE/App_Data/ErrorLog.txt"
sqlite3 "$SITE/App_Data/Backend.db" < "$SITE/App_Data/Backend.sql"
LOG="$(mktemp)"
./start.sh > "$LOG" 2>&1 &
START_PID=$!
for i in $(seq 1 180); do
    curl -sf -o /dev/null "${BACKEND_URL}Login.aspx" && break
    kill -0 $START_PID 2>/dev/null || { cat "$LOG"; exit 1; }
    sleep 1
done
dotnet test tests/Backend.Tests
CODE=$?
kill $START_PID 2>/dev/null
wait $START_PID 2>/dev/null
dotnet build-server shutdown > /dev/null 2>&1
exit $CODE
