/* Stand-in for the ACM (network speaker) client library, libacm-api: the speakers a group is started with, or that
 * are named, are kept as the known speakers; the started group is the active one and the one profile listed;
 * names, volumes and the Multiroom link UI mode are stored. Starting and stopping a group raises the Multiroom
 * state event (0x02020027, given by the wrapper) to the subscribed NAM callbacks. Tests and sounds play nowhere. */
#include <stdint.h>
#include "stub.h"

#define MAC 6
#define NAME 65
#define MODEL 33
#define ICON 73
#define LIST_NAME 128
#define SPK_TYPE 23
#define IN_GROUP 5
#define MAX_NODES 50              /* the wrapper gives room for 50 entries */
#define NAMSERVICE_MULTIROOM_STATE 0x02020027

#pragma pack(push, 1)
struct spk_info { uint8_t mac[MAC], p2p_mac[MAC]; char name[NAME], model[MODEL], icon[ICON]; };
struct spk_list_info {
    int id, selected, update;
    char list_name[LIST_NAME];
    int type;
    char speaker_type[SPK_TYPE];
    int speaker_count;
    struct spk_info speakers[IN_GROUP];
};
struct spk_node_info {
    uint8_t mac[MAC];
    int ip, device_type, config_id, multi_speaker_config_id, multi_channel_config_id, sound_bar_config_id, last_group_config_id;
    uint8_t group_feature[2], frame_group_feature[2];
    char model[MODEL], name[NAME];
};
struct spk_setting_node_info { int ip, config_id; uint8_t mac[MAC], p2p_mac[MAC]; char name[NAME]; uint8_t new_ver; };
#pragma pack(pop)

struct node { struct spk_node_info info; uint8_t p2p_mac[MAC]; int volume; };

typedef void (*nam_cb)(int event, void *data, int len);

static struct node nodes[MAX_NODES];
static int node_count;
static int active[IN_GROUP], active_count = -1; /* -1: no group running */
static int setting_mode, ui_mode, last_id = -1;
static nam_cb callbacks[2];                     /* "FTS", "NSA" */

static int cb_slot(const char *name) { return name && strcmp(name, "NSA") == 0; }

static void notify(void)
{
    int i;
    for (i = 0; i < 2; i++)
        if (callbacks[i])
            callbacks[i](NAMSERVICE_MULTIROOM_STATE, NULL, 0);
}

static struct node *find(const uint8_t *mac, int ip, int add)
{
    int i;
    for (i = 0; i < node_count; i++)
        if (memcmp(nodes[i].info.mac, mac, MAC) == 0)
            return &nodes[i];
    if (!add || node_count == MAX_NODES)
        return NULL;
    memset(&nodes[node_count], 0, sizeof nodes[node_count]);
    memcpy(nodes[node_count].info.mac, mac, MAC);
    nodes[node_count].info.ip = ip;
    return &nodes[node_count++];
}

static int start(int mode, const struct spk_setting_node_info *list, int count)
{
    int i;
    if (active_count >= 0)
        return -3;                              /* already running */
    if (count < 1 || count > IN_GROUP)
        return -1;
    for (i = 0; i < count; i++) {
        struct node *n = find(list[i].mac, list[i].ip, 1);
        if (!n)
            return -1;
        n->info.ip = list[i].ip;
        n->info.config_id = list[i].config_id;
        memcpy(n->p2p_mac, list[i].p2p_mac, MAC);
        if (list[i].name[0])
            snprintf(n->info.name, NAME, "%.*s", NAME - 1, list[i].name);
        active[i] = n - nodes;
    }
    active_count = count;
    setting_mode = mode;
    notify();
    return 0;
}

static void fill_spk_info(struct spk_info *dst, const struct node *n)
{
    memset(dst, 0, sizeof *dst);
    memcpy(dst->mac, n->info.mac, MAC);
    memcpy(dst->p2p_mac, n->p2p_mac, MAC);
    memcpy(dst->name, n->info.name, NAME);
    memcpy(dst->model, n->info.model, MODEL);
}

int GetNetSpkSettingMode(void) { return setting_mode; }
int GetLastConnectSatIdx(void) { return last_id; }
int GetMultiroomLinkUIMode(void) { return ui_mode; }
int SetMultiroomLinkUIMode(int mode) { ui_mode = mode; return 0; }

int startNetworkSpeaker(int mode, const struct spk_setting_node_info *list, int count, int reason) { return start(mode, list, count); }
int ResumeLastQSymphonyConfig(const struct spk_setting_node_info *list, int count) { return start(setting_mode, list, count); }

int StopNetworkSpeaker(int reason)
{
    if (active_count < 0)
        return 0;
    active_count = -1;
    notify();
    return 1;
}

int StartNetworkSpeakerByID(int id, int push_direct, int show_loading) { last_id = id; return 1; }
int Multiscreen_StartNetworkSpeakerByID(const char *vsid, int id, int push_direct, int show_loading) { last_id = id; return 1; }

int GetNetSpkListInfoArray(struct spk_list_info *list)
{
    int i;
    if (active_count < 0)
        return 0;
    memset(list, 0, sizeof *list);
    list->id = last_id;
    list->selected = 1;
    list->type = setting_mode;
    list->speaker_count = active_count;
    for (i = 0; i < active_count; i++)
        fill_spk_info(&list->speakers[i], &nodes[active[i]]);
    return 1;
}

int GetNetSpkNodeListArray(struct spk_node_info *list)
{
    int i;
    for (i = 0; i < node_count; i++)
        list[i] = nodes[i].info;
    return node_count;
}

int GetActiveNetSpkInfoArray(char *group_name, char *speaker_type, struct spk_info *info)
{
    int i, count = active_count < 0 ? 0 : active_count;
    group_name[0] = 0;
    speaker_type[0] = 0;
    for (i = 0; i < count; i++)
        fill_spk_info(&info[i], &nodes[active[i]]);
    return count;
}

int GetNetSpkListInfoArrayOnly(uint8_t **list, int *number) { *number = 0; return 0; }

int GetSpksConnectionType(struct spk_setting_node_info *list, int count) { return 0; }
int GetSpksConnectionTypeByID(int id) { return 0; }
int GetSurroundChannelNumber(void) { return active_count < 0 ? 0 : active_count; }

void SetNetSpkName(const uint8_t *mac, int ip, const char *name)
{
    struct node *n = find(mac, ip, 1);
    if (n)
        snprintf(n->info.name, NAME, "%s", name ? name : "");
}

void SetNetSpkVolume(const uint8_t *mac, int ip, int value)
{
    struct node *n = find(mac, ip, 1);
    if (n)
        n->volume = value;
}

void ResetNetSpkVolume(const uint8_t *mac, int ip) { SetNetSpkVolume(mac, ip, 0); }
void IncreaseNetSpkVolume(const uint8_t *mac, int ip) { struct node *n = find(mac, ip, 1); if (n) n->volume++; }
void DecreaseNetSpkVolume(const uint8_t *mac, int ip) { struct node *n = find(mac, ip, 1); if (n && n->volume > 0) n->volume--; }
void GetNetSpkVolume(const uint8_t *mac, int ip) { }
void GetNetSpkVolumeList(struct spk_setting_node_info *list, int count) { }

void SubscribeNamServiceCallback(const char *name, nam_cb cb) { callbacks[cb_slot(name)] = cb; }
void UnsubscribeNamServiceCallback(const char *name) { callbacks[cb_slot(name)] = NULL; }

int FlagEnableNetworkSpeaker(void) { return 1; }
int CanEnterMultiroomLinkSettings(void) { return 1; }
int CanSelectMultiroomLink(void) { return 1; }
int bisAcmServiceLaunched(void) { return 1; }
int PreSelectMultiroomlink(void) { return 1; }
int CanCancelMultiroomLink(void) { return 1; }
int DisableSurround(void) { return 1; }
int DisableQSymphonyAndResumeSingle(void) { return 1; }
int StartSoundTest(void) { return 0; }
int StopSoundTest(void) { return 1; }
int StartNetSpkTest(const uint8_t *mac, int ip, int ch, int flag) { return 0; }
int StopNetSpkTest(const uint8_t *mac, int ip, int flag) { return 0; }
int NotifySmartThingConnectionToSoundbar(int start_complete) { return 0; }
