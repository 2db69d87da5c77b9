#!/usr/bin/env bash
# The UploadImages site: ./site.sh install | start | stop | test
set -euo pipefail
cd "$(dirname "$0")"
case "${1:-}" in
install)
    packages="mono-devel mono-fastcgi-server4 nginx-light mariadb-server libgdiplus"
    dpkg -s $packages >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; } ;;
start)
    mkdir -p .run /run/mysqld && chown mysql: /run/mysqld
    mysqladmin ping >/dev/null 2>&1 || { mysqld_safe >.run/mysqld.log 2>&1 & }
    until mysqladmin ping >/dev/null 2>&1; do sleep 1; done
    mysql <schema.sql
    dotnet build UploadImages/UploadImages.csproj
    fastcgi-mono-server4 /applications=/:"$PWD/UploadImages" /socket=tcp:127.0.0.1:9000 >.run/fastcgi.log 2>&1 &
    echo $! >.run/fastcgi.pid
    nginx -p "$PWD/" -c nginx.conf
    curl -sf -m 300 --retry 30 --retry-connrefused --retry-delay 1 -o /dev/null http://127.0.0.1:8080/Default.aspx
    echo "The site answers at http://127.0.0.1:8080/Default.aspx; ./site.sh stop stops it." ;;
stop)
    nginx -p "$PWD/" -c nginx.conf -s stop || true
    kill "$(cat .run/fastcgi.pid)" || true
    mysqladmin shutdown || true ;;
test)
    bash site.sh start
    trap 'bash site.sh stop' EXIT
    mysql -e "DELETE FROM images_db.images"
    dotnet test tests/UploadImages.Tests.csproj ;;
*)
    echo "usage: $0 install|start|stop|test" >&2; exit 2 ;;
esac
