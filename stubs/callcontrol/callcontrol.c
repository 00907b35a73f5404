/*
 * Stand-in for the native headset call-control library call_control_sdk, which is not to be had.
 * It exports the five functions 007_CallControlSDK binds (connect_headset, disconnect_headset,
 * register_event_handler, set_call_state, set_mute_state), remembers the connected headset and
 * the call and mute state it was told, and fires the registered handler with connect/disconnect
 * events. Tests raise headset events through call_control_stub_fire_event and read the state
 * back through the call_control_stub_* getters. Built by 007_CallControlSDK.csproj off Windows.
 */
#include <stdint.h>
#include <string.h>

/* Native event codes, as 007's SdkEvent documents them. */
enum { EVT_DISCONNECT = 9, EVT_CONNECT_SUCCESS = 10, EVT_CONNECT_FAILED = 11 };

typedef void (*event_handler)(int sdk_event);

static event_handler handler;
static char headset[256];
static int call_state;
static int mute_state;

static void fire(int sdk_event)
{
    if (handler)
        handler(sdk_event);
}

uint8_t connect_headset(const char *serial_number)
{
    if (serial_number == NULL || serial_number[0] == '\0' || strlen(serial_number) >= sizeof headset) {
        fire(EVT_CONNECT_FAILED);
        return 0;
    }
    strcpy(headset, serial_number);
    call_state = 0;
    mute_state = 0;
    fire(EVT_CONNECT_SUCCESS);
    return 1;
}

uint8_t disconnect_headset(void)
{
    if (headset[0] == '\0')
        return 0;
    headset[0] = '\0';
    fire(EVT_DISCONNECT);
    return 1;
}

uint8_t register_event_handler(event_handler event_handler)
{
    handler = event_handler;
    return event_handler != NULL;
}

uint8_t set_call_state(int state)
{
    if (headset[0] == '\0' || state < 0 || state > 6)
        return 0;
    call_state = state;
    return 1;
}

uint8_t set_mute_state(int muted)
{
    if (headset[0] == '\0')
        return 0;
    mute_state = muted != 0;
    return 1;
}

/* Test side: a button press or other event from the headset. */
void call_control_stub_fire_event(int sdk_event)
{
    fire(sdk_event);
}

const char *call_control_stub_headset(void) { return headset; }
int call_control_stub_call_state(void) { return call_state; }
int call_control_stub_mute_state(void) { return mute_state; }
