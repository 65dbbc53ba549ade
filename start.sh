#!/usr/bin/env bash
# Starts the site at http://127.0.0.1:$PORT/ (fastcgi-mono-server4 behind nginx), or stops it.
# Usage: ./start.sh [stop]
# Settings (environment): PORT (default 8080), WEBROOT (default the site's own web root),
# RUNDIR (nginx config, pids, logs and Mono's compile cache; default run/$PORT).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
WEBROOT=$(realpath "${WEBROOT:-MedicinaMuncii.UI.Mvc}")
RUNDIR=$(realpath -m "${RUNDIR:-run/$PORT}")

stop() {
    for p in nginx fastcgi; do
        pid=$(cat "$RUNDIR/$p.pid" 2>/dev/null) || continue
        kill "$pid" 2>/dev/null || true
        while kill -0 "$pid" 2>/dev/null; do sleep 0.1; done
        rm -f "$RUNDIR/$p.pid"
    done
}
if [ "$1" = stop ]; then stop; exit 0; fi

[ -f "$WEBROOT/bin/MedicinaMuncii.UI.Mvc.dll" ] || dotnet build MedicinaMuncii.sln
mkdir -p "$WEBROOT/App_Data" "$RUNDIR/tmp"
DB=$WEBROOT/App_Data/MedicinaMuncii.db
[ -f "$DB" ] || sqlite3 "$DB" < MedicinaMuncii.DAL.Implementation.EF/MedicinaMunciiEntities.sql

stop
FCGI=127.0.0.1:$((PORT + 1000))
cat > "$RUNDIR/nginx.conf" <<CONF
pid $RUNDIR/nginx.pid;
error_log $RUNDIR/nginx.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUNDIR/tmp;
    fastcgi_temp_path $RUNDIR/tmp;
    proxy_temp_path $RUNDIR/tmp;
    uwsgi_temp_path $RUNDIR/tmp;
    scgi_temp_path $RUNDIR/tmp;
    server {
        listen 127.0.0.1:$PORT;
        root $WEBROOT;
        location / {
            fastcgi_pass $FCGI;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
# ASP.NET shadow-copies the assemblies, so the native SQLite library is found through the path.
LD_LIBRARY_PATH=$WEBROOT/bin TMPDIR=$RUNDIR/tmp nohup fastcgi-mono-server4 /applications=/:"$WEBROOT" /socket=tcp:$FCGI \
    > "$RUNDIR/fastcgi.log" 2>&1 &
echo $! > "$RUNDIR/fastcgi.pid"
nginx -c "$RUNDIR/nginx.conf"

# The first request compiles the views and resources; wait for the start page.
for i in $(seq 120); do
    if curl -sf -o /dev/null "http://127.0.0.1:$PORT/"; then
        echo "Medicina Muncii: http://127.0.0.1:$PORT/"
        exit 0
    fi
    sleep 1
done
echo "The site did not answer; see $RUNDIR/fastcgi.log and $WEBROOT/App_Data/MedicinaMuncii.log" >&2
exit 1
