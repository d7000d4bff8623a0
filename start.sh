#!/usr/bin/env bash
# Builds and starts the program: the SQL Server stand-in first, then the host with the purchase module.
set -u
cd "$(dirname "$0")"
dotnet build example/Example.csproj -c Release -v q -nologo || exit 1
dotnet build stubs/SqlServer/SqlServer.csproj -c Release -v q -nologo || exit 1
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll 14330 "${DB:-purchase.sqlite}" src/Database/Schema.sql &
sql=$!
trap 'kill $sql 2>/dev/null' EXIT
sleep 1
if [ -n "${DISPLAY:-}" ]; then mono example/bin/Release/net48/Example.exe; else xvfb-run -a mono example/bin/Release/net48/Example.exe; fi
