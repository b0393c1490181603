/* Stand-in for the color-transfer library (libcolor_transfer): recolours a photo with a model.
 * Nothing is drawn; the model and the input image are kept, each call is logged, and setting an input succeeds
 * (no file of the project gives its other result codes). */
#include "stub.h"

#define TAG "color-transfer"

static char model[512];
static char input[512];

void color_init(void)
{
    STUB_LOG(TAG, "init");
}

void color_finish(void)
{
    model[0] = input[0] = 0;
    STUB_LOG(TAG, "finish");
}

void loadModel(const char *bin, const char *proto)
{
    snprintf(model, sizeof model, "%s", bin ? bin : "");
    STUB_LOG(TAG, "model %s (%s)", model, proto ? proto : "");
}

int setInputImage(const char *path)
{
    snprintf(input, sizeof input, "%s", path ? path : "");
    STUB_LOG(TAG, "input %s", input);
    return 0;
}

void finishInputImage(void)
{
    input[0] = 0;
}

void generateOutput(const char *path, const char **outputs)
{
    STUB_LOG(TAG, "output of %s with %s", path ? path : "", model);
}

void getSpecificOutput(const char *bin, const char *output)
{
    STUB_LOG(TAG, "output of %s with %s -> %s", input, bin ? bin : "", output ? output : "");
}

void stopTransfer(void)
{
    STUB_LOG(TAG, "stop");
}
