#!/usr/bin/env bash
# Serves one web app on 127.0.0.1:<port>: fastcgi-mono-server4 (Mono's ASP.NET) on a unix socket, behind nginx.
#   scripts/serve.sh <web root> <port>          start (e.g. scripts/serve.sh SmartOfficeWebAPI/web 8091)
#   scripts/serve.sh <web root> <port> stop     stop the two servers started for that web root and port
# The nginx configuration, pid files, temp folders and logs are written under run/<app>-<port>/ (git-ignored).
set -euo pipefail
[ $# -ge 2 ] || { echo "usage: $0 <web root> <port> [stop]" >&2; exit 2; }
webroot=$(cd "$1" && pwd)
port=$2
action=${3:-start}
repo=$(cd "$(dirname "$0")/.." && pwd)
app=$(basename "$(dirname "$webroot")")
[ "$app" = "$(basename "$repo")" ] && app=$(basename "$webroot")
dir="$repo/run/$app-$port"
sock="$dir/fastcgi.sock"

stop() {
  if [ -f "$dir/nginx.pid" ]; then kill "$(cat "$dir/nginx.pid")" 2>/dev/null || true; rm -f "$dir/nginx.pid"; fi
  if [ -f "$dir/fastcgi.pid" ]; then kill "$(cat "$dir/fastcgi.pid")" 2>/dev/null || true; rm -f "$dir/fastcgi.pid"; fi
  rm -f "$sock"
}

if [ "$action" = stop ]; then stop; echo "stopped $app on 127.0.0.1:$port"; exit 0; fi
compgen -G "$webroot/bin/*.dll" >/dev/null || { echo "$webroot/bin holds no assembly: build first (dotnet build All.slnx)" >&2; exit 1; }
stop
mkdir -p "$dir/tmp" "$repo/run/logs"

# Mono maps the program's Windows paths (back slashes, any case) onto this file system.
export MONO_IOMAP=all
setsid fastcgi-mono-server4 --applications="/:$webroot" --socket=unix --filename="$sock" \
  --logfile="$dir/fastcgi.log" --loglevels=Standard </dev/null >"$dir/fastcgi.out" 2>&1 &
echo $! > "$dir/fastcgi.pid"

user_line=""
[ "$(id -u)" = 0 ] && user_line="user root;"
cat > "$dir/nginx.conf" <<CONF
$user_line
worker_processes 1;
pid $dir/nginx.pid;
error_log $dir/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $dir/nginx-access.log;
  client_body_temp_path $dir/tmp/body;
  fastcgi_temp_path $dir/tmp/fastcgi;
  proxy_temp_path $dir/tmp/proxy;
  uwsgi_temp_path $dir/tmp/uwsgi;
  scgi_temp_path $dir/tmp/scgi;
  client_max_body_size 64m;
  # the devices send headers such as request_code and dev_id
  underscores_in_headers on;
  server {
    listen 127.0.0.1:$port;
    root $webroot;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$sock;
    }
  }
}
CONF
for i in $(seq 1 100); do [ -S "$sock" ] && break; sleep 0.2; done
[ -S "$sock" ] || { echo "fastcgi-mono-server4 did not start: see $dir/fastcgi.out" >&2; stop; exit 1; }
nginx -c "$dir/nginx.conf" -p "$dir" -e "$dir/nginx-error.log" 2>>"$dir/nginx-error.log"
echo "serving $webroot on http://127.0.0.1:$port/ (logs in $dir, stop: $0 $1 $port stop)"
