/* libusb0.c - stand-in for libusb-win32's libusb0.dll together with the boards at the other end
 * of the cable. One bus holds DUSB_BOARDS boards (from the environment: default 1, at most 32).
 * It holds only the functions that the program calls; usb_bus and usb_device keep libusb-0.1's
 * Linux layout. A board keeps its memory for the life of the process:
 *   0x80000000 DRAM, 32 MiB, answering once the controller's CFG word is non-zero
 *   0xB0000000 PLL register, one word
 *   0xB3010000 DRAM controller, 16 words: CFG EXT MODE TIM1 TIM2 REF DLL0-3 EXT0-3 DLLC DLLO
 *   0xB3020000 MAC block, three 8-byte slots (6 address bytes, 2 zero bytes), writable in state 1
 *   0xBC000000 flash, 4 MiB erased to 0xFF, mapped in state 1
 * Vendor requests (address = value << 16 | index): 0 GET_STATE, 1 SET_ADDRESS for the bulk
 * endpoints 0x01 and 0x81, 2 WRITE_WORD, 3 READ_WORD, 4 GO (state 0 boot ROM becomes 1). */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DUSB_VENDOR_ID 0x5AB1
#define DUSB_PRODUCT_ID 0x0D05
#define DRAM_BASE 0x80000000u
#define DRAM_SIZE 0x2000000u
#define FLASH_BASE 0xBC000000u
#define FLASH_SIZE 0x400000u

struct usb_device_descriptor {
    uint8_t bLength, bDescriptorType;
    uint16_t bcdUSB;
    uint8_t bDeviceClass, bDeviceSubClass, bDeviceProtocol, bMaxPacketSize0;
    uint16_t idVendor, idProduct, bcdDevice;
    uint8_t iManufacturer, iProduct, iSerialNumber, bNumConfigurations;
} __attribute__((packed));

struct usb_bus;
struct usb_device {
    struct usb_device *next, *prev;
    char filename[4097];
    struct usb_bus *bus;
    struct usb_device_descriptor descriptor;
    void *config;
    void *dev;
    uint8_t devnum;
    unsigned char num_children;
    struct usb_device **children;
};

struct usb_bus {
    struct usb_bus *next, *prev;
    char dirname[4097];
    struct usb_device *devices;
    uint32_t location;
    struct usb_device *root_dev;
};

struct board {
    uint32_t state, address;
    uint8_t pll[4], dram_controller[64], mac[24];
    uint8_t *dram, *flash;
};

typedef struct usb_dev_handle {
    struct board *board;
} usb_dev_handle;

static struct usb_bus bus;
static struct usb_device devices[32];
static struct board boards[32];
static int found = -1;
static char error[64];

static int fail(int code, const char *what)
{
    snprintf(error, sizeof error, "%s failed", what);
    return code;
}

/* The bytes behind [address, address + length) when one mapped region holds them all. */
static uint8_t *map(struct board *b, uint32_t address, uint32_t length, int write)
{
    uint32_t cfg;
    memcpy(&cfg, b->dram_controller, 4);
    if (address >= DRAM_BASE && address - DRAM_BASE + (uint64_t)length <= DRAM_SIZE && cfg != 0) {
        if (!b->dram && !(b->dram = calloc(1, DRAM_SIZE)))
            return NULL;
        return b->dram + (address - DRAM_BASE);
    }
    if (address >= FLASH_BASE && address - FLASH_BASE + (uint64_t)length <= FLASH_SIZE && b->state == 1) {
        if (!b->flash && (b->flash = malloc(FLASH_SIZE)))
            memset(b->flash, 0xFF, FLASH_SIZE);
        return b->flash ? b->flash + (address - FLASH_BASE) : NULL;
    }
    if (address >= 0xB3020000u && address - 0xB3020000u + (uint64_t)length <= sizeof b->mac && (!write || b->state == 1))
        return b->mac + (address - 0xB3020000u);
    if (address >= 0xB3010000u && address - 0xB3010000u + (uint64_t)length <= sizeof b->dram_controller)
        return b->dram_controller + (address - 0xB3010000u);
    if (address == 0xB0000000u && length <= 4)
        return b->pll;
    return NULL;
}

/* A MAC slot keeps 2 zero bytes after its 6 address bytes. */
static void mac_padding(struct board *b)
{
    for (int slot = 0; slot < 3; slot++)
        b->mac[slot * 8 + 6] = b->mac[slot * 8 + 7] = 0;
}

void usb_init(void)
{
}

int usb_find_busses(void)
{
    return found < 0 ? 1 : 0;
}

/* Puts DUSB_BOARDS boards on the bus, read anew at each call; returns how many came or went. */
int usb_find_devices(void)
{
    const char *env = getenv("DUSB_BOARDS");
    int count = env ? atoi(env) : 1, changes;
    count = count < 0 ? 0 : count > 32 ? 32 : count;
    changes = found < 0 ? count : abs(count - found);
    snprintf(bus.dirname, sizeof bus.dirname, "001");
    for (int i = 0; i < count; i++) {
        struct usb_device *d = &devices[i];
        snprintf(d->filename, sizeof d->filename, "%03d", i + 1);
        d->bus = &bus;
        d->descriptor.bLength = 18;
        d->descriptor.bDescriptorType = 1;
        d->descriptor.idVendor = DUSB_VENDOR_ID;
        d->descriptor.idProduct = DUSB_PRODUCT_ID;
        d->descriptor.bNumConfigurations = 1;
        d->dev = &boards[i];
        d->devnum = (uint8_t)(i + 1);
        d->prev = i ? &devices[i - 1] : NULL;
        d->next = i + 1 < count ? &devices[i + 1] : NULL;
    }
    /* A board that leaves the bus loses power: it comes back in its boot ROM with its registers
     * cleared, and its memories keep what they hold. */
    for (int i = count; i < found; i++) {
        boards[i].state = 0;
        memset(boards[i].pll, 0, sizeof boards[i].pll);
        memset(boards[i].dram_controller, 0, sizeof boards[i].dram_controller);
    }
    bus.devices = count ? devices : NULL;
    found = count;
    return changes;
}

struct usb_bus *usb_get_busses(void)
{
    return found < 0 ? NULL : &bus;
}

usb_dev_handle *usb_open(struct usb_device *dev)
{
    usb_dev_handle *h = dev ? malloc(sizeof *h) : NULL;
    if (h)
        h->board = dev->dev;
    return h;
}

int usb_close(usb_dev_handle *h)
{
    free(h);
    return 0;
}

int usb_set_configuration(usb_dev_handle *h, int configuration)
{
    return h && configuration == 1 ? 0 : fail(-EINVAL, "usb_set_configuration");
}

int usb_claim_interface(usb_dev_handle *h, int interface)
{
    return h && interface == 0 ? 0 : fail(-EINVAL, "usb_claim_interface");
}

int usb_release_interface(usb_dev_handle *h, int interface)
{
    return h && interface == 0 ? 0 : fail(-EINVAL, "usb_release_interface");
}

int usb_control_msg(usb_dev_handle *h, int requesttype, int request, int value, int index, char *bytes, int size, int timeout)
{
    (void)timeout;
    if (!h || (requesttype & 0x60) != 0x40)
        return fail(-EINVAL, "usb_control_msg");
    struct board *b = h->board;
    uint32_t address = (uint32_t)(value & 0xFFFF) << 16 | (uint32_t)(index & 0xFFFF);
    int in = requesttype & 0x80;
    uint8_t *word;
    switch (request) {
    case 0: /* GET_STATE */
        if (!in || size < 4)
            break;
        memcpy(bytes, &b->state, 4);
        return 4;
    case 1: /* SET_ADDRESS */
        b->address = address;
        return 0;
    case 2: /* WRITE_WORD */
        if (in || size < 4 || !(word = map(b, address, 4, 1)))
            break;
        memcpy(word, bytes, 4);
        mac_padding(b);
        return 4;
    case 3: /* READ_WORD */
        if (!in || size < 4 || !(word = map(b, address, 4, 0)))
            break;
        memcpy(bytes, word, 4);
        return 4;
    case 4: /* GO */
        b->state = 1;
        return 0;
    }
    return fail(-EPIPE, "usb_control_msg");
}

int usb_bulk_write(usb_dev_handle *h, int ep, char *bytes, int size, int timeout)
{
    (void)timeout;
    uint8_t *target;
    if (!h || ep != 0x01 || size < 0 || !(target = map(h->board, h->board->address, (uint32_t)size, 1)))
        return fail(-EPIPE, "usb_bulk_write");
    memcpy(target, bytes, (size_t)size);
    mac_padding(h->board);
    h->board->address += (uint32_t)size;
    return size;
}

int usb_bulk_read(usb_dev_handle *h, int ep, char *bytes, int size, int timeout)
{
    (void)timeout;
    uint8_t *source;
    if (!h || ep != 0x81 || size < 0 || !(source = map(h->board, h->board->address, (uint32_t)size, 0)))
        return fail(-EPIPE, "usb_bulk_read");
    memcpy(bytes, source, (size_t)size);
    h->board->address += (uint32_t)size;
    return size;
}

char *usb_strerror(void)
{
    return error;
}
