#!/usr/bin/env bash
# Builds the site, lays App_Data/Backend.db from Backend.sql when it is missing, and serves the site through
# fastcgi-mono-server4 behind nginx on http://127.0.0.1:${PORT:-8080}/ until stopped.
set -e
cd "$(dirname "$0")"
SITE="$PWD/src/ZENLATIX/NRI_BAV_4.0_R4_LoadBalancer_2Instances/LoadBalancer_Inst1"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
dotnet build "$SITE/LoadBalancer_Inst1.csproj" -nologo -v q
[ -f "$SITE/App_Data/Backend.db" ] || sqlite3 "$SITE/App_Data/Backend.db" < "$SITE/App_Data/Backend.sql"
RUN="$(mktemp -d)"
sed -e "s#@RUN@#$RUN#g; s#@SITE@#$SITE#g; s#@PORT@#$PORT#g; s#@FCGI@#$FCGI_PORT#g" nginx.conf > "$RUN/nginx.conf"
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FCGI_PORT" &
FCGI_PID=$!
nginx -c "$RUN/nginx.conf" &
NGINX_PID=$!
trap 'kill $FCGI_PID $NGINX_PID 2>/dev/null; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:$PORT/"
wait
