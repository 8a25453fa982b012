#!/usr/bin/env bash
# Builds the tests and runs them under Mono with xunit's console runner; the last line reads
# "N passed, N failed". Arguments go to the runner (for example -class BuisnessCore.Tests.TripServiceTests).
set -uo pipefail
cd "$(dirname "$0")/.."

dotnet build tests/Buisness.Core.Tests -c Release -nologo -v q -clp:ErrorsOnly || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
cd tests/Buisness.Core.Tests/bin/Release/net48
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" Buisness.Core.Tests.dll -noshadow "$@" | tee test-output.log
status=${PIPESTATUS[0]}

summary=$(grep -E "Total: [0-9]+" test-output.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
exit $status
