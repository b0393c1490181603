/* Stand-in for the soundbar (SSC) service bridge (/usr/lib/libsscservice-api.so): no soundbar is connected. The
 * sound mode, woofer level, 7-band equalizer, speaker selection and symphony setting set are kept and read back;
 * setting the sound mode calls the sound-mode callback; the service callback is kept. The mode and speaker lists
 * are empty. */
#include <stdbool.h>
#include "stub.h"

typedef void (*sound_mode_changed_cb)(int soundmode, void *user_data);
typedef void (*ssc_service_cb)(int event, void *data, int length);

#define BANDS 7

static int mode, woofer_level, speaker_selection, symphony, eq[BANDS], eq_count;
static sound_mode_changed_cb mode_cb;
static void *mode_data;
static ssc_service_cb service_cb;

int InitDbusConnection(void) { return 0; }
void FiniDbusConnection(void) { }
int IsSoundBarConnected(void) { return 0; }
int IsFeatureSupported(void) { return 0; }
int IsSSCReady(void) { return 0; }
bool IsAvailableEqualizer(void) { return false; }
bool IsAvailableWooferMode(void) { return false; }
int GetWooferState(void) { return 0; }
int getQSymphonyAvailable(void) { return 0; }

int GetMode(void) { return mode; }

int SetMode(int value)
{
    mode = value;
    if (mode_cb)
        mode_cb(value, mode_data);
    return 0;
}

int GetWooferLevel(void) { return woofer_level; }
int SetWooferLevel(int value) { woofer_level = value; return 0; }

void SetEqualizerLevel(const int *levels, int length)
{
    int i;
    eq_count = length < BANDS ? length : BANDS;
    for (i = 0; i < eq_count; i++)
        eq[i] = levels[i];
}

/* Writes into the caller's buffer (its capacity in *length) and gives back the number written. */
void GetEqualizerLevel(int **levels, int *length)
{
    int i, count = eq_count < *length ? eq_count : *length;
    for (i = 0; i < count; i++)
        (*levels)[i] = eq[i];
    *length = count;
}

void GetModeList(int **modes, int *length) { *length = 0; }
int GetSCL(void *list) { return 0; }

void ExtSpkSetSoundModeChangedCb(sound_mode_changed_cb cb, void *user_data)
{
    mode_cb = cb;
    mode_data = user_data;
}

int RequestPreTrial(int route) { return 0; }
int SetSymphonyVconf(int value) { symphony = value; return 0; }
int GetSpeakerSelection(void) { return speaker_selection; }
int SetSpeakerSelection(int route) { speaker_selection = route; return 0; }
void SubscribeSSCCSharpCallback(ssc_service_cb cb) { service_cb = cb; }
void UnsubscribeSSCCSharpCallback(void) { service_cb = NULL; }
