#!/usr/bin/env bash
# Builds the projects and starts the files service at
# http://127.0.0.1:8085/FilesService.svc (nginx in front of fastcgi-mono-server4).
# host/stop.sh stops it.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Backend.sln -nologo -v q
mkdir -p host/run/logs host/run/tmp
MONO_MANAGED_WATCHER=disabled nohup fastcgi-mono-server4 /applications=/:"$PWD/src/Files/Services" \
    /socket=tcp:127.0.0.1:9085 > host/run/logs/fastcgi.log 2>&1 &
echo $! > host/run/fastcgi.pid
nginx -p "$PWD/" -c "$PWD/host/nginx.conf"
# The first request runs Application_Start; the service answers a second or two after start.
for _ in $(seq 60); do
    if [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8085/FilesService.svc)" = 200 ]; then
        echo "files service started at http://127.0.0.1:8085/FilesService.svc"
        exit 0
    fi
    sleep 1
done
echo "files service did not answer; see host/run/logs" >&2
exit 1
