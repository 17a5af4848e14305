#!/bin/sh
# Builds 人力资源管理, creates the database from src/App_Data/schema.sql and seed.sql when it is
# missing, and serves src/ with fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (default 8080).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$(pwd)/src
RUN=${TMPDIR:-/tmp}/hr-$PORT
mkdir -p "$RUN"

dotnet build -nologo -v q 人力资源管理.csproj
if [ ! -f src/App_Data/hr.db ]; then
  cat src/App_Data/schema.sql src/App_Data/seed.sql | sqlite3 src/App_Data/hr.db
fi

cat > "$RUN/nginx.conf" <<CONF
user $(id -un) $(id -gn);
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $RUN/body;
  fastcgi_temp_path $RUN/fastcgi;
  proxy_temp_path $RUN/proxy;
  uwsgi_temp_path $RUN/uwsgi;
  scgi_temp_path $RUN/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $SITE;
    index Default.aspx;
    charset utf-8;
    location ~* ^/(App_Data|bin)/ { return 404; }
    location / {
      fastcgi_pass unix:$RUN/mono.sock;
      include /etc/nginx/fastcgi_params;
      fastcgi_index Default.aspx;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

rm -f "$RUN/mono.sock"
fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix /filename="$RUN/mono.sock" /printlog=false &
MONO=$!
trap 'kill $MONO 2>/dev/null' EXIT INT TERM
echo "人力资源管理: http://127.0.0.1:$PORT/Default.aspx"
nginx -c "$RUN/nginx.conf" -g 'daemon off;'
