#!/usr/bin/env bash
# Builds everything and runs the tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build QuaraVik.sln
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd bin/tests
# The tests keep their settings in a registry of their own, not in the user's.
HOME=$(mktemp -d) MONO_IOMAP=all xvfb-run -a mono "$runner" QuaraVik.Tests.dll -noshadow
