/* Stand-in for the PCI2200 board's driver, PCI2200.dll: no board is driven (see stub.h).
 * Its 8 inputs come from the file that PCI2200_INPUTS names; its watchdog counts milliseconds. */
#include "stub.h"

#define INPUTS "PCI2200_INPUTS"

STUB_COMMON(PCI2200, "PCI2200_BOARDS")
STUB_PORTS(PCI2200)

EXPORT short i_PCI2200_Read1DigitalInput(void *h, uint8_t channel, uint8_t *value)
{
    return in_get(h, INPUTS, channel, 8, 1, value, 1);
}

EXPORT short i_PCI2200_Read4DigitalInputs(void *h, uint8_t port, uint8_t *value)
{
    return in_get(h, INPUTS, port, 2, 4, value, 1);
}

EXPORT short i_PCI2200_Read8DigitalInputs(void *h, uint16_t *value)
{
    return in_get(h, INPUTS, 0, 1, 8, value, 2);
}

EXPORT short i_PCI2200_InitAndStartWatchdog(void *h, uint32_t reload)
{
    return wd_start(h, 1000000, reload, 0);
}

EXPORT short i_PCI2200_SetWatchdogValue(void *h, int reload)
{
    return wd_reload(h, reload);
}

EXPORT short i_PCI2200_ReadWatchdogStatus(void *h, uint8_t *status)
{
    return wd_status(h, status, NULL, NULL);
}
