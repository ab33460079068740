#!/usr/bin/env bash
# Starts what the programs need here, then one of them (from the build output in out/):
#   widget | installmanager | uninstall | msiexec ARGS... | service
# What it starts, once: the service stand-in on 127.0.0.1:8089 with its data in
# $IXNEFEN_SERVICE_DATA (default ~/ixnefen-service, first copied from stubs/ServiceStub/data),
# an X display (Xvfb :99) when DISPLAY is not set, and the tray (trayer).
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
out=$root/out
export MONO_IOMAP=all PATH="$root/stubs/bin:$PATH"
export IXNEFEN_SERVICE_DATA=${IXNEFEN_SERVICE_DATA:-$HOME/ixnefen-service}
mkdir -p "$HOME/Desktop"

# The widget's own process name (../shared/PLATFORM.md): a copy of mono named after it.
[ -x "$out/Ixnefen.Widget/Ixnefen.Widget" ] || cp "$(readlink -f "$(command -v mono)")" "$out/Ixnefen.Widget/Ixnefen.Widget"

if ! (exec 3<>/dev/tcp/127.0.0.1/8089) 2>/dev/null; then
  [ -d "$IXNEFEN_SERVICE_DATA" ] || cp -r "$root/stubs/ServiceStub/data" "$IXNEFEN_SERVICE_DATA"
  nohup mono "$out/ServiceStub/ServiceStub.exe" 8089 "$IXNEFEN_SERVICE_DATA" >> "$IXNEFEN_SERVICE_DATA/service.out" 2>&1 &
  until (exec 3<>/dev/tcp/127.0.0.1/8089) 2>/dev/null; do sleep 0.2; done
fi
[ "$1" = service ] && exit 0

if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  [ -e /tmp/.X11-unix/X99 ] || { Xvfb :99 -screen 0 1280x800x24 > /dev/null 2>&1 & sleep 1; }
fi
pgrep -x trayer > /dev/null || { trayer --edge bottom --align right --widthtype pixel --width 100 --height 24 > /dev/null 2>&1 & sleep 1; }

case "$1" in
  widget) cd "$out/Ixnefen.Widget" && exec ./Ixnefen.Widget Ixnefen.Widget.exe ;;
  installmanager) exec mono "$out/Ixnefen.Widget.InstallManager/Ixnefen.Widget.InstallManager.exe" ;;
  uninstall) exec mono "$out/Ixnefen.Widget.UnInstall/Ixnefen.Widget.UnInstall.exe" ;;
  msiexec) shift; exec msiexec.exe "$@" ;;
  *) echo "usage: $0 widget|installmanager|uninstall|msiexec ARGS...|service" >&2; exit 2 ;;
esac
