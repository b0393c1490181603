/* Stand-in for the key-lock control library (libkeylockcontrol-api): a lock's on/off character is kept by lock type
 * and read back as a one-character string ("0" for a lock never set). */
#include "stub.h"

#define TYPES 64
static char locks[TYPES];

int KeyLock_setControl(int type, char onoff)
{
    if (type < 0 || type >= TYPES)
        return -1;
    locks[type] = onoff;
    return 0;
}

int KeyLock_getControl(int type, char **onoff)
{
    char value[2] = { '0', 0 };
    if (type < 0 || type >= TYPES)
        return -1;
    if (locks[type])
        value[0] = locks[type];
    *onoff = strdup(value);
    return 0;
}
