#!/bin/bash
# Builds the solution and runs the tests under Mono and Xvfb; the last line is "N passed, N failed".
cd "$(dirname "$0")"
dotnet build braroNix.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/braroNix.Tests/bin/Debug/net48
# libgdiplus is not thread-safe: a font freed on the finalizer thread, or two threads drawing, during a UI run can
# corrupt its heap, and the runner then crashes or hangs. A large nursery keeps collections out of each run (the
# tests collect between runs); a runner that ends without results is stopped after 5 minutes and run again.
for attempt in 1 2 3; do
    rm -f "$out/results.xml"
    MONO_GC_PARAMS=nursery-size=512m xvfb-run -a timeout -s KILL 300 mono "$runner" "$out/braroNix.Tests.dll" -noshadow -xml "$out/results.xml" | tail -n 30
    status=${PIPESTATUS[0]}
    [ -f "$out/results.xml" ] && break
    echo "the test runner ended without results (attempt $attempt)"
done
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find('assembly')
print(f"{a.get('passed') or 0} passed, {a.get('failed') or 0} failed")
PY
exit $status
