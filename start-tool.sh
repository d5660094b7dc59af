#!/usr/bin/env bash
# Starts the server management tool from the install folder out/ (builds it first when missing), with the database;
# under Xvfb when no display is set.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash db/start-db.sh
[ -f out/SelnoRex-Controls-Service-Tools.exe ] || dotnet build SelnoRex.slnx -nologo -v q
cd out
if [ -n "$DISPLAY" ]; then
  exec mono SelnoRex-Controls-Service-Tools.exe
fi
exec xvfb-run -a -s "-screen 0 1280x800x24" mono SelnoRex-Controls-Service-Tools.exe
