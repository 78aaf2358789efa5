#!/bin/bash
# Starts the stand-ins (repository server, three printers) and then ClonerMetro under Mono.
# Printers: 127.0.0.2 and 127.0.0.3 of the supported model, 127.0.0.4 of a model the settings do not list.
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
[ -f "$ROOT/src/bin/Debug/net48/ClonerMetro.exe" ] && [ -f "$ROOT/stubs/firmware/bin/Debug/net48/FirmwarePackage.exe" ] || dotnet build "$ROOT/ClonerMetro.sln"

REPO=$(mktemp -d)
cp -r "$ROOT/stubs/repository/." "$REPO/"
cp "$ROOT/stubs/firmware/bin/Debug/net48/FirmwarePackage.exe" "$REPO/firmware/Torritix2665dnf_ESS110.exe"
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$REPO"' EXIT
python3 -m http.server --bind 127.0.0.1 8000 --directory "$REPO" >/dev/null 2>&1 &

PRINTER="python3 $ROOT/stubs/printer/printer.py"
MODEL=1.3.6.1.4.1.2699.1.2
$PRINTER --address 127.0.0.2 --oid $MODEL --name Printer-A --mac 00:11:22:33:44:02 --location "Room 1" \
    --descr "Torritix 2665dnf; Net 95.21, ESS 1.0.0, EC 2.1" --hrdescr "Torritix 2665dnf; ESS 1.0.0" --framework 1.0.0 \
    --widget SCANMAIL,1.0.0,1.0.0 --widget COPYCNTR,1.0.0,1.0.0 --widget IDBADGE1,1.0.0,1.0.0 &
$PRINTER --address 127.0.0.3 --oid $MODEL --name Printer-B --mac 00:11:22:33:44:03 --location "Room 2" \
    --descr "Torritix 2665dnf; Net 95.21, ESS 1.0.0, EC 2.1" --hrdescr "Torritix 2665dnf; ESS 1.0.0" --framework 1.0.0 \
    --widget COPYCNTR,1.0.0,1.0.0 --id admin --passcode 1234 &
$PRINTER --address 127.0.0.4 --oid 1.3.6.1.4.1.9999.1.1 --name Other-C --mac 00:11:22:33:44:04 --location "Room 3" \
    --descr "Other 100; Net 1.0, ESS 1.0.0" --hrdescr "Other 100" --framework 1.0.0 &
export PRINTERLIB_SEARCH_LIST="127.0.0.2 127.0.0.3 127.0.0.4"
sleep 1

cd "$ROOT/src/bin/Debug/net48"
if [ -n "$DISPLAY" ]; then
    MONO_IOMAP=all mono ClonerMetro.exe
else
    MONO_IOMAP=all xvfb-run -a mono ClonerMetro.exe
fi
