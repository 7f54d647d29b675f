#!/usr/bin/env bash
# Starts VELBELIX Client with the stand-ins from stubs/: the simulator (an aircraft parked at EGLL, or the file
# named by FSUIPC_STANDIN_FILE), the EldaVik web API and data service on 127.0.0.1:8080, and the Discord app.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/VELBELIX.csproj -v q -nologo

# Every Windows has HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Run; Mono's registry starts empty.
mkdir -p ~/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run

export FSUIPC_STANDIN_FILE=${FSUIPC_STANDIN_FILE:-$PWD/stubs/FSUIPC/parked.json}
export ELDAVIK_BASEURL_OVERRIDE=http://127.0.0.1:8080/ WXG_BASEURL_OVERRIDE=http://127.0.0.1:8080
export XDG_RUNTIME_DIR=${XDG_RUNTIME_DIR:-$(mktemp -d)}
python3 stubs/eldavik-server/server.py --port 8080 &
python3 stubs/discord/discord.py &
trap 'kill $(jobs -p) 2>/dev/null' EXIT

run=(mono src/bin/Debug/net48/VELBELIX.exe "$@")
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a "${run[@]}"); fi
"${run[@]}"
