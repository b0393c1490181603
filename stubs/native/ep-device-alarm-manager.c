/* Stand-in for the EP device manager interface (/usr/lib/libep-device-alarm-manager-interface.so): the USB path
 * selection of a smart monitor (0 NAND, 1 EP). The mode set is kept. */
#include "stub.h"

static int usb_path;

int ep_set_usb_path(int mode)
{
    usb_path = mode;
    STUB_LOG("EP_DEVICE", "usb path %d", usb_path);
    return 0;
}
