/* Stand-in for the AI picture/sound utility library (libaitechapputil): the switches are kept and read back,
 * the vconf readers answer from the settings store of the process, the one the managed Vconf writes (vconf-store.h). */
#include "vconf-store.h"

static int intelligent, brightness, brightness_comfort, sound, volume, voice_ampl, comfort_custom;
static char *comfort_level, *comfort_start, *comfort_end;

static void keep(char **slot, const char *value)
{
    free(*slot);
    *slot = value ? strdup(value) : NULL;
}

/* A ref string argument: the caller's copy is given back replaced by the answer (freed by the caller). */
static void answer(char **ret, const char *value)
{
    if (!ret)
        return;
    free(*ret);
    *ret = strdup(value ? value : "");
}

static const char *on_off(int on) { return on ? "on" : "off"; }

int EnableIntelligentMode(int enable) { intelligent = enable; return 0; }
void TurnOnAll(int flag) { brightness = sound = 1; }
void TurnOffAll(int flag) { brightness = sound = 0; }
void TurnOnAIBrightnessComfort(int flag) { brightness_comfort = 1; }
void TurnOnAIBrightness(int flag) { brightness = 1; }
void TurnOffAIBrightness(int flag) { brightness = 0; }
void TurnOnAISound(int flag) { sound = 1; }
void TurnOffAISound(int flag) { sound = 0; }
void TurnOnAIVolume(int flag) { volume = 1; }
void TurnOffAIVolume(int flag) { volume = 0; }
void TurnOnAIActiveVoiceAmpl(int flag) { voice_ampl = 1; }
void TurnOffAIActiveVoiceAmpl(int flag) { voice_ampl = 0; }
void TurnOnComfortDurationCustom(int flag) { comfort_custom = 1; }
void TurnOffComfortDurationCustom(int flag) { comfort_custom = 0; }
void SetComformtLevel(const char *level, int flag) { keep(&comfort_level, level); }
void SetComfortStartTime(const char *time) { keep(&comfort_start, time); }
void SetComfortEndTime(const char *time) { keep(&comfort_end, time); }

int AvocGetAiIllumination(char **ret) { answer(ret, on_off(brightness)); return 0; }
int IsAdaptiveSoundOn(void) { return sound; }
void GetUserSettingAiSound(char **ret) { answer(ret, on_off(sound)); }
void GetUserSettingAiVolume(char **ret) { answer(ret, on_off(volume)); }
void GetUserSettingActiveVoiceAmplifier(char **ret) { answer(ret, on_off(voice_ampl)); }
int AvocGetComfortModePictureLevel(char **ret) { answer(ret, comfort_level); return 0; }
int AvocGetComfortModeSetting(char **ret) { answer(ret, on_off(comfort_custom)); return 0; }
int AvocGetComfortModeSunriseCustom(char **ret) { answer(ret, comfort_start); return 0; }
int AvocGetComfortModeSunsetCustom(char **ret) { answer(ret, comfort_end); return 0; }
int AvocGetAiAudioSceneBased(char **ret) { answer(ret, on_off(sound)); return 0; }
int AvocCheckComfortModeSunriseSunsetCustom(void) { return 0; }
int AvocCheckAiIllumination(void) { return 0; }
int AvocCheckAiAudioSceneBased(void) { return 0; }

int GetVconfInt(const char *key, int *ret)
{
    char *value = vconf_get(key);
    *ret = value ? atoi(value) : 0;
    free(value);
    return 0;
}

int GetVconfBool(const char *key, int *ret)
{
    return GetVconfInt(key, ret);
}

/* Freed by the caller through free_native_data. */
char *GetVconfStr(const char *key)
{
    return vconf_get(key);
}
