#!/usr/bin/env bash
# Builds everything and runs the tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build QuaraVik.sln
cd bin/tests
MONO_IOMAP=all xvfb-run -a mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" QuaraVik.Tests.dll -noshadow
