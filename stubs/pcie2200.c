/* Stand-in for the PCIe2200 board's driver, PCIe2200.dll: no board is driven (see stub.h).
 * Its 16 inputs come from the file that PCIE2200_INPUTS names. It alone has the three timers,
 * the time bases and the input event logic, which the shared interrupt thread ticks here. */
#include "stub.h"

#define INPUTS "PCIE2200_INPUTS"

static struct timer {
    int running, irq, status, swtrig;
    long long unit, period, deadline;
} timers[BOARDS][3];

static struct logic {
    int inited, running;
    uint32_t modes;
    uint16_t last;
} logic[BOARDS];

/* Time base 0: microseconds, 1: milliseconds, 2: seconds, in nanoseconds; 0 for any other. */
static long long unit_of(uint8_t base)
{
    return base == 0 ? 1000 : base == 1 ? 1000000 : base == 2 ? 1000000000 : 0;
}

STUB_COMMON(PCIe2200, "PCIE2200_BOARDS")
STUB_PORTS(PCIe2200)
STUB_IRQ(PCIe2200)

EXPORT short i_PCIe2200_SetAllDigitalOutputs(void *h, uint16_t mask) { return out_all(h, mask); }
EXPORT short i_PCIe2200_Get8DigitalOutputsStatus(void *h, uint8_t p, uint8_t *s) { return out_get(h, p, 2, 8, s, 1); }
EXPORT short i_PCIe2200_Read1DigitalInput(void *h, uint8_t c, uint8_t *v) { return in_get(h, INPUTS, c, 16, 1, v, 1); }
EXPORT short i_PCIe2200_Read4DigitalInputs(void *h, uint8_t p, uint8_t *v) { return in_get(h, INPUTS, p, 4, 4, v, 1); }
EXPORT short i_PCIe2200_Read8DigitalInputs(void *h, uint8_t p, uint8_t *v) { return in_get(h, INPUTS, p, 2, 8, v, 1); }
EXPORT short i_PCIe2200_Read16DigitalInputs(void *h, uint16_t *v) { return in_get(h, INPUTS, 0, 1, 16, v, 2); }

/* The interrupt flag is taken, but this watchdog raises no interrupt. */
EXPORT short i_PCIe2200_InitAndStartWatchdog(void *h, uint8_t base, uint16_t reload, uint8_t irq)
{
    return wd_start(h, unit_of(base), reload, 0);
}

EXPORT short i_PCIe2200_ReadWatchdogValue(void *h, uint16_t *value)
{
    return wd_status(h, NULL, NULL, value);
}

EXPORT short i_PCIe2200_ReadWatchdogStatus(void *h, uint8_t *status, uint8_t *swtrig, uint16_t *value)
{
    return wd_status(h, status, swtrig, value);
}

EXPORT short i_PCIe2200_InitAndStartTimer(void *h, uint8_t n, uint8_t base, uint16_t reload, uint8_t irq)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    if (n > 2 || !unit_of(base) || !reload)
        return leave(p, E_RANGE, "timer, time base or reload value out of range");
    long long period = unit_of(base) * reload;
    timers[p->board][n] = (struct timer){ 1, irq, 0, 0, unit_of(base), period, now_ns() + period };
    return leave(p, 0, NULL);
}

/* Locks and finds started timer n of handle h; else leaves, with the error in *code, and gives NULL. */
static struct timer *started_timer(void *h, uint8_t n, handle **p, short *code)
{
    if (!(*p = enter(h)))
        *code = leave(NULL, E_HANDLE, "");
    else if (n > 2)
        *code = leave(*p, E_RANGE, "timer number out of range");
    else if (!timers[(*p)->board][n].running)
        *code = leave(*p, E_STOPPED, "timer not started");
    else
        return &timers[(*p)->board][n];
    return NULL;
}

EXPORT short i_PCIe2200_ReadTimerValue(void *h, uint8_t n, uint16_t *value)
{
    handle *p;
    short code;
    struct timer *t = started_timer(h, n, &p, &code);
    if (!t)
        return code;
    *value = ticks_left(t->deadline, t->unit, now_ns());
    return leave(p, 0, NULL);
}

/* The timer status and software trigger status are cleared by this read. */
EXPORT short i_PCIe2200_ReadTimerStatus(void *h, uint8_t n, uint8_t *status, uint8_t *swtrig, uint16_t *value)
{
    handle *p;
    short code;
    struct timer *t = started_timer(h, n, &p, &code);
    if (!t)
        return code;
    *status = t->status;
    *swtrig = t->swtrig;
    *value = ticks_left(t->deadline, t->unit, now_ns());
    t->status = t->swtrig = 0;
    return leave(p, 0, NULL);
}

EXPORT short i_PCIe2200_TriggerTimer(void *h, uint8_t n)
{
    handle *p;
    short code;
    struct timer *t = started_timer(h, n, &p, &code);
    if (!t)
        return code;
    t->deadline = now_ns() + t->period;
    t->swtrig = 1;
    return leave(p, 0, NULL);
}

EXPORT short i_PCIe2200_StopAndReleaseTimer(void *h, uint8_t n)
{
    handle *p;
    short code;
    struct timer *t = started_timer(h, n, &p, &code);
    if (!t)
        return code;
    t->running = 0;
    return leave(p, 0, NULL);
}

/* Two bits per input in each word: 1 rising edge, 2 falling edge, 3 both; either word counts. */
EXPORT short i_PCIe2200_InitDigitalInputEventLogic(void *h, uint32_t mode1, uint32_t mode2)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    logic[p->board] = (struct logic){ 1, 0, mode1 | mode2, 0 };
    return leave(p, 0, NULL);
}

EXPORT short i_PCIe2200_StartDigitalInputEventLogic(void *h)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    struct logic *l = &logic[p->board];
    if (!l->inited)
        return leave(p, E_STOPPED, "input event logic not initialised");
    l->running = 1;
    l->last = read_inputs(INPUTS);
    return leave(p, 0, NULL);
}

EXPORT short i_PCIe2200_StopDigitalInputEventLogic(void *h)
{
    handle *p = enter(h);
    if (p)
        logic[p->board].running = 0;
    return leave(p, p ? 0 : E_HANDLE, "");
}

EXPORT short i_PCIe2200_ReleaseDigitalInputEventLogic(void *h)
{
    handle *p = enter(h);
    if (p)
        logic[p->board] = (struct logic){ 0 };
    return leave(p, p ? 0 : E_HANDLE, "");
}

static void tick(int index, long long now)
{
    for (int n = 0; n < 3; n++) {
        struct timer *t = &timers[index][n];
        if (t->running && now >= t->deadline) {
            t->deadline += ((now - t->deadline) / t->period + 1) * t->period;
            t->status = 1;
            if (t->irq)
                raise_irq(index, 2, 1u << n);
        }
    }
    struct logic *l = &logic[index];
    if (l->running) {
        uint16_t inputs = read_inputs(INPUTS), mask = 0;
        for (int i = 0; i < 16; i++) {
            unsigned bit = 1u << i, mode = l->modes >> 2 * i & 3;
            if ((l->last ^ inputs) & bit && mode & (inputs & bit ? 1 : 2))
                mask |= bit;
        }
        l->last = inputs;
        if (mask)
            raise_irq(index, 1, mask);
    }
}

__attribute__((constructor)) static void install_tick(void)
{
    stub_tick = tick;
}
