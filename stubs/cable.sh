#!/usr/bin/env bash
# 置き換え品: シリアルケーブルの代わり (本物のケーブルと相手の機器はここにない)。
# socat で疑似端末のペアを2組作る。plcN の端は疑似PLC用、masterN の端はマスター (MCプロトコルの要求元) 用。
# 疑似端末は Mono の SerialPort.Open が送る DTR/RTS の ioctl を断るので、ptyioctl.c をビルドして LD_PRELOAD する。
# root で /dev/ttyS0 があれば、このコマンドだけの mount 名前空間で plc2 を /dev/ttyS0 に重ね、
# ポートメニュー (SerialPort.GetPortNames) から選べるようにする。
#
# 使い方: stubs/cable.sh [コマンド ...]
#   コマンドを省略すると、ビルド済みの疑似PLC (Release) を plc1 で起動する。
#   コマンドには、各端のパスを環境変数 CABLE_PLC1, CABLE_MASTER1, CABLE_PLC2, CABLE_MASTER2 で渡す。
set -eu
here=$(cd "$(dirname "$0")" && pwd)
if [ -z "${CABLE_NS:-}" ] && [ -e /dev/ttyS0 ] && unshare -m true 2>/dev/null; then
    CABLE_NS=1 exec unshare -m "$0" "$@"
fi
dir=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$dir"' EXIT
gcc -shared -fPIC -o "$dir/ptyioctl.so" "$here/ptyioctl.c" -ldl
for n in 1 2; do
    socat pty,raw,echo=0,link="$dir/plc$n" pty,raw,echo=0,link="$dir/master$n" &
done
for f in plc1 master1 plc2 master2; do
    while [ ! -e "$dir/$f" ]; do sleep 0.1; done
done
export LD_PRELOAD="$dir/ptyioctl.so"
export CABLE_PLC1="$dir/plc1" CABLE_MASTER1="$dir/master1" CABLE_PLC2="$dir/plc2" CABLE_MASTER2="$dir/master2"
if [ -n "${CABLE_NS:-}" ]; then
    mount --bind "$(readlink -f "$dir/plc2")" /dev/ttyS0
    CABLE_PLC2=/dev/ttyS0
fi
echo "cable 1: PLC $CABLE_PLC1 <-> master $CABLE_MASTER1"
echo "cable 2: PLC $CABLE_PLC2 <-> master $CABLE_MASTER2"
if [ $# -eq 0 ]; then
    set -- mono "$here/../src/bin/Release/net48/TorviZa.exe" "$CABLE_PLC1"
fi
"$@"
