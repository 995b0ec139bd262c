#!/bin/bash
# Builds the program, its stand-ins and the tests, and runs all tests under Mono in a virtual X
# display. Extra arguments go to the xunit console runner (e.g. -method "*Gpx*").
set -e
cd "$(dirname "$0")"
dotnet build tests/IXRIMEX.Tests -c Release -v q -nologo
pkgs=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$pkgs/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export MONO_IOMAP=all
xvfb-run -a mono "$runner" tests/IXRIMEX.Tests/bin/Release/net48/IXRIMEX.Tests.dll \
	-parallel none -noshadow -xml test-results.xml "$@"
