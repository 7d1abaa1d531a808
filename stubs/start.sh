#!/bin/sh
# Starts ControlRemote (built by `make`) under Mono with the stand-ins of stubs/:
# libuser32.so and its links for Windows' DLLs, the Media Center stand-in as %windir%\ehome\ehshell.exe,
# and a virtual X display with a system tray when no display is there.
# Buttons of the remote: write their names into build/remote, e.g. `echo Play > build/remote`.
# Effects on the "desktop" are written to build/trace.log, event log entries under build/eventlog.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
build="$top/build"
if [ -z "$DISPLAY" ]; then
	export DISPLAY=:99
	Xvfb "$DISPLAY" -screen 0 1024x768x24 >/dev/null 2>&1 &
	sleep 1
fi
if ! pgrep -x trayer >/dev/null; then
	trayer --edge bottom --align right --widthtype request --height 24 --SetDockType true >/dev/null 2>&1 &
	sleep 1
fi
export LD_LIBRARY_PATH="$build${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_IOMAP=all
export windir="$build/windir"
export CR_TRACE="$build/trace.log"
export CR_REMOTE="$build/remote"
export MONO_EVENTLOG_TYPE="local:$build/eventlog"
[ -p "$CR_REMOTE" ] || mkfifo "$CR_REMOTE"
cd "$build"
exec mono ControlRemote.exe
