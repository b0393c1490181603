/* Stand-in for the self-diagnosis result provider (libtdm-sditemresultprovider): an item's result is logged. */
#include "stub.h"

/* Answers 1 (true) when the result of a named item is taken, 0 without a name. */
int CS_SD_ItemResult(const char *name, int result)
{
    if (!name)
        return 0;
    STUB_LOG("sd-item-result", "%s: %s", name, result ? "success" : "failed");
    return 1;
}
