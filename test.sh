#!/bin/sh
# Installs what is missing, builds the game and runs all tests on their own Xvfb display.
set -e
cd "$(dirname "$0")"
sh .ci/setup
export ALSOFT_DRIVERS=null
xvfb-run -a -s "-screen 0 1920x1080x24" dotnet test tests/Game.Tests/Game.Tests.csproj
