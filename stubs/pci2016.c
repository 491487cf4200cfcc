/* Stand-in for the PCI2016 board's driver, PCI2016.dll: no board is driven (see stub.h).
 * Its watchdog counts milliseconds and, running out, raises an interrupt with source bit 0. */
#include "stub.h"

STUB_COMMON(PCI2016, "PCI2016_BOARDS")
STUB_IRQ(PCI2016)

EXPORT short i_PCI2016_InitAndStartWatchdog(void *h, uint16_t reload)
{
    return wd_start(h, 1000000, reload, 1);
}

EXPORT short i_PCI2016_ReadWatchdogStatus(void *h, uint8_t *status)
{
    return wd_status(h, status, NULL, NULL);
}
