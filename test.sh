#!/bin/bash
# Builds the solution and runs the tests under Mono and Xvfb; the last line is "N passed, N failed".
cd "$(dirname "$0")"
dotnet build braroNix.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/braroNix.Tests/bin/Debug/net48
# libgdiplus frees fonts unsafely when the finalizer thread runs during a UI run: a large nursery keeps collections
# (and so finalizers) out of each run; the tests collect between runs.
MONO_GC_PARAMS=nursery-size=512m xvfb-run -a mono "$runner" "$out/braroNix.Tests.dll" -noshadow -xml "$out/results.xml" | tail -n 30
status=${PIPESTATUS[0]}
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print(f"{a.get('passed') or 0} passed, {a.get('failed') or 0} failed")
PY
exit $status
