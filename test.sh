#!/usr/bin/env bash
# Builds the program, the user32 stand-in and the tests, then runs the tests under Xvfb with a tray.
set -euo pipefail
cd "$(dirname "$0")"
gcc -Wall -shared -fPIC -o stubs/user32/libuser32.so stubs/user32/user32.c -lX11 -lpthread
dotnet build tests/ScreenshotTaker.Tests.csproj -nologo -v quiet
runner="$(dotnet msbuild tests/ScreenshotTaker.Tests.csproj -getProperty:NuGetPackageRoot)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"

# A screen of its own, on the first free display, with a system tray for the icon.
screen="$(mktemp)"
Xvfb -displayfd 3 -screen 0 1024x768x24 -nolisten tcp 3>"$screen" & xvfb=$!
trap 'kill ${tray:-} $xvfb 2>/dev/null; wait' EXIT
until [ -s "$screen" ]; do sleep 0.1; done
export DISPLAY=":$(cat "$screen")"
trayer --edge bottom --align right --widthtype request --height 24 & tray=$!
timeout 20 sh -c 'until xdotool search --class trayer; do sleep 0.2; done' >/dev/null

# A home of its own: the settings, and the folder dialog's Personal, start empty.
log="$(mktemp)"
HOME="$(mktemp -d)" LD_LIBRARY_PATH="$PWD/stubs/user32" timeout -k 10 600 mono "$runner" tests/bin/Debug/net48/ScreenshotTaker.Tests.dll -noappdomain -noshadow >"$log" 2>&1 || true
cat "$log"
# Mono may end with status 0 after a crash in native code: only the runner's summary counts.
read -r total errors failed < <(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' "$log" | tail -1) || { echo "the test run ended without a summary"; exit 1; }
echo "$((total - errors - failed)) passed, $((errors + failed)) failed"
[ "$((total > 0 && errors + failed == 0))" = 1 ]
