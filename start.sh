#!/usr/bin/env bash
# Builds the site, creates its database from src/news.sql and stubs/wms.sql when there is none, and
# serves web/ on http://127.0.0.1:$PORT/ (8080) through fastcgi-mono-server4 behind nginx, both on
# loopback; stopping this command stops both. LORLEVIK_DB may name another database file.
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080}
export LORLEVIK_DB=${LORLEVIK_DB:-$PWD/web/App_Data/lorlevik.db}
dotnet build src/LorleVik.csproj -v q -nologo
if [ ! -f "$LORLEVIK_DB" ]; then
    mkdir -p "$(dirname "$LORLEVIK_DB")"
    cat src/news.sql stubs/wms.sql | sqlite3 "$LORLEVIK_DB"
fi
RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
daemon off;
master_process off;
pid $RUN/nginx.pid;
error_log stderr;
events { worker_connections 64; }
http {
    access_log off;
    client_max_body_size 20m;
    client_body_temp_path $RUN;
    fastcgi_temp_path $RUN;
    proxy_temp_path $RUN;
    uwsgi_temp_path $RUN;
    scgi_temp_path $RUN;
    server {
        listen 127.0.0.1:$PORT;
        location ~* ^/(bin|app_data)/ { return 404; }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME $PWD/web\$fastcgi_script_name;
            fastcgi_pass unix:$RUN/fcgi.sock;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=unix:"$RUN/fcgi.sock" &
FCGI=$!
nginx -e stderr -p "$RUN" -c "$RUN/nginx.conf" &
NGINX=$!
trap 'kill $NGINX $FCGI 2>/dev/null; wait; rm -rf "$RUN"' EXIT
trap 'exit 0' INT TERM
echo "LorleVik: http://127.0.0.1:$PORT/newslist.aspx"
wait
