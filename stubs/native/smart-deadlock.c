/* Stand-in for the TV's deadlock watchdog service (libsmart-deadlock): registration kept, notifications counted. */
#include "stub.h"

static int watchdog_time;
static int notified;

int smart_deadlock_register_watchdog_service(int time)
{
    watchdog_time = time;
    STUB_LOG("WATCHDOG", "registered, %d s", time);
    return 0;
}

int smart_deadlock_watchdog_notify(void)
{
    notified++;
    return 0;
}
