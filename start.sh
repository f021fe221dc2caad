#!/bin/sh
# Builds and starts the game: on $DISPLAY where one is set, else on its own 1920x1080 Xvfb display
# with openbox, so that the full-screen window fills it.
set -e
cd "$(dirname "$0")"
sh .ci/setup
dotnet build src/Game.csproj -c Release -nologo -v q
if [ -z "$DISPLAY" ]; then
    export DISPLAY=":${XVFB_DISPLAY:-77}"
    Xvfb "$DISPLAY" -screen 0 1920x1080x24 -nolisten tcp &
    xvfb=$!
    trap 'kill $xvfb 2>/dev/null' EXIT
    sleep 2
    openbox >/dev/null 2>&1 &
fi
echo "The game runs on display $DISPLAY"
# Without a sound card OpenAL Soft plays to its null device.
grep -qs '[0-9] \[' /proc/asound/cards || export ALSOFT_DRIVERS=null
dotnet src/bin/Release/net10.0/Game.dll
