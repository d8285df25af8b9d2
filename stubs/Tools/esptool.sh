#!/bin/sh
# Stand-in for esptool, the ESP32 flashing tool the ESP32 loader
# (reWASDCommonUI.Infrastructure.ExternalDevices.ESP32FirmwareLoader) runs from
# %ProgramData%\JalraLia\reWASD\esptool\esptool.exe. It flashes nothing: it appends its arguments
# as one line to the file named by TOOL_STANDIN_LOG (when set) and answers on stdout, as esptool
# does, with a finished write_flash or erase_flash (exit 0), or with esptool's fatal error (exit 2)
# when TOOL_STANDIN_FAIL=bootmode (the chip is not in download mode) or TOOL_STANDIN_FAIL=port
# (the port does not exist).
[ -n "$TOOL_STANDIN_LOG" ] && printf "%s\n" "esptool $*" >> "$TOOL_STANDIN_LOG"

port=""; chip=""; command=""
while [ $# -gt 0 ]; do
    case "$1" in
        --port) port="$2"; shift ;;
        --chip) chip="$2"; shift ;;
        write_flash|erase_flash) command="$1" ;;
    esac
    shift
done

echo "esptool.py v4.7.0"
case "$TOOL_STANDIN_FAIL" in
    port)
        echo ""
        echo "A fatal error occurred: Could not open $port, the port doesn't exist"
        exit 2 ;;
    bootmode)
        echo "Serial port $port"
        echo "Connecting......"
        echo ""
        echo "A fatal error occurred: Failed to connect to $chip: Wrong boot mode detected (0x13)! The chip needs to be in download mode."
        exit 2 ;;
esac

echo "Serial port $port"
echo "Connecting...."
echo "Chip is $chip"
if [ "$command" = "erase_flash" ]; then
    echo "Erasing flash (this may take a while)..."
    echo "Chip erase completed successfully in 4.2s"
else
    echo "Wrote 1024 bytes at 0x00001000 in 0.1 seconds."
    echo "Hash of data verified."
fi
echo "Leaving..."
echo "Hard resetting via RTS pin..."
exit 0
