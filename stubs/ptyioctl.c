/*
 * 置き換え品: 疑似端末をシリアルケーブルの端に見せる。
 * Mono の SerialPort.Open は DTR/RTS を ioctl (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) で
 * 設定するが、疑似端末はこれを断る (ENOTTY)。本物の呼び出しが失敗したときだけ、
 * ケーブルのように信号線の状態を覚えて答える。本物のポートには何もしない。
 * LD_PRELOAD で読み込む (cable.sh がビルドする)。
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modem_lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == 0 || errno != ENOTTY)
        return result;
    int *lines = arg;
    switch (request) {
    case TIOCMGET: *lines = modem_lines; return 0;
    case TIOCMSET: modem_lines = *lines; return 0;
    case TIOCMBIS: modem_lines |= *lines; return 0;
    case TIOCMBIC: modem_lines &= ~*lines; return 0;
    }
    return result;
}
