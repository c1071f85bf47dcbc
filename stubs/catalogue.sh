#!/usr/bin/env bash
# Stand-in for the calling catalogue program (the main CADClick plugin): its side of the file handshake
# with ccPlugin_VISI. It offers an insert for the VISI year, names the insert library to run, waits for
# the result and prints it, then clears the handshake folder for the next insert.
# Usage: catalogue.sh <year> <insert library> [CAD file] [attribute file]
set -eu
dir="${TMPDIR:-/tmp}/EvveTia/ccPlugin_Visi_$1"
mkdir -p "$dir"
# A file is complete once the plugin has removed its .tmp copy.
wait_for() {
    while [ ! -f "$dir/$1" ] || [ -f "$dir/$1.tmp" ]; do sleep 0.2; done
}
wait_for ccPluginInit.txt
iconv -f UTF-16 -t UTF-8 "$dir/ccPluginInit.txt"
printf 'DLL_NAME=%s\r\nCAD_FILE=%s\r\nATT_FILE=%s\r\n' "$2" "${3:-part.x_t}" "${4:-part.att}" > "$dir/ccPluginInsert.tmp"
mv "$dir/ccPluginInsert.tmp" "$dir/ccPluginInsert.txt"
wait_for ccPluginResult.txt
iconv -f UTF-16 -t UTF-8 "$dir/ccPluginResult.txt"
rm -r "$dir"
