#!/usr/bin/env bash
# Starts LTax4 with what it needs: the database (db/start.sh), then the program itself, built
# and run from src/ (its content root), answering on http://127.0.0.1:${PORT:-5000}.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
"$root/db/start.sh"
dotnet build "$root/src/LTax4.csproj" -c Release
cd "$root/src"
echo "LTax4 answers on http://127.0.0.1:${PORT:-5000}"
exec dotnet bin/Release/net10.0/LTax4.dll --urls "http://127.0.0.1:${PORT:-5000}"
