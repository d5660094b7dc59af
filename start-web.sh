#!/usr/bin/env bash
# Starts the web client: the database, then the site out/Web on http://127.0.0.1:${1:-8080}/ (builds it first when missing).
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash db/start-db.sh
[ -f out/Web/bin/WebHost.exe ] || dotnet build SelnoRex.slnx -nologo -v q
cd out/Web
exec mono bin/WebHost.exe --root . --address 127.0.0.1 --port "${1:-8080}"
