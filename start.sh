#!/usr/bin/env bash
# 启动网站：构建，用 taoke.sql 和 sample.sql 建一个新库，启动 SQL Server 替身、fastcgi-mono-server4 和 nginx。
# 停止（Ctrl-C 或 kill）时三个一起停。DB 指定库文件；--no-build 跳过构建。
set -u
cd "$(dirname "$0")"
root=$PWD
db=${DB:-/tmp/taoke.db}
if [ "${1:-}" != "--no-build" ]; then
  dotnet build Program.sln -v q -nologo || exit 1
fi
rm -f "$db"
pids=()
stop() { kill "${pids[@]}" 2>/dev/null; wait 2>/dev/null; }
trap 'stop; exit 0' INT TERM
trap stop EXIT
log=$(mktemp)
dotnet stubs/SqlServer/bin/SqlServer.dll "$db" 1433 src/App_Data/taoke.sql src/App_Data/sample.sql >"$log" 2>&1 &
pids+=($!)
until grep -q listening "$log"; do
  kill -0 "${pids[0]}" 2>/dev/null || { cat "$log"; echo "SQL Server 替身没有启动"; exit 1; }
  sleep 0.2
done
echo "SQL Server 替身：127.0.0.1:1433，库 $db，输出在 $log"
unset DISPLAY
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9000 &
pids+=($!)
nginx -p "$root/" -c deploy/nginx.conf &
pids+=($!)
echo "网站已启动：http://127.0.0.1:8080/ （Host: localhost）"
wait
