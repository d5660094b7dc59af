#!/usr/bin/env bash
# Builds the whole suite and runs every test under Mono (the tool's under Xvfb) against the database of db/start-db.sh.
set -e -o pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash db/start-db.sh
dotnet build SelnoRex.slnx -nologo -v q
status=0
log=$(mktemp)
for t in tests/*/bin/Debug/*.Tests.dll; do
  (cd "$(dirname "$t")" && xvfb-run -a mono xunit.console.exe "$(basename "$t")") | tee -a "$log" || status=1
done
awk -F'[:,] *' '/Total: / { for (i = 1; i < NF; i++) { if ($i ~ /Total$/) t += $(i+1); if ($i ~ /Failed$/ || $i ~ /Errors$/) f += $(i+1) } }
  END { print t - f " passed, " f " failed" }' "$log"
rm -f "$log"
exit $status
