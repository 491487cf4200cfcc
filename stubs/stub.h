/* Stand-in for the boards' native drivers (PCI2016.dll, PCI2200.dll, PCIe2200.dll): no board is
 * driven. This is the part the three share: boards, handles, errors, outputs, inputs, watchdog,
 * clock and the interrupt thread. Each library adds its own exported names in its own file. */
#ifndef STUB_H
#define STUB_H

#include <stddef.h>
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))
#define BOARDS 256              /* board indexes a byte can name */

enum { E_HANDLE = -1, E_RANGE = -2, E_MEMORY = -3, E_STOPPED = -4 };

typedef void (*irq_fn)(void *handle, uint8_t overflow, uint32_t source, uint32_t mask, void *args, uint32_t argsSize);

typedef struct board {
    uint16_t outputs;
    int memory;
    int wd_state;               /* 0 released, 1 counting, 2 ran out */
    int wd_irq, wd_swtrig;
    long long wd_unit, wd_reload, wd_deadline;
} board;

typedef struct handle {
    int open, board;
    irq_fn fn;
    char error[64];
} handle;

/* Called by the interrupt thread, under the lock, for each board every millisecond. */
extern void (*stub_tick)(int index, long long now);

long long now_ns(void);
long long ticks_left(long long deadline, long long unit, long long now);
handle *enter(void *h);
short leave(handle *p, short code, const char *text);
board *board_of(handle *p);
void raise_irq(int index, uint32_t source, uint32_t mask);
uint16_t read_inputs(const char *var);

short board_count(const char *var, uint8_t *count);
short board_open(const char *var, uint8_t index, void **h);
short board_close(void *h);
const char *board_error(void *h);
short irq_set(void *h, irq_fn fn);
short memory_set(void *h, int on);
short out_set(void *h, int on, unsigned index, unsigned count, unsigned width, unsigned value);
short out_all(void *h, uint16_t value);
short out_get(void *h, unsigned index, unsigned count, unsigned width, void *dst, int bytes);
short in_get(void *h, const char *var, unsigned index, unsigned count, unsigned width, void *dst, int bytes);
short wd_start(void *h, long long unit, long long reload, int irq);
short wd_reload(void *h, long long reload);
short wd_trigger(void *h);
short wd_stop(void *h);
short wd_status(void *h, uint8_t *status, uint8_t *swtrig, uint16_t *value);

/* The exports that all three drivers have, named after their prefix P. */
#define STUB_COMMON(P, VAR) \
    EXPORT short i_##P##_GetNumberOfBoards(uint8_t *n) { return board_count(VAR, n); } \
    EXPORT short i_##P##_OpenBoardViaIndex(uint8_t i, void **h) { return board_open(VAR, i, h); } \
    EXPORT short i_##P##_CloseBoard(void *h) { return board_close(h); } \
    EXPORT short i_##P##_SetDigitalOutputMemoryOn(void *h) { return memory_set(h, 1); } \
    EXPORT short i_##P##_SetDigitalOutputMemoryOff(void *h) { return memory_set(h, 0); } \
    EXPORT short i_##P##_Set1DigitalOutputOn(void *h, uint8_t c) { return out_set(h, 1, c, 16, 1, 1); } \
    EXPORT short i_##P##_Set1DigitalOutputOff(void *h, uint8_t c) { return out_set(h, 0, c, 16, 1, 1); } \
    EXPORT short i_##P##_Set16DigitalOutputsOn(void *h, uint16_t m) { return out_set(h, 1, 0, 1, 16, m); } \
    EXPORT short i_##P##_Set16DigitalOutputsOff(void *h, uint16_t m) { return out_set(h, 0, 0, 1, 16, m); } \
    EXPORT short i_##P##_Get1DigitalOutputStatus(void *h, uint8_t c, uint8_t *s) { return out_get(h, c, 16, 1, s, 1); } \
    EXPORT short i_##P##_Get16DigitalOutputsStatus(void *h, uint16_t *s) { return out_get(h, 0, 1, 16, s, 2); } \
    EXPORT short i_##P##_TriggerWatchdog(void *h) { return wd_trigger(h); } \
    EXPORT short i_##P##_StopAndReleaseWatchdog(void *h) { return wd_stop(h); }

/* Output ports of four and eight lines (PCI2200, PCIe2200). */
#define STUB_PORTS(P) \
    EXPORT short i_##P##_Set4DigitalOutputsOn(void *h, uint8_t p, uint8_t m) { return out_set(h, 1, p, 4, 4, m); } \
    EXPORT short i_##P##_Set4DigitalOutputsOff(void *h, uint8_t p, uint8_t m) { return out_set(h, 0, p, 4, 4, m); } \
    EXPORT short i_##P##_Set8DigitalOutputsOn(void *h, uint8_t p, uint8_t m) { return out_set(h, 1, p, 2, 8, m); } \
    EXPORT short i_##P##_Set8DigitalOutputsOff(void *h, uint8_t p, uint8_t m) { return out_set(h, 0, p, 2, 8, m); }

/* Error text and interrupt routine (PCI2016, PCIe2200). */
#define STUB_IRQ(P) \
    EXPORT const char *pc_##P##_GetLastError(void *h) { return board_error(h); } \
    EXPORT short i_##P##_SetBoardIntRoutine(void *h, irq_fn fn) { return irq_set(h, fn); } \
    EXPORT short i_##P##_ResetBoardIntRoutine(void *h) { return irq_set(h, 0); }

#endif
