/*
 * Stand-in for the board's driver SmartETK.dll. No machine here has the board, so this small
 * library keeps a simulated board in memory: GPIO pins, SMBus bytes, LCD backlight, watchdog,
 * hardware monitor readings, CPU/memory/partition/disk information, S.M.A.R.T. attributes,
 * BIOS strings and a flash ROM image. It exports only the functions that Form1 calls, with the
 * layouts that Form1's DllImport declarations set. Build: gcc -shared -fPIC -o libSmartETK.so
 */
#include <stdio.h>
#include <string.h>
#include <time.h>

#define ETK_S_OK                   0
#define ETK_E_FAIL                 -1000
#define ETK_E_ALREADY_INITIALIZED  -1002
#define ETK_E_INVALID_ARG          -1003
#define ETK_E_FUNC_NOT_SUPPORT     -1005

typedef int BOOL;

static int board_open;

int ETK_Initialize(char *strBoardName)
{
	if (board_open)
		return ETK_E_ALREADY_INITIALIZED;
	strcpy(strBoardName, "SIM-BOARD");
	board_open = 1;
	return ETK_S_OK;
}

BOOL ETK_UnInitialize(void)
{
	board_open = 0;
	return 1;
}

BOOL ETKSdk_SupportGpio(void) { return 1; }
BOOL ETKSdk_SupportSmbus(void) { return 1; }
BOOL ETKSdk_SupportLcdBlt(void) { return 1; }
BOOL ETKSdk_SupportWdt(void) { return 1; }
BOOL ETKSdk_SupportFlash(void) { return 1; }
BOOL ETKSdk_SupportHardwareMonitor(void) { return 1; }

/* GPIO: input k is wired to output k. */
#define GPIO_COUNT 8
#define GPI_BASE   0x40
#define GPO_BASE   0x80

typedef struct
{
	unsigned char nGPINum;
	unsigned char nGPONum;
	unsigned char auGPIList[32];
	unsigned char auGPOList[32];
} TETKGpioInfo;

static unsigned char gpo_level[GPIO_COUNT];

int ETKGpio_GetInfo(TETKGpioInfo *ptGpioInfo)
{
	memset(ptGpioInfo, 0, sizeof(*ptGpioInfo));
	ptGpioInfo->nGPINum = ptGpioInfo->nGPONum = GPIO_COUNT;
	for (int k = 0; k < GPIO_COUNT; ++k)
	{
		ptGpioInfo->auGPIList[k] = GPI_BASE + k;
		ptGpioInfo->auGPOList[k] = GPO_BASE + k;
	}
	return ETK_S_OK;
}

int ETKGpio_Read(unsigned char byPinId, unsigned char *pbyValue)
{
	if (byPinId < GPI_BASE || byPinId >= GPI_BASE + GPIO_COUNT)
		return ETK_E_INVALID_ARG;
	*pbyValue = gpo_level[byPinId - GPI_BASE];
	return ETK_S_OK;
}

int ETKGpio_Write(unsigned char byPinId, unsigned char byValue)
{
	if (byPinId < GPO_BASE || byPinId >= GPO_BASE + GPIO_COUNT)
		return ETK_E_INVALID_ARG;
	gpo_level[byPinId - GPO_BASE] = byValue ? 1 : 0;
	return ETK_S_OK;
}

/* SMBus: one byte per slave address and offset; 0 means never written, else value + 1. */
static unsigned short smbus[256][256];

int ETKSmbus_ReadByte(unsigned char byAddr, unsigned char byPort, unsigned char *pbyValue)
{
	unsigned short v = smbus[byAddr][byPort];
	*pbyValue = v ? (unsigned char)(v - 1) : 0xFF;
	return ETK_S_OK;
}

int ETKSmbus_WriteByte(unsigned char byAddr, unsigned char byPort, unsigned char byValue)
{
	smbus[byAddr][byPort] = (unsigned short)(byValue + 1);
	return ETK_S_OK;
}

/* LCD backlight: switch, mode (1 PWM, 2 DC) and raw brightness. */
static unsigned char lcd_switch = 1, lcd_mode = 2, lcd_brightness = 113;

int ETKLcdBlt_GetSwitch(unsigned char *pbyValue) { *pbyValue = lcd_switch; return ETK_S_OK; }
int ETKLcdBlt_SetSwitch(unsigned char byValue) { lcd_switch = byValue; return ETK_S_OK; }
int ETKLcdBlt_GetMode(unsigned char *pbyValue) { *pbyValue = lcd_mode; return ETK_S_OK; }
int ETKLcdBlt_GetBrightness(unsigned char *pbyValue) { *pbyValue = lcd_brightness; return ETK_S_OK; }
int ETKLcdBlt_SetBrightness(unsigned char byValue) { lcd_brightness = byValue; return ETK_S_OK; }

int ETKLcdBlt_SetMode(unsigned char byValue)
{
	if (byValue != 1 && byValue != 2)
		return ETK_E_INVALID_ARG;
	lcd_mode = byValue;
	return ETK_S_OK;
}

/* Watchdog: the count runs from the timeout set, from the last start or refresh. */
static int wdt_timeout, wdt_running;
static time_t wdt_start;

int ETKWdt_SetTimer(unsigned char byTimeOut)
{
	if (byTimeOut == 0)
		return ETK_E_INVALID_ARG;
	wdt_timeout = byTimeOut;
	return ETK_S_OK;
}

int ETKWdt_Start(void)
{
	if (wdt_timeout == 0)
		return ETK_E_FAIL;
	wdt_running = 1;
	wdt_start = time(NULL);
	return ETK_S_OK;
}

int ETKWdt_Refresh(void)
{
	if (!wdt_running)
		return ETK_E_FAIL;
	wdt_start = time(NULL);
	return ETK_S_OK;
}

int ETKWdt_Stop(void)
{
	wdt_running = 0;
	return ETK_S_OK;
}

int ETKWdt_GetTimer(int *wTimer)
{
	int left = 0;
	if (wdt_running)
	{
		left = wdt_timeout - (int)(time(NULL) - wdt_start);
		if (left < 0)
			left = 0;
	}
	*wTimer = left;
	return ETK_S_OK;
}

/* Hardware monitor: one reading per voltage flag; -12V is not supported on this board. */
int ETKHwmVoltage_Get(unsigned int VoltageType, double *Voltage)
{
	switch (VoltageType)
	{
		case 0x0001: *Voltage = 1.25; break;   /* VCore */
		case 0x0002: *Voltage = 3.05; break;   /* VBat */
		case 0x0004: *Voltage = 5.02; break;   /* VSB */
		case 0x0008: *Voltage = 3.31; break;   /* +3.3V */
		case 0x0010: *Voltage = 4.96; break;   /* +5V */
		case 0x0020: *Voltage = 12.12; break;  /* +12V */
		case 0x0040: return ETK_E_FUNC_NOT_SUPPORT; /* -12V */
		default: return ETK_E_INVALID_ARG;
	}
	return ETK_S_OK;
}

int ETKHwmCpu_GetFanSpeed(unsigned int *FanSpeed) { *FanSpeed = 3150; return ETK_S_OK; }
int ETKHwmSystem_GetFanSpeed(unsigned int *FanSpeed) { *FanSpeed = 2480; return ETK_S_OK; }
int ETKHwmCpu_GetTemperature(double *Temperature) { *Temperature = 48.5; return ETK_S_OK; }
int ETKHwmSystem_GetTemperature(double *Temperature) { *Temperature = 36.25; return ETK_S_OK; }

/* CPU and memory information. */
typedef struct
{
	char Name[64];
	char Package[32];
	double Speed;
	unsigned char Family;
	unsigned char Model;
	unsigned char Stepping;
} TETKCpuInfo;

typedef struct
{
	unsigned int TotalPhysical;
	unsigned int AvailablePhysical;
	unsigned int TotalVirtual;
	unsigned int AvailableVirtual;
} TETKMemInfo;

int ETKCpu_GetInfo(TETKCpuInfo *ptCpuInfo)
{
	memset(ptCpuInfo, 0, sizeof(*ptCpuInfo));
	strcpy(ptCpuInfo->Name, "SIM CPU 1600");
	strcpy(ptCpuInfo->Package, "SIM-BGA");
	ptCpuInfo->Speed = 1600;
	ptCpuInfo->Family = 6;
	ptCpuInfo->Model = 0x1C;
	ptCpuInfo->Stepping = 0x0A;
	return ETK_S_OK;
}

int ETKMem_GetInfo(TETKMemInfo *ptMemInfo)
{
	ptMemInfo->TotalPhysical = 4194304;
	ptMemInfo->AvailablePhysical = 3145728;
	ptMemInfo->TotalVirtual = 8388608;
	ptMemInfo->AvailableVirtual = 6291456;
	return ETK_S_OK;
}

/* Partitions; FileSystem holds ETK_FileSystem codes. */
typedef struct
{
	unsigned int TotalSpace;
	unsigned int AvailableSpace;
	int FileSystem;
	char Name[128];
} TETKHddInfo;

static const TETKHddInfo partitions[] =
{
	{ 40960, 12288, 3, "C: SYSTEM" },
	{ 81920, 40000, 2, "D: DATA" },
	{ 20480, 19000, 5, "E: LINUX" },
};
#define PARTITION_COUNT (int)(sizeof(partitions) / sizeof(partitions[0]))

int ETKHddInfo_GetCount(int *nCount)
{
	*nCount = PARTITION_COUNT;
	return ETK_S_OK;
}

int ETKHddInfo_GetInfo(TETKHddInfo *pInfo, int dwCount)
{
	if (dwCount > PARTITION_COUNT)
		dwCount = PARTITION_COUNT;
	memcpy(pInfo, partitions, sizeof(TETKHddInfo) * dwCount);
	return ETK_S_OK;
}

/* Disks and their S.M.A.R.T. attributes (value, worst, threshold). */
typedef struct
{
	char ModelNumber[64];
	char SerialNumber[64];
	unsigned int DiskSize;
} TETKDiskInfo;

typedef struct
{
	unsigned char id, value, worst, threshold;
	long long raw;
} smart_attr;

typedef struct
{
	TETKDiskInfo info;
	int attr_count;
	smart_attr attrs[4];
} disk;

static disk disks[] =
{
	{ { "SIM-DISK-A100", "SA0001", 238475 }, 4,
	  { { 0x01, 100, 97, 6, 12 }, { 0x09, 98, 95, 0, 4321 }, { 0xC2, 36, 45, 0, 36 }, { 0x05, 100, 99, 36, 0 } } },
	{ { "SIM-DISK-B200", "SB0002", 38147 }, 3,
	  { { 0x03, 97, 94, 21, 0 }, { 0x0C, 99, 96, 20, 812 }, { 0xC7, 200, 198, 0, 3 } } },
};
#define DISK_COUNT (unsigned int)(sizeof(disks) / sizeof(disks[0]))
#define SMART_ENTRY_SIZE 12

int ETKHdd_GetDiskCount(unsigned int *hddCount)
{
	*hddCount = DISK_COUNT;
	return ETK_S_OK;
}

int ETKHdd_Initialize(unsigned int dwDiskId, void **phHdd)
{
	if (dwDiskId >= DISK_COUNT)
	{
		*phHdd = NULL;
		return ETK_E_INVALID_ARG;
	}
	*phHdd = &disks[dwDiskId];
	return ETK_S_OK;
}

int ETKHdd_Uninitialize(void **phHdd)
{
	*phHdd = NULL;
	return ETK_S_OK;
}

int ETKHdd_GetDiskInfo(void *hHdd, TETKDiskInfo *pstDiskInfo)
{
	if (hHdd == NULL)
		return ETK_E_INVALID_ARG;
	*pstDiskInfo = ((disk *)hHdd)->info;
	return ETK_S_OK;
}

int ETKHdd_GetSmartAttrCount(void *hHdd, int *pdwCount)
{
	if (hHdd == NULL)
		return ETK_E_INVALID_ARG;
	*pdwCount = ((disk *)hHdd)->attr_count;
	return ETK_S_OK;
}

int ETKHdd_GetSmartInfo(void *hHdd, unsigned char *pstSmartInfo, int dwCount)
{
	if (hHdd == NULL)
		return ETK_E_INVALID_ARG;
	disk *d = (disk *)hHdd;
	if (dwCount > d->attr_count)
		dwCount = d->attr_count;
	for (int i = 0; i < dwCount; ++i)
	{
		unsigned char *p = pstSmartInfo + i * SMART_ENTRY_SIZE;
		p[0] = d->attrs[i].id;
		p[1] = d->attrs[i].value;
		p[2] = d->attrs[i].worst;
		p[3] = d->attrs[i].threshold;
		memcpy(p + 4, &d->attrs[i].raw, 8);
	}
	return ETK_S_OK;
}

/* BIOS strings and the flash ROM, whose image carries the BIOS ID. */
#define SECTOR_SIZE   4096
#define SECTOR_COUNT  16
#define ROM_SIZE      (SECTOR_SIZE * SECTOR_COUNT)
#define ROM_ID_OFFSET 0x100
#define BIOS_ID_SIZE  8

static unsigned char rom[ROM_SIZE];
static int rom_ready;

static unsigned char *Rom(void)
{
	if (!rom_ready)
	{
		for (int i = 0; i < ROM_SIZE; ++i)
			rom[i] = (unsigned char)(i * 7 + i / SECTOR_SIZE);
		memcpy(rom + ROM_ID_OFFSET, "SIMB0102", BIOS_ID_SIZE);
		rom_ready = 1;
	}
	return rom;
}

static int CopyString(unsigned int nBufSize, char *strOut, const char *strIn)
{
	if (nBufSize == 0)
		return ETK_E_INVALID_ARG;
	snprintf(strOut, nBufSize, "%s", strIn);
	return ETK_S_OK;
}

int ETK_GetBiosId(unsigned int nBufSize, char *strBiosId)
{
	char id[BIOS_ID_SIZE + 1] = { 0 };
	memcpy(id, Rom() + ROM_ID_OFFSET, BIOS_ID_SIZE);
	return CopyString(nBufSize, strBiosId, id);
}

int ETK_GetBiosDate(unsigned int nBufSize, char *s) { return CopyString(nBufSize, s, "08/01/2026"); }
int ETK_GetBiosSignon(unsigned int nBufSize, char *s) { return CopyString(nBufSize, s, "08/01/2026-SIM-SIMB0102-00"); }
int ETK_GetChipsetName(unsigned int nBufSize, char *s) { return CopyString(nBufSize, s, "SIM-CHIPSET"); }
int ETK_GetOEMSignon(unsigned int nBufSize, char *s) { return CopyString(nBufSize, s, "SIM-BOARD BIOS 1.02"); }

typedef struct
{
	unsigned char image[ROM_SIZE];
	int loaded;
} flash;

static flash flash_handle;

int ETKFlash_Initialize(void **phFlash)
{
	flash_handle.loaded = 0;
	*phFlash = &flash_handle;
	return ETK_S_OK;
}

int ETKFlash_Uninitialize(void **phFlash)
{
	*phFlash = NULL;
	return ETK_S_OK;
}

int ETKFlash_GetFlashType(void *phFlash, unsigned int nBufSize, char *strFlashType)
{
	return CopyString(nBufSize, strFlashType, "SIM-SPI-64K");
}

int ETKFlash_GetSectorCount(void *phFlash, unsigned int *nSectorCount)
{
	*nSectorCount = SECTOR_COUNT;
	return ETK_S_OK;
}

int ETKFlash_ReadFromROM(void *phFlash)
{
	flash *f = (flash *)phFlash;
	memcpy(f->image, Rom(), ROM_SIZE);
	f->loaded = 1;
	return ETK_S_OK;
}

int ETKFlash_LoadFromFile(void *phFlash, const char *strFileName)
{
	flash *f = (flash *)phFlash;
	FILE *fp = fopen(strFileName, "rb");
	if (fp == NULL)
		return ETK_E_FAIL;
	size_t n = fread(f->image, 1, ROM_SIZE, fp);
	int extra = fgetc(fp);
	fclose(fp);
	if (n != ROM_SIZE || extra != EOF)
		return ETK_E_FAIL;
	f->loaded = 1;
	return ETK_S_OK;
}

int ETKFlash_VerifyRomFile(void *phFlash)
{
	flash *f = (flash *)phFlash;
	if (!f->loaded)
		return ETK_E_FAIL;
	if (memcmp(f->image + ROM_ID_OFFSET, Rom() + ROM_ID_OFFSET, BIOS_ID_SIZE) != 0)
		return ETK_E_FAIL;
	return ETK_S_OK;
}

int ETKFlash_WriteSector(void *phFlash, unsigned int nSector)
{
	flash *f = (flash *)phFlash;
	if (!f->loaded)
		return ETK_E_FAIL;
	if (nSector < 1 || nSector > SECTOR_COUNT)
		return ETK_E_INVALID_ARG;
	size_t offset = (size_t)(nSector - 1) * SECTOR_SIZE;
	memcpy(Rom() + offset, f->image + offset, SECTOR_SIZE);
	return ETK_S_OK;
}

int ETKFlash_SaveToFile(void *phFlash, const char *strFileName)
{
	flash *f = (flash *)phFlash;
	if (!f->loaded)
		return ETK_E_FAIL;
	FILE *fp = fopen(strFileName, "wb");
	if (fp == NULL)
		return ETK_E_FAIL;
	size_t n = fwrite(f->image, 1, ROM_SIZE, fp);
	fclose(fp);
	return n == ROM_SIZE ? ETK_S_OK : ETK_E_FAIL;
}

int ETKFlash_ClearCMOS(void *phFlash)
{
	return ETK_S_OK;
}
