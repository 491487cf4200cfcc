/* Stand-in for the boards' native drivers: the part that PCI2016.dll, PCI2200.dll and PCIe2200.dll
 * share. No board is driven; the state of each board lives in this process. */
#include "stub.h"
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define QUEUE 64

void (*stub_tick)(int index, long long now);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_mutex_t delivering = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t started = PTHREAD_ONCE_INIT;
static pthread_t worker;
static board boards[BOARDS];
static handle **handles;        /* a closed handle is kept, so it stays known and its text valid */
static size_t nhandles;
static struct { int board; uint32_t source, mask; } queue[QUEUE];
static int queued;

long long now_ns(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000000000LL + t.tv_nsec;
}

long long ticks_left(long long deadline, long long unit, long long now)
{
    long long left = deadline > now ? (deadline - now + unit - 1) / unit : 0;
    return left > 65535 ? 65535 : left;
}

/* Locks the state and returns the open handle h, or NULL (still locked) for any other value. */
handle *enter(void *h)
{
    size_t slot = (size_t)h - 1;
    pthread_mutex_lock(&lock);
    return slot < nhandles && handles[slot]->open ? handles[slot] : NULL;
}

short leave(handle *p, short code, const char *text)
{
    if (p && code)
        snprintf(p->error, sizeof p->error, "%s", text);
    pthread_mutex_unlock(&lock);
    return code;
}

board *board_of(handle *p)
{
    return &boards[p->board];
}

void raise_irq(int index, uint32_t source, uint32_t mask)
{
    if (queued < QUEUE)
        queue[queued++] = (typeof(queue[0])){ index, source, mask };
}

uint16_t read_inputs(const char *var)
{
    const char *path = getenv(var);
    FILE *f = path ? fopen(path, "r") : NULL;
    long value = 0;
    if (f) {
        if (fscanf(f, "%li", &value) != 1)
            value = 0;
        fclose(f);
    }
    return (uint16_t)value;
}

static void watchdog_tick(board *b, int index, long long now)
{
    if (b->wd_state == 1 && now >= b->wd_deadline) {
        b->wd_state = 2;
        b->outputs = 0;
        if (b->wd_irq)
            raise_irq(index, 1, 0);
    }
}

/* Hands each queued interrupt to every routine set on its board, from this thread alone. */
static void deliver(void)
{
    for (;;) {
        pthread_mutex_lock(&delivering);
        pthread_mutex_lock(&lock);
        if (!queued) {
            pthread_mutex_unlock(&lock);
            pthread_mutex_unlock(&delivering);
            return;
        }
        typeof(queue[0]) irq = queue[0];
        memmove(queue, queue + 1, --queued * sizeof queue[0]);
        for (size_t i = 0; i < nhandles; i++) {
            irq_fn fn = handles[i]->board == irq.board ? handles[i]->fn : NULL;
            if (!fn)
                continue;
            pthread_mutex_unlock(&lock);
            fn((void *)(i + 1), 0, irq.source, irq.mask, NULL, 0);
            pthread_mutex_lock(&lock);
        }
        pthread_mutex_unlock(&lock);
        pthread_mutex_unlock(&delivering);
    }
}

static void *run(void *unused)
{
    struct timespec ms = { 0, 1000000 };
    for (;;) {
        nanosleep(&ms, NULL);
        pthread_mutex_lock(&lock);
        long long now = now_ns();
        for (int i = 0; i < BOARDS; i++) {
            watchdog_tick(&boards[i], i, now);
            if (stub_tick)
                stub_tick(i, now);
        }
        pthread_mutex_unlock(&lock);
        deliver();
    }
    return unused;
}

static void start(void)
{
    pthread_create(&worker, NULL, run, NULL);
}

short board_count(const char *var, uint8_t *count)
{
    const char *n = getenv(var);
    *count = n ? (uint8_t)atoi(n) : 1;
    return 0;
}

short board_open(const char *var, uint8_t index, void **h)
{
    uint8_t count;
    board_count(var, &count);
    *h = NULL;
    if (index >= count)
        return E_RANGE;
    pthread_once(&started, start);
    pthread_mutex_lock(&lock);
    handle *p = calloc(1, sizeof *p);
    p->open = 1;
    p->board = index;
    handles = realloc(handles, (nhandles + 1) * sizeof *handles);
    handles[nhandles++] = p;
    *h = (void *)nhandles;
    pthread_mutex_unlock(&lock);
    return 0;
}

short irq_set(void *h, irq_fn fn)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    p->fn = fn;
    leave(p, 0, NULL);
    /* Wait for a call in flight, so none arrives after a reset has returned. */
    if (!fn && !pthread_equal(pthread_self(), worker)) {
        pthread_mutex_lock(&delivering);
        pthread_mutex_unlock(&delivering);
    }
    return 0;
}

short board_close(void *h)
{
    short code = irq_set(h, 0);
    handle *p = enter(h);
    if (p)
        p->open = 0;
    return leave(NULL, code, NULL);
}

const char *board_error(void *h)
{
    handle *p = enter(h);
    const char *text = p ? p->error : "invalid handle";
    leave(NULL, 0, NULL);
    return text;
}

short memory_set(void *h, int on)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    board_of(p)->memory = on;
    return leave(p, 0, NULL);
}

/* Switches `width` lines at port `index` (of `count`) on or off, as the output memory allows. */
short out_set(void *h, int on, unsigned index, unsigned count, unsigned width, unsigned value)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    if (index >= count)
        return leave(p, E_RANGE, "channel or port out of range");
    board *b = board_of(p);
    uint16_t mask = (value & ((1u << width) - 1)) << (index * width);
    if (on)
        b->outputs = b->memory ? b->outputs | mask : mask;
    else if (!b->memory)
        return leave(p, E_MEMORY, "digital output memory is off");
    else
        b->outputs &= ~mask;
    return leave(p, 0, NULL);
}

short out_all(void *h, uint16_t value)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    board_of(p)->outputs = value;
    return leave(p, 0, NULL);
}

static short get_bits(handle *p, uint16_t bits, unsigned index, unsigned count, unsigned width, void *dst, int bytes)
{
    if (index >= count)
        return leave(p, E_RANGE, "channel or port out of range");
    unsigned value = (bits >> (index * width)) & ((1u << width) - 1);
    if (bytes == 1)
        *(uint8_t *)dst = value;
    else
        *(uint16_t *)dst = value;
    return leave(p, 0, NULL);
}

short out_get(void *h, unsigned index, unsigned count, unsigned width, void *dst, int bytes)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    return get_bits(p, board_of(p)->outputs, index, count, width, dst, bytes);
}

short in_get(void *h, const char *var, unsigned index, unsigned count, unsigned width, void *dst, int bytes)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    return get_bits(p, read_inputs(var), index, count, width, dst, bytes);
}

/* The watchdog counts `reload` units of `unit` nanoseconds; running out switches all outputs off. */
short wd_start(void *h, long long unit, long long reload, int irq)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    if (!unit || !reload)
        return leave(p, E_RANGE, "watchdog time base or reload value out of range");
    board *b = board_of(p);
    b->wd_state = 1;
    b->wd_irq = irq;
    b->wd_swtrig = 0;
    b->wd_unit = unit;
    b->wd_reload = reload;
    b->wd_deadline = now_ns() + unit * reload;
    return leave(p, 0, NULL);
}

short wd_reload(void *h, long long reload)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    if (reload < 0)
        return leave(p, E_RANGE, "watchdog value out of range");
    board_of(p)->wd_reload = reload;
    return leave(p, 0, NULL);
}

short wd_trigger(void *h)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    board *b = board_of(p);
    if (b->wd_state != 1)
        return leave(p, E_STOPPED, "watchdog not started");
    b->wd_deadline = now_ns() + b->wd_unit * b->wd_reload;
    b->wd_swtrig = 1;
    return leave(p, 0, NULL);
}

short wd_stop(void *h)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    board *b = board_of(p);
    if (!b->wd_state)
        return leave(p, E_STOPPED, "watchdog not started");
    b->wd_state = 0;
    return leave(p, 0, NULL);
}

/* Status 1 once it ran out; the software trigger status, where asked for, is cleared by this read. */
short wd_status(void *h, uint8_t *status, uint8_t *swtrig, uint16_t *value)
{
    handle *p = enter(h);
    if (!p)
        return leave(p, E_HANDLE, "");
    board *b = board_of(p);
    if (status)
        *status = b->wd_state == 2;
    if (swtrig)
        *swtrig = b->wd_swtrig, b->wd_swtrig = 0;
    if (value)
        *value = b->wd_state == 1 ? ticks_left(b->wd_deadline, b->wd_unit, now_ns()) : 0;
    return leave(p, 0, NULL);
}
