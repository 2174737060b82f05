/*
 * Stand-in for the Wenglor EthernetScanner SDK library (EthernetScanner_x64.dll / _x86.dll), the
 * native link to a Wenglor line sensor that LANNELIO.Devices.WSensor calls through P/Invoke. No
 * sensor hardware is here: a sensor answers only at an address of this machine (127.x.x.x,
 * localhost, ::1); at any other address the command connection never comes up, as with an absent
 * sensor. The simulated sensor keeps its settings in memory and, after "SetAcquisitionStart",
 * delivers the scan lines of one tire passing the laser: LINE_COUNT lines, one every LINE_MS ms,
 * starting LEAD_MS ms after the start, each a generated tread profile (crowned surface with four
 * grooves GROOVE_DEPTH mm deep); user input 3 ("profile enabled") is high while the tire is in the
 * beam. Built by EthernetScanner.csproj with the C compiler into libEthernetScanner_x64.so, which
 * Mono finds for DllImport("EthernetScanner_x64.dll").
 */
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define WIDTH 256            /* pixels per scan line (ROI width) */
#define HEIGHT 1024          /* pixels in Z */
#define MM_PER_PIXEL 0.5     /* X resolution: the line spans -64 .. +64 mm */
#define Z_START 100.0        /* working range start in mm */
#define Z_RANGE 200.0        /* measuring range in mm */
#define SURFACE_MM 150.0     /* distance of the tread surface */
#define TREAD_HALF_WIDTH 50.0
#define GROOVE_DEPTH 8.0
#define GROOVE_HALF_WIDTH 4.0
#define LEAD_MS 100
#define LINE_MS 2
#define LINE_COUNT 200

typedef struct {
    int connected;
    int acquiring;
    double start_ms;
    int delivered;
    int pic_count;
    int encoder;
    int trigger_step;
    int exposure;
    int user_led;
    int heartbeat;
    pthread_mutex_t lock;
} scanner;

static double now_ms(void) {
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

static int is_this_machine(const char *ip) {
    return ip != NULL && (strncmp(ip, "127.", 4) == 0 || strcmp(ip, "localhost") == 0 || strcmp(ip, "::1") == 0);
}

/* The tire is in the beam from LEAD_MS until its last line is due. */
static int tire_in_beam(scanner *s, double t) {
    double since = t - s->start_ms;
    return s->acquiring && since >= LEAD_MS && since < LEAD_MS + LINE_COUNT * LINE_MS;
}

static double profile_z(double x) {
    static const double grooves[] = { -30.0, -10.0, 10.0, 30.0 };
    if (fabs(x) > TREAD_HALF_WIDTH)
        return 0.0; /* beside the tire: no point */
    double z = SURFACE_MM + 0.002 * x * x;
    for (int i = 0; i < 4; i++)
        if (fabs(x - grooves[i]) <= GROOVE_HALF_WIDTH)
            z += GROOVE_DEPTH;
    return z;
}

void *EthernetScanner_Connect(const char *ip, const char *port, int timeout) {
    scanner *s = calloc(1, sizeof(scanner));
    pthread_mutex_init(&s->lock, NULL);
    s->connected = is_this_machine(ip);
    s->exposure = 500;
    return s;
}

void *EthernetScanner_Disconnect(void *handle) {
    scanner *s = handle;
    if (s != NULL) {
        pthread_mutex_destroy(&s->lock);
        free(s);
    }
    return NULL;
}

void EthernetScanner_GetConnectStatus(void *handle, int *status) {
    scanner *s = handle;
    status[0] = s != NULL && s->connected ? 0x03 : 0x00;
}

int EthernetScanner_WriteData(void *handle, const char *buffer, int length) {
    scanner *s = handle;
    if (s == NULL || !s->connected)
        return -1;
    char command[256];
    int n = length < 255 ? length : 255;
    memcpy(command, buffer, n);
    command[n] = 0;
    command[strcspn(command, "\r\n")] = 0;
    char *value = strchr(command, '=');
    int number = 0;
    if (value != NULL) {
        *value++ = 0;
        number = atoi(value);
    }
    pthread_mutex_lock(&s->lock);
    if (strcmp(command, "SetAcquisitionStart") == 0) {
        s->acquiring = 1;
        s->start_ms = now_ms();
        s->delivered = 0;
    } else if (strcmp(command, "SetAcquisitionStop") == 0) {
        s->acquiring = 0;
    } else if (strcmp(command, "SetResetPictureCounter") == 0) {
        s->pic_count = 0;
    } else if (strcmp(command, "SetResetEncoder") == 0) {
        s->encoder = 0;
    } else if (strcmp(command, "SetTriggerEncoderStep") == 0) {
        s->trigger_step = number;
    } else if (strcmp(command, "SetExposureTime") == 0) {
        s->exposure = number;
    } else if (strcmp(command, "SetUserLED") == 0) {
        s->user_led = number;
    } else if (strcmp(command, "SetHeartBeat") == 0) {
        s->heartbeat = number;
    }
    pthread_mutex_unlock(&s->lock);
    return length;
}

int EthernetScanner_ReadData(void *handle, const char *name, char *buffer, int length, int cache_time) {
    scanner *s = handle;
    if (s == NULL || !s->connected)
        return -1000;
    int value;
    pthread_mutex_lock(&s->lock);
    if (strcmp(name, "GetCameraRunning") == 0) value = s->acquiring;
    else if (strcmp(name, "GetExposureTime") == 0) value = s->exposure;
    else if (strcmp(name, "GetROI1OffsetX") == 0 || strcmp(name, "GetROI1OffsetZ") == 0) value = 0;
    else if (strcmp(name, "GetROI1WidthX") == 0) value = WIDTH;
    else if (strcmp(name, "GetROI1HeightZ") == 0) value = HEIGHT;
    else if (strcmp(name, "GetTriggerSource") == 0) value = 2; /* encoder */
    else if (strcmp(name, "GetTriggerEncoderStep") == 0) value = s->trigger_step;
    else if (strcmp(name, "GetEncoderCountDirection") == 0) value = 0;
    else if (strcmp(name, "GetScannerState") == 0) value = s->acquiring ? 1 : 0;
    else if (strcmp(name, "GetIOState") == 0) value = tire_in_beam(s, now_ms()) ? 1 << 2 : 0;
    else value = -3000;
    pthread_mutex_unlock(&s->lock);
    if (value == -3000)
        return -3; /* property not defined */
    if (snprintf(buffer, length, "%d", value) >= length)
        return -1;
    return 0;
}

int EthernetScanner_GetInfo(void *handle, char *info, int length, const char *mode) {
    scanner *s = handle;
    if (s == NULL || !s->connected)
        return -1000;
    int n = snprintf(info, length,
        "<?xml version=\"1.0\"?><device><general>"
        "<ordernumber>MLWL123</ordernumber><serialnumber>STANDIN</serialnumber>"
        "<hardwareversion><general>1.0.0</general></hardwareversion>"
        "<firmwareversion><general>1.0.0</general></firmwareversion>"
        "<pixel_x_max>%d</pixel_x_max><pixel_z_max>%d</pixel_z_max>"
        "<workingrange_z_start>%.1f</workingrange_z_start><fieldwidth_x_end>%.1f</fieldwidth_x_end>"
        "<measuringrange_z>%.1f</measuringrange_z></general></device>",
        WIDTH, HEIGHT, Z_START, WIDTH * MM_PER_PIXEL, Z_RANGE);
    return n < length ? n : -2;
}

int EthernetScanner_GetXZIExtended(void *handle, double *x, double *z, int *intensity, int *peak_width, int buffer,
                                   int *encoder, unsigned char *usrio, int timeout, unsigned char *raw, int raw_length,
                                   int *pic_count) {
    scanner *s = handle;
    if (s == NULL || !s->connected)
        return -1000;
    pthread_mutex_lock(&s->lock);
    int acquiring = s->acquiring, left = LINE_COUNT - s->delivered;
    double due = s->start_ms + LEAD_MS + s->delivered * LINE_MS;
    pthread_mutex_unlock(&s->lock);
    if (!acquiring)
        return -1; /* no new scan */
    double wait = left > 0 ? due - now_ms() : timeout;
    if (wait > timeout) {
        usleep(timeout * 1000);
        return -1;
    }
    if (wait > 0)
        usleep((useconds_t)(wait * 1000));
    if (left <= 0)
        return -1;
    if (buffer < WIDTH)
        return -3; /* invalid buffer */
    pthread_mutex_lock(&s->lock);
    s->delivered++;
    s->pic_count++;
    s->encoder += s->trigger_step + 1; /* the sensor triggers every (step + 1) encoder counts */
    for (int i = 0; i < WIDTH; i++) {
        double px = (i - WIDTH / 2 + 0.5) * MM_PER_PIXEL;
        if (x != NULL)
            x[i] = px;
        z[i] = profile_z(px);
        if (intensity != NULL)
            intensity[i] = z[i] != 0 ? 200 : 0;
        if (peak_width != NULL)
            peak_width[i] = z[i] != 0 ? 3 : 0;
    }
    if (encoder != NULL)
        encoder[0] = s->encoder;
    if (usrio != NULL)
        usrio[0] = 1 << 2; /* input 3: tire in the beam */
    if (pic_count != NULL)
        pic_count[0] = s->pic_count;
    pthread_mutex_unlock(&s->lock);
    return WIDTH;
}

int EthernetScanner_ResetDllFiFo(void *handle) { return 0; }

int EthernetScanner_GetDllFiFoState(void *handle) { return 0; }

int EthernetScanner_GetVersion(char *buffer, int length) { return snprintf(buffer, length, "stand-in 1.0"); }
