#!/bin/bash
# Builds the library into the site's bin/ (example/ unless a folder is given) and serves the site
# on http://127.0.0.1:8080/ with mono-fastcgi-server4 behind nginx, stubs/ at /stubs/.
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
site=$(cd "${1:-$root/example}" && pwd)
dotnet build "$root/src" -o "$site/bin"
conf=$(mktemp)
cat > "$conf" <<EOF
daemon off;
pid $conf.pid;
error_log stderr;
events {}
http {
  include /etc/nginx/mime.types;
  access_log off;
  server {
    listen 127.0.0.1:8080;
    location /stubs/ { alias $root/stubs/; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME $site\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
EOF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9000 &
trap 'kill $!' EXIT
nginx -c "$conf"
