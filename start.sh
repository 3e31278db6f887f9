#!/usr/bin/env bash
# Builds TestMvcJQuery and serves it at http://localhost/TestApp: fastcgi-mono-server4 behind nginx.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TestMvcJQuery
(cd TestMvcJQuery && npm ci)
pkill -f fastcgi-mono-server4 || true
nginx -s stop 2>/dev/null && sleep 1 || true
nohup fastcgi-mono-server4 --applications=/TestApp:"$PWD"/TestMvcJQuery/ --socket=tcp:127.0.0.1:9000 > /tmp/TestApp.log 2>&1 &
nginx -c "$PWD"/nginx.conf
for i in $(seq 60); do
    curl -sfL http://localhost/TestApp > /dev/null && exit 0
    sleep 2
done
echo "TestApp did not start: see /tmp/TestApp.log" >&2
exit 1
