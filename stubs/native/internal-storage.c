/* Stand-in for the internal storage library: cleaning up unnecessary files has nothing to clean here. */
#include "stub.h"

int internal_storage_clean_up_unnecessary_files(void)
{
    STUB_LOG("INTERNAL_STORAGE", "clean up unnecessary files");
    return 0;
}
