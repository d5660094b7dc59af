#!/usr/bin/env bash
# Builds the whole suite and runs every test under Mono (the tool's under Xvfb) against the database of db/start-db.sh.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash db/start-db.sh
dotnet build SelnoRex.slnx -nologo -v q
status=0
for t in tests/*/bin/Debug/*.Tests.dll; do
  (cd "$(dirname "$t")" && xvfb-run -a mono xunit.console.exe "$(basename "$t")") || status=1
done
exit $status
