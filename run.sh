#!/usr/bin/env bash
# Starts Screenshot Taker, as built by test.sh, under Mono with the user32 stand-in from stubs/.
cd "$(dirname "$0")"
LD_LIBRARY_PATH="$PWD/stubs/user32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" exec mono src/bin/Debug/net48/ScreenshotTaker.exe "$@"
