#!/usr/bin/env bash
# Builds the program and its tests, starts the local servers, runs the tests in a virtual X
# display and stops the servers again. Exits non-zero when a test fails.
set -u
cd "$(dirname "$0")/.."
dotnet build tests/MakeMyMail.Tests -c Release || exit 1
bash servers/servers.sh start || exit 1
out=$(mktemp)
MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/MakeMyMail.Tests/bin/Release/net48/MakeMyMail.Tests.dll -parallel none | tee "$out"
rc=${PIPESTATUS[0]}
bash servers/servers.sh stop
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out" |
    { read -r total errors failed skipped && echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; }
rm -f "$out"
exit "$rc"
