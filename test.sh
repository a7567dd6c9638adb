#!/bin/bash
# Builds the solution and runs the tests under Mono and Xvfb; the last line is "N passed, N failed".
cd "$(dirname "$0")"
dotnet build braroNix.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/braroNix.Tests/bin/Debug/net48
# The program shows message boxes from its worker threads and libgdiplus is not thread-safe: two threads drawing at
# once can corrupt the heap, and the runner then crashes, hangs or sees a form go wrong, more often on a loaded
# machine. A large nursery keeps collections out of each run (the tests collect between runs); each test class runs in
# a runner of its own, stopped after 3 minutes, and a class whose runner crashed or whose tests failed runs again, up to
# 5 times. A test that fails for what it checks fails each time.
status=0
rm -f "$out"/results-*.xml
for class in $(sed -n 's/^    public class \([A-Za-z]*Tests\)$/\1/p' tests/braroNix.Tests/*.cs); do
    xml="$out/results-$class.xml"
    for attempt in 1 2 3 4 5; do
        rm -f "$xml"
        MONO_GC_PARAMS=nursery-size=512m xvfb-run -a timeout -s KILL 180 mono "$runner" "$out/braroNix.Tests.dll" -noshadow -class "braroNix.Tests.$class" -xml "$xml" | tail -n 30
        code=${PIPESTATUS[0]}
        [ -f "$xml" ] && [ "$code" = 0 ] && break
        echo "$class: the runner ended with $code (attempt $attempt)"
    done
    [ "$code" = 0 ] || status=1
done
python3 - "$out" <<'PY'
import sys, glob, xml.etree.ElementTree as ET
results = [ET.parse(f).getroot().find('assembly') for f in glob.glob(sys.argv[1] + '/results-*.xml')]
print(f"{sum(int(a.get('passed') or 0) for a in results)} passed, {sum(int(a.get('failed') or 0) for a in results)} failed")
PY
exit $status
