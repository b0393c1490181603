/* Stand-in for the style-transfer library (libstyle_transfer): repaints a photo in one of the styles.
 * Nothing is drawn; the call is logged and succeeds (no file of the project gives its other result codes). */
#include "stub.h"

#define TAG "style-transfer"

int style_transfer_run(const char *input, const char *output, const char *model_path, int style)
{
    STUB_LOG(TAG, "style %d: %s -> %s (%s)", style, input ? input : "", output ? output : "", model_path ? model_path : "");
    return 0;
}
