#!/bin/bash
# Builds ELM.sln and runs every test assembly under Mono; ends with "N passed, N failed".
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ELM.sln -nologo -v q 2>&1 | grep -E "error|Build succeeded|Warn" | grep -v "warning" | tail -40
[ "${PIPESTATUS[0]}" = 0 ] || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null)
passed=0; failed=0
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
  [ -f "$dll" ] || continue
  out=$(cd "$(dirname "$dll")" && timeout 900 xvfb-run -a mono "$runner" "$(basename "$dll")" -noshadow -parallel none 2>&1)
  echo "$out" | grep -vE "^\s*$" | tail -25
  line=$(echo "$out" | grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" | tail -1)
  if [ -z "$line" ]; then echo "$dll: no result"; failed=$((failed+1)); continue; fi
  t=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/'); e=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  f=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/'); s=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed+t-f-s)); failed=$((failed+f+e))
done
echo "$passed passed, $failed failed"
[ "$failed" = 0 ] && [ "$passed" -gt 0 ]
