#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono with the xunit console runner.
set -eo pipefail
cd "$(dirname "$0")"
dotnet build MedicinaMuncii.sln
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
mkdir -p run
mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    Tests/bin/Debug/net48/MedicinaMuncii.Tests.dll -noshadow -parallel none | tee run/test.log
# The runner's summary, as one plain line: "N passed, N failed, N skipped".
grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' run/test.log | tail -1 |
    awk -F'[:,] ' '{ print $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed, " $8 " skipped" }'
