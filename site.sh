#!/usr/bin/env bash
# The UploadImages site: ./site.sh install | test
set -euo pipefail
cd "$(dirname "$0")"
case "${1:-}" in
install)
    packages="mono-devel mono-fastcgi-server4 nginx-light mariadb-server libgdiplus"
    dpkg -s $packages >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; } ;;
test)
    dotnet build UploadImages.csproj ;;
*)
    echo "usage: $0 install|test" >&2; exit 2 ;;
esac
