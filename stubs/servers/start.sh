#!/bin/sh
# Starts the stand-ins for the geonames time zone service (HTTP proxy on 127.0.0.1:8118) and the
# u-blox AssistNow server (127.0.0.1:46434); see servers.py. Other ports: --tz PORT --agps PORT.
exec python3 "$(dirname "$0")/servers.py" "$@"
