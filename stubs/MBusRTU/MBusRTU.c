/*
 * Stand-in for the Windows serial-line driver MBusRTU.dll and for the
 * display controller on the line. It is not the real driver and talks to no
 * serial port: built as libMBusRTU.so, it lets ModbusClientHandler's
 * [DllImport("MBusRTU.dll")] resolve under Mono.
 *
 * Driver part: the four entry points frame each request as Modbus RTU
 * (address, function, data, CRC-16/MODBUS) and hand it to the device below;
 * the reply's CRC is checked and the reply is returned without its CRC.
 * Errors come back as the driver's codes (DC_*, and -201.. for Modbus
 * exception replies), as listed in the program's Data/Statics.cs.
 *
 * Device part: a plain controller at Modbus address 1. Register 0x1C reads
 * the device type 0xE6; register 31 switches the update mode (18005 on,
 * 17968 off); register 16383 is the update window into EEPROM and flash.
 * Its memory is static and lasts as long as the process. Flash starts erased
 * (0xFF) and, as flash is, is erased before it is written: a flash write that
 * reaches the start of a 4 KB sector first sets that whole sector to 0xFF.
 */
#include <string.h>
#include <pthread.h>

/* driver error codes */
#define DC_PORT_WRONG   (-2)
#define DC_BAUD_WRONG   (-5)
#define DC_NOT_OPEN     (-6)
#define DC_TIME_OUT     (-7)
#define DC_BCC_WRONG    (-102)
#define DC_BUFF_OVER    (-107)
#define DC_ADR_WRONG    (-110)
#define DC_FUNC_WRONG   (-111)
#define DC_NOT_ALL_DATA (-112)
#define MODBUS_EXCEPTION_BASE (-200) /* exception n -> -200 - n (-201 illegal function ...) */

/* Modbus exception codes */
#define EX_ILLEGAL_FUNCTION     1
#define EX_ILLEGAL_DATA_ADDRESS 2
#define EX_ILLEGAL_DATA_VALUE   3

#define PORTS 18
#define FRAME_MAX 256

/* device */
#define DEVICE_ADDRESS  1
#define REG_DEVICE_TYPE 0x1C
#define DEVICE_TYPE     0xE6
#define REG_UPDATE_MODE 31
#define UPDATE_ON       18005
#define UPDATE_OFF      17968
#define REG_WINDOW      16383
#define MODE_FLASH_READ   2
#define MODE_EEPROM_READ  3
#define MODE_EEPROM_WRITE 5
#define MODE_FLASH_WRITE  6

#define EEPROM_SIZE 0x40000u     /* 0 .. 0x3FFFF: flags, logo, colours, icons */
#define FLASH_BASE  0x14000000u
#define FLASH_SIZE  0x300000u    /* start screen at 0x14100000, user pages at 0x14200000 */
#define FLASH_SECTOR 0x1000u

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int open_count[PORTS];

static unsigned char eeprom[EEPROM_SIZE];
static unsigned char flash[FLASH_SIZE];
static int flash_erased;
static int update_mode;
static int read_mode;              /* 0 until a read address is set */
static unsigned long read_address;

static unsigned short crc16(const unsigned char *p, int n)
{
    unsigned short crc = 0xFFFF;
    int i, b;
    for (i = 0; i < n; i++) {
        crc ^= p[i];
        for (b = 0; b < 8; b++)
            crc = (crc & 1) ? (unsigned short)((crc >> 1) ^ 0xA001) : (unsigned short)(crc >> 1);
    }
    return crc;
}

static int add_crc(unsigned char *frame, int n)
{
    unsigned short crc = crc16(frame, n);
    frame[n] = crc & 0xFF;
    frame[n + 1] = crc >> 8;
    return n + 2;
}

static int crc_ok(const unsigned char *frame, int n)
{
    return n >= 4 && crc16(frame, n - 2) == (frame[n - 2] | frame[n - 1] << 8);
}

/* ---------------------------------------------------------------- device */

/* Points *mem at `len` bytes of EEPROM or flash at `address`, or fails. */
static int memory_at(int flash_mem, unsigned long address, unsigned long len, unsigned char **mem)
{
    if (flash_mem) {
        if (address < FLASH_BASE || address - FLASH_BASE > FLASH_SIZE || len > FLASH_SIZE - (address - FLASH_BASE))
            return 0;
        *mem = flash + (address - FLASH_BASE);
    } else {
        if (address > EEPROM_SIZE || len > EEPROM_SIZE - address)
            return 0;
        *mem = eeprom + address;
    }
    return 1;
}

static int exception_reply(const unsigned char *req, int code, unsigned char *reply)
{
    reply[0] = req[0];
    reply[1] = req[1] | 0x80;
    reply[2] = (unsigned char)code;
    return add_crc(reply, 3);
}

/* Register read (function 3). Returns an exception code or 0. */
static int device_read(unsigned reg, unsigned words, unsigned char *data)
{
    unsigned char *mem;
    if (reg == REG_DEVICE_TYPE && words == 1) {
        data[0] = DEVICE_TYPE >> 8;
        data[1] = DEVICE_TYPE & 0xFF;
        return 0;
    }
    if (reg != REG_WINDOW)
        return EX_ILLEGAL_DATA_ADDRESS;
    if (!update_mode || !read_mode)
        return EX_ILLEGAL_FUNCTION;
    if (!memory_at(read_mode == MODE_FLASH_READ, read_address, 2ul * words, &mem))
        return EX_ILLEGAL_DATA_ADDRESS;
    memcpy(data, mem, 2ul * words);
    return 0;
}

/* Register write (function 16). Returns an exception code or 0. */
static int device_write(unsigned reg, unsigned words, const unsigned char *data)
{
    unsigned long address, len, sector;
    unsigned char *mem;
    int mode;

    if (reg == REG_UPDATE_MODE) {
        unsigned value = data[0] << 8 | data[1];
        if (words != 1 || (value != UPDATE_ON && value != UPDATE_OFF))
            return EX_ILLEGAL_DATA_VALUE;
        update_mode = value == UPDATE_ON;
        if (!update_mode)
            read_mode = 0;
        return 0;
    }
    if (reg != REG_WINDOW)
        return EX_ILLEGAL_DATA_ADDRESS;
    if (!update_mode)
        return EX_ILLEGAL_FUNCTION;
    if (words < 3)
        return EX_ILLEGAL_DATA_VALUE;
    mode = data[1];
    address = (unsigned long)data[2] << 24 | (unsigned long)data[3] << 16 | data[4] << 8 | data[5];

    if (mode == MODE_EEPROM_READ || mode == MODE_FLASH_READ) {
        read_mode = mode;
        read_address = address;
        return 0;
    }
    if (mode != MODE_EEPROM_WRITE && mode != MODE_FLASH_WRITE)
        return EX_ILLEGAL_DATA_VALUE;
    if (words < 4)
        return EX_ILLEGAL_DATA_VALUE;
    len = 2ul * (unsigned long)(data[6] << 8 | data[7]);
    if (8 + len > 2ul * words)
        return EX_ILLEGAL_DATA_VALUE;
    if (!memory_at(mode == MODE_FLASH_WRITE, address, len, &mem))
        return EX_ILLEGAL_DATA_ADDRESS;
    if (mode == MODE_FLASH_WRITE)
        for (sector = (address - FLASH_BASE + FLASH_SECTOR - 1) / FLASH_SECTOR * FLASH_SECTOR;
             sector < address - FLASH_BASE + len; sector += FLASH_SECTOR)
            memset(flash + sector, 0xFF, FLASH_SECTOR);
    memcpy(mem, data + 8, len);
    return 0;
}

/* Takes a request frame, gives the reply frame's length (0: no reply). */
static int device_transfer(const unsigned char *req, int n, unsigned char *reply)
{
    unsigned reg, words;
    int ex;

    if (!flash_erased) {
        memset(flash, 0xFF, sizeof flash);
        flash_erased = 1;
    }
    if (n < 4 || !crc_ok(req, n) || req[0] != DEVICE_ADDRESS)
        return 0;
    n -= 2;
    if (n < 6)
        return exception_reply(req, EX_ILLEGAL_FUNCTION, reply);
    reg = req[2] << 8 | req[3];
    words = req[4] << 8 | req[5];

    if (req[1] == 3) {
        if (n != 6 || words < 1 || words > 125)
            return exception_reply(req, EX_ILLEGAL_DATA_VALUE, reply);
        ex = device_read(reg, words, reply + 3);
        if (ex)
            return exception_reply(req, ex, reply);
        reply[0] = req[0];
        reply[1] = 3;
        reply[2] = (unsigned char)(2 * words);
        return add_crc(reply, 3 + 2 * words);
    }
    if (req[1] == 16) {
        if (n < 7 || words < 1 || words > 123 || req[6] != 2 * words || n != 7 + 2 * (int)words)
            return exception_reply(req, EX_ILLEGAL_DATA_VALUE, reply);
        ex = device_write(reg, words, req + 7);
        if (ex)
            return exception_reply(req, ex, reply);
        memcpy(reply, req, 6);
        return add_crc(reply, 6);
    }
    return exception_reply(req, EX_ILLEGAL_FUNCTION, reply);
}

/* ---------------------------------------------------------------- driver */

static int handle_open(short handle)
{
    return handle >= 1 && handle <= PORTS && open_count[handle - 1] > 0;
}

/* Sends the frame (CRC added here), checks the reply, copies it without CRC. */
static short transfer(short handle, unsigned char *req, int n, short maxlen, unsigned char *ret)
{
    unsigned char reply[FRAME_MAX];
    int len;

    if (!handle_open(handle))
        return DC_NOT_OPEN;
    n = add_crc(req, n);
    len = device_transfer(req, n, reply);
    if (len == 0)
        return DC_TIME_OUT;
    if (!crc_ok(reply, len))
        return DC_BCC_WRONG;
    len -= 2;
    if (reply[0] != req[0])
        return DC_ADR_WRONG;
    if ((reply[1] & 0x7F) != req[1])
        return DC_FUNC_WRONG;
    if (reply[1] & 0x80)
        return (short)(MODBUS_EXCEPTION_BASE - reply[2]);
    if (req[1] == 3 && len != 3 + reply[2])
        return DC_NOT_ALL_DATA;
    if (len > maxlen)
        return DC_BUFF_OVER;
    memcpy(ret, reply, (size_t)len);
    return 0;
}

static void header(unsigned char *req, short address, short func, unsigned short reg, short words)
{
    req[0] = (unsigned char)address;
    req[1] = (unsigned char)func;
    req[2] = reg >> 8;
    req[3] = reg & 0xFF;
    req[4] = (unsigned short)words >> 8;
    req[5] = words & 0xFF;
}

short dll_mbus_open(short port, int baud, short databits, short parity, short stopbits,
                    short retries, short timeout, short mode, short *handle)
{
    static const int bauds[] = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
    unsigned i;
    (void)databits; (void)parity; (void)stopbits; (void)retries; (void)timeout; (void)mode;

    if (port < 0 || port >= PORTS)
        return DC_PORT_WRONG;
    for (i = 0; i < sizeof bauds / sizeof bauds[0] && bauds[i] != baud; i++)
        ;
    if (i == sizeof bauds / sizeof bauds[0])
        return DC_BAUD_WRONG;
    pthread_mutex_lock(&lock);
    open_count[port]++;
    pthread_mutex_unlock(&lock);
    *handle = (short)(port + 1);
    return 0;
}

short dll_mbus_close(short handle)
{
    short rc = DC_NOT_OPEN;
    pthread_mutex_lock(&lock);
    if (handle_open(handle)) {
        open_count[handle - 1]--;
        rc = 0;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

/* Writes sNoWords registers from pSendBuffer (function 16). */
short dll_mbus_ReadWrite(short handle, short address, short func, unsigned short reg, short words,
                         short maxlen, unsigned char *ret, const unsigned char *send)
{
    unsigned char req[FRAME_MAX];
    short rc;

    if (words < 0 || 7 + 2 * words + 2 > FRAME_MAX)
        return DC_BUFF_OVER;
    header(req, address, func, reg, words);
    req[6] = (unsigned char)(2 * words);
    memcpy(req + 7, send, (size_t)(2 * words));
    pthread_mutex_lock(&lock);
    rc = transfer(handle, req, 7 + 2 * words, maxlen, ret);
    pthread_mutex_unlock(&lock);
    return rc;
}

/* Reads sNoWords registers (function 3). */
short dll_mbus_DataRequest(short handle, short address, short func, unsigned short reg, short words,
                           short maxlen, unsigned char *ret)
{
    unsigned char req[FRAME_MAX];
    short rc;

    header(req, address, func, reg, words);
    pthread_mutex_lock(&lock);
    rc = transfer(handle, req, 6, maxlen, ret);
    pthread_mutex_unlock(&lock);
    return rc;
}
