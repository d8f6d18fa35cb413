#!/bin/bash
# Stand-in for the installed "UltiDev Cassini Web Server for ASP.NET 2.0" Windows service.
# Makes: a folder (argument 1, or $CASSINI_DIR) holding the two "old" executables (one-line text
# placeholders); the service's registry key with ImagePath (quoted, as Windows writes it) in Mono's
# file registry under $MONO_REGISTRY_PATH (LocalMachine keys are lower-case folders with a values.xml);
# and the service's status Running for the ServiceController stand-in ($SERVICE_STATE_DIR).
# Usage: MONO_REGISTRY_PATH=<dir> [SERVICE_STATE_DIR=<dir>] cassini-service.sh <cassini folder>
set -e
dir="${1:-${CASSINI_DIR:?give the Cassini folder as argument or CASSINI_DIR}}"
: "${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH (the Mono registry folder)}"
service="UltiDev Cassini Web Server for ASP.NET 2.0"
mkdir -p "$dir"
dir="$(cd "$dir" && pwd)"
for f in UltiDevCassinWebServer2.exe UltiDevCassinWebServer2a.exe; do
  echo "Placeholder for the old (installed) $f." > "$dir/$f"
done
key="$MONO_REGISTRY_PATH/LocalMachine/system/currentcontrolset/services/${service,,}"
mkdir -p "$key"
path="$(printf '"%s/UltiDevCassinWebServer2.exe"' "$dir" | sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g' -e 's/>/\&gt;/g' -e 's/"/\&quot;/g')"
printf '<values>\n<value name="ImagePath"\ntype="string">%s</value>\n</values>\n' "$path" > "$key/values.xml"
state="${SERVICE_STATE_DIR:-/tmp/service-state}"
mkdir -p "$state"
echo Running > "$state/$service"
