#!/usr/bin/env bash
# Builds everything, then runs the xunit tests under Mono and Xvfb; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
flock /tmp/weldefen-build.lock dotnet build WELDEFEN.sln -c Release -nologo -v q || exit 1
out=$(mktemp -d)   # the tests run on a copy of the output folder, with their own Settings/
cp -r tests/WELDEFEN.Tests/bin/Release/net48/. "$out"
home=$(mktemp -d)   # the tests' own registry (~/.mono/registry) and files
log=$(mktemp)
# -noreset: Mono opens and closes one X connection before its lasting one; the server's reset when
# that first client left now and then refused the second ("Could not open display")
(cd "$out" && HOME="$home" MONO_IOMAP=all timeout 2400 xvfb-run -a -s "-screen 0 1920x1080x24 -noreset" \
    mono xunit.console.exe WELDEFEN.Tests.dll -noshadow -parallel none "$@") 2>&1 | tee "$log"
summary=$(grep -E "Total: [0-9]+" "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
if [ -z "$summary" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
[ "$failed" = 0 ] && [ "$errors" = 0 ] && [ "$total" -gt 0 ]
