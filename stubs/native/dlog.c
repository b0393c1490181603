/* Stand-in for the TV's system log (libdlog): dlog_print writes a "LEVEL/TAG: message" line to standard error. */
#include <stdarg.h>
#include "stub.h"

int dlog_print(int prio, const char *tag, const char *fmt, ...)
{
    /* The priorities as the callers number them: 2 verbose, 3 debug, 4 info, 5 warning, 6 error, 7 fatal. */
    static const char levels[] = "??VDIWEF";
    va_list ap;
    int n;
    fprintf(stderr, "%c/%s: ", prio >= 0 && prio < (int)sizeof levels - 1 ? levels[prio] : '?', tag ? tag : "");
    va_start(ap, fmt);
    n = vfprintf(stderr, fmt ? fmt : "", ap);
    va_end(ap);
    fputc('\n', stderr);
    return n;
}
