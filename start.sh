#!/usr/bin/env bash
# Starts LTax4 with what it needs: the database (db/start.sh), the upstream stand-in server on
# http://127.0.0.1:8022 serving the folder ${UPSTREAM_DIR:-.upstream}, then the program itself,
# built and run from src/ (its content root), answering on http://127.0.0.1:${PORT:-5000}.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
"$root/db/start.sh"
dotnet build "$root/LTax4.sln" -c Release
upstream=${UPSTREAM_DIR:-$root/.upstream}
mkdir -p "$upstream"
dotnet "$root/stubs/Upstream/bin/Release/net10.0/Upstream.dll" "$upstream" http://127.0.0.1:8022 >"$upstream.log" 2>&1 &
trap 'kill $! 2>/dev/null' EXIT
export http_proxy=http://127.0.0.1:8022 no_proxy=127.0.0.1,localhost
cd "$root/src"
echo "LTax4 answers on http://127.0.0.1:${PORT:-5000}"
dotnet bin/Release/net10.0/LTax4.dll --urls "http://127.0.0.1:${PORT:-5000}"
