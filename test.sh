#!/bin/bash
# Builds the program, its stand-ins and the tests, and runs all tests under Mono in a virtual X
# display. Extra arguments go to the xunit console runner (e.g. -method "*Gpx*").
set -e
cd "$(dirname "$0")"
dotnet build tests/IXRIMEX.Tests -c Release -v q -nologo
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$pkgs/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export MONO_IOMAP=all
# The logger stand-in and the pty shim the device tests need in this mono process (LD_PRELOAD).
bash stubs/device/start.sh --build-only || true
preload=$PWD/stubs/device/bin/libptyshim.so
[ -f "$preload" ] || preload=
xvfb-run -a env ${preload:+LD_PRELOAD=$preload} mono "$runner" tests/IXRIMEX.Tests/bin/Release/net48/IXRIMEX.Tests.dll \
	-parallel none -noshadow -xml test-results.xml "$@"
