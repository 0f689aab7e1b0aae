#!/usr/bin/env bash
# The start command: builds the app and runs it on the stand-in device, with the content server's
# stand-in on this machine. Options: --locale it_IT|en_US (else LANG), --data FOLDER (the device's data,
# default .device), --content-server FOLDER (the server's sample data, default stubs/ContentServer/data).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Device/Device.csproj -nologo -v q -clp:ErrorsOnly >&2
exec dotnet stubs/Device/bin/Debug/net10.0/StandInDevice.dll --content-server stubs/ContentServer/data "$@"
