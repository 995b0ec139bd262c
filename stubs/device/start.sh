#!/bin/bash
# Starts the GPS logger stand-in (LoggerStandIn.cs) on a pseudo-terminal pair made by socat: the
# program's end is linked as /dev/ttyUSB0 (Mono lists it among the serial ports), the stand-in
# plays the logger on the other end. Builds the stand-in and the pty shim (ptyshim.c, needed in
# the program's process through LD_PRELOAD) when missing or older than their sources.
# Runs until Ctrl-C; the stand-in's log goes to stdout.
#
# Usage: stubs/device/start.sh [--boot] [--image FILE] [--password] [--port LINK] [--dev LINK] [--build-only]
#   --boot        start in bootloader mode (XModem firmware upload; image saved to --image FILE)
#   --password    answer a plain @AL login with @AL,PasswordError (password 0000 accepted)
#   --port LINK   the program's end (default /dev/ttyUSB0); --dev LINK the stand-in's end
set -e
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
port=/dev/ttyUSB0
devend=/tmp/ixrimex-logger-dev
args=()
while [ $# -gt 0 ]; do
	case "$1" in
	--boot) args+=(-boot) ;;
	--password) args+=(-password) ;;
	--image) args+=(-image "$2"); shift ;;
	--port) port=$2; shift ;;
	--dev) devend=$2; shift ;;
	--build-only) buildonly=1 ;;
	*) sed -n '8,11s/^# \?//p' "$0" >&2; exit 2 ;;
	esac
	shift
done

lib=$here/bin/libptyshim.so
exe=$here/bin/Release/net48/LoggerStandIn.exe
mkdir -p "$here/bin"
[ "$lib" -nt "$here/ptyshim.c" ] || gcc -shared -fPIC -O2 -o "$lib" "$here/ptyshim.c" -ldl
[ "$exe" -nt "$here/LoggerStandIn.cs" ] || dotnet build "$here/LoggerStandIn.csproj" -c Release -nologo -v q >&2
[ -n "$buildonly" ] && exit 0
command -v socat >/dev/null || { echo "socat is missing: apt-get install -y socat" >&2; exit 1; }

# Stands in for the logger's USB driver too: registers the port in Mono's registry (HKLM
# Hardware\Devicemap\Serialcomm, value \Device\slabser<N> = the port) while it runs. Mono keeps
# HKLM in /etc/mono/registry, writable by root only; another user points MONO_REGISTRY_PATH (for
# this script and the program) at a folder of their own, by default ~/.mono/registry.
if [ -z "${MONO_REGISTRY_PATH:-}" ]; then
	MONO_REGISTRY_PATH=/etc/mono/registry
	mkdir -p $MONO_REGISTRY_PATH 2>/dev/null && [ -w $MONO_REGISTRY_PATH ] || MONO_REGISTRY_PATH=$HOME/.mono/registry regenv="MONO_REGISTRY_PATH=$HOME/.mono/registry "
fi
reg=$MONO_REGISTRY_PATH/LocalMachine/hardware/devicemap/serialcomm
n=${port##*[!0-9]}
# Rewrites the key's values without this port's, adding the value given.
regset() {
	mkdir -p "$reg"
	{ echo "<values>"; grep -Fv -e "<values>" -e "</values>" -e ">$port</value>" "$reg/values.xml" 2>/dev/null || true; [ -n "$1" ] && echo "$1"; echo "</values>"; } >"$reg/values.xml.$$"
	mv "$reg/values.xml.$$" "$reg/values.xml"
}
regset "<value name=\"\\Device\\slabser${n:-$$}\" type=\"string\">$port</value>"

trap 'exit 130' INT TERM
trap 'kill $sim $pty 2>/dev/null; wait 2>/dev/null; regset ""' EXIT
socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$devend" &
pty=$!
for i in $(seq 50); do [ -e "$port" ] && [ -e "$devend" ] && break; sleep 0.1; done
echo "port: $port"
echo "start the program with: cd $root && ${regenv:-}MONO_IOMAP=all LD_PRELOAD=$lib mono src/bin/Release/net48/IXRIMEX.exe"
mono "$exe" "$devend" "${args[@]}" &
sim=$!
wait $sim
