#!/usr/bin/env bash
# Builds the solution and the SQL Server stand-in, starts the stand-in, runs every NUnit test
# under Xvfb with Mono, stops the stand-in, and ends with "N passed, N failed".
set -u
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel libgdiplus xvfb xauth || exit 1
fi
dotnet build PurchaseWin.slnx -c Release -v q -nologo || exit 1
dotnet build stubs/SqlServer/SqlServer.csproj -c Release -v q -nologo || exit 1
db=$(mktemp -u /tmp/purchase-XXXX.sqlite)
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll 14330 "$db" src/Database/Schema.sql &
sql=$!
trap 'kill $sql 2>/dev/null; rm -f "$db"' EXIT
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/14330) 2>/dev/null && break; sleep 0.2; done
runner=$(ls ~/.nuget/packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Release/net48/Tests.dll --result=tests/bin/TestResult.xml --noheader
rc=$?
python3 - tests/bin/TestResult.xml <<'PY'
import sys, xml.etree.ElementTree as ET
r = ET.parse(sys.argv[1]).getroot()
print(f"{r.get('passed')} passed, {r.get('failed')} failed")
PY
[ $rc -eq 0 ] && [ -f tests/bin/TestResult.xml ]
