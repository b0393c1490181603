/* Stand-in for the OS log library (libdlog): dlog_print writes "LEVEL/TAG: message" to standard error. The parts
 * hand over their message as the format with no arguments, so it is written as it is. */
#include "stub.h"

int dlog_print(int prio, const char *tag, const char *fmt, ...)
{
    static const char levels[] = "??VDIWEF";
    fprintf(stderr, "%c/%s: %s\n", prio >= 0 && prio < 8 ? levels[prio] : '?', tag ? tag : "", fmt ? fmt : "");
    return 0;
}
