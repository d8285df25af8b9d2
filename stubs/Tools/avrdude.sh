#!/bin/sh
# Stand-in for avrdude, the AVR programmer the GIMX firmware loader (GIMXEngine.FirmwareLoader)
# runs as avrdude\avrdude.exe beside the program. It flashes nothing: it appends its arguments as
# one line to the file named by TOOL_STANDIN_LOG (when set) and answers on stderr, as avrdude does,
# with a successful flash write (exit 0), or, when TOOL_STANDIN_FAIL=port, with avrdude's message
# for a port it cannot open (exit 1).
[ -n "$TOOL_STANDIN_LOG" ] && printf "%s\n" "avrdude $*" >> "$TOOL_STANDIN_LOG"

port=""
while [ $# -gt 0 ]; do
    [ "$1" = "-P" ] && port="$2"
    shift
done

if [ "$TOOL_STANDIN_FAIL" = "port" ]; then
    printf '%s\n' "avrdude: ser_open(): can't open device \"\\\\.\\$port\": The system cannot find the file specified." >&2
    echo "" >&2
    echo "avrdude done.  Thank you." >&2
    exit 1
fi

cat >&2 <<OUT

avrdude: AVR device initialized and ready to accept instructions

Reading | ################################################## | 100% 0.00s

avrdude: Device signature = 0x1e9587 (probably m32u4)
avrdude: writing flash (28672 bytes):

Writing | ################################################## | 100% 2.20s

avrdude: 28672 bytes of flash written

avrdude done.  Thank you.

OUT
exit 0
