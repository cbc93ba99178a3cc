#!/usr/bin/env bash
# The project's test command: builds every project, starts the files service (host/start.sh),
# runs the tests under Mono, stops the service, and ends with a line "N passed, N failed".
# Exits non-zero when a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
host/start.sh || exit 1
trap host/stop.sh EXIT
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
output=$(cd tests/bin/Debug/net48 && MONO_MANAGED_WATCHER=disabled mono "$runner" Tests.dll -noshadow 2>&1)
status=$?
echo "$output"
summary=$(echo "$output" | grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' | tail -1)
[ -n "$summary" ] || { echo "0 passed, 1 failed"; exit 1; }
read -r total errors failed skipped <<< "$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$status" -eq 0 ] && [ $((failed + errors)) -eq 0 ]
