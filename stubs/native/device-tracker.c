/* Stand-in for the TV's device tracker (libdt-api): a scenario call is logged and answered with success. */
/* A call without a scenario id fails (no file of the project gives the code; any non-zero value is a failure). */
#include "stub.h"

static int call(const char *what, const char *id, int type)
{
    if (!id) {
        STUB_LOG("dt-api", "%s: no scenario id", what);
        return -1;
    }
    STUB_LOG("dt-api", "%s %s (scenario type %d)", what, id, type);
    return 0;
}

int CS_ST_START_CALL(const char *id, int type)
{
    return call("start", id, type);
}

int CS_ST_OPERATION_CALL(const char *id, int type)
{
    return call("operation", id, type);
}

int CS_ST_OPERATION_CALL_INT(const char *id, int param, int type)
{
    STUB_LOG("dt-api", "parameter %d", param);
    return call("operation", id, type);
}

int CS_ST_OPERATION_CALL_STRING(const char *id, const char *param, int type)
{
    STUB_LOG("dt-api", "parameter %s", param ? param : "(none)");
    return call("operation", id, type);
}
