#!/usr/bin/env bash
# Serves screen UID02803C on http://127.0.0.1:8080 (fastcgi-mono-server4 behind nginx) with the
# demo sign-in data; `bash scripts/start.sh stop` stops it. Loading the schemas resets the data.
set -euo pipefail
cd "$(dirname "$0")/.."
run=/tmp/uid02803c
stop() {
    [ -f $run/nginx.pid ] && nginx -c $run/nginx.conf -s stop 2>/dev/null || true
    if [ -f $run/fastcgi.pid ]; then
        pid=$(cat $run/fastcgi.pid)
        kill "$pid" 2>/dev/null && while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
        rm -f $run/fastcgi.pid
    fi
}
stop
[ "${1:-}" = stop ] && exit 0
mkdir -p $run
bash scripts/db.sh stubs/demo.sql
dotnet build src -c Release -o web/bin -nologo -v q
cat > $run/nginx.conf <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        root $PWD/web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9000 > $run/fastcgi.log 2>&1 &
echo $! > $run/fastcgi.pid
nginx -c $run/nginx.conf
echo "Open http://127.0.0.1:8080/UID02803C.ashx?ZZLiveBlock=DEMO&PNL.UID02803A.XSO_NO=SO0001"
