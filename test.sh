#!/usr/bin/env bash
# Builds everything and runs the tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build QuaraVik.sln
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
cd bin/tests
# The tests keep both registry hives in a folder of their own, not the user's or the machine's,
# and the documents they open go to an opener there that only notes them, not the desktop's.
run=$(mktemp -d)
mkdir "$run/bin"
printf '#!/bin/sh\necho "$*" >> "%s/opened"\n' "$run" > "$run/bin/xdg-open"
chmod +x "$run/bin/xdg-open"
HOME="$run" MONO_REGISTRY_PATH="$run/registry" PATH="$run/bin:$PATH" MONO_IOMAP=all \
    xvfb-run -a mono "$runner" QuaraVik.Tests.dll -noshadow
