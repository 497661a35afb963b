#!/usr/bin/env bash
# bash run.sh test   installs what is missing, builds everything and runs the tests under Xvfb
# bash run.sh start  starts the program with the reader stand-in on /dev/ttyUSB0
set -e
cd "$(dirname "$0")"
dpkg -s mono-devel xvfb socat xauth >/dev/null 2>&1 || { apt-get update; apt-get install -y mono-devel xvfb socat xauth; }
gcc -shared -fPIC -o stubs/SerialLines/libserial_lines.so stubs/SerialLines/serial_lines.c -ldl
dotnet build RFID_Demo_Software.slnx
export MONO_IOMAP=all LD_PRELOAD=$PWD/stubs/SerialLines/libserial_lines.so
if [ "$1" = start ]; then
    socat PTY,link=/dev/ttyUSB0,raw,echo=0 "EXEC:mono $PWD/stubs/ReaderStandIn/bin/ReaderStandIn.exe" 2>stubs/ReaderStandIn/bin/reader.log &
    trap "kill $!" EXIT
    while [ ! -e /dev/ttyUSB0 ]; do sleep 0.1; done
    sleep 1
    if [ -n "$DISPLAY" ]; then
        mono src/bin/Debug/net48/RFID_Demo_Software.exe
    else
        xvfb-run -a mono src/bin/Debug/net48/RFID_Demo_Software.exe
    fi
else
    timeout 1200 xvfb-run -a dotnet test RFID_Demo_Software.slnx --no-build
fi
