/*
 * Runs a single Windows Forms window that drives board hardware through native SmartETK.dll calls.
 * It covers GPIO, SMBus and LCD backlight control, a watchdog countdown, voltage, fan and
 * temperature readings, CPU, memory, partition and S.M.A.R.T. details, and BIOS backup and
 * flashing. The constructor opens the driver and asks which features the board has, then builds
 * four groups of owner-drawn tab pages, one per side button, creating pages only for supported
 * features and filling them with current readings. Timers poll what is visible: GPIO inputs every
 * 500 ms, monitor pages every 1.5 s, the watchdog countdown every 500 ms, while the disk pages
 * reload when shown. When a marker file is present at startup, the native calls are skipped and
 * random or fixed sample values are shown instead; that flag must be set before any other member
 * reads it.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading;
using System.Management;
using Timer = System.Windows.Forms.Timer;

namespace ETK_Demo
{
	public class Form1 : Form
	{
		/// <summary>
		/// Status codes returned by the Int32 native calls: zero means success and every failure
		/// code here is negative, from -1000 down. The constructor and the monitor display methods
		/// switch on these values.
		/// </summary>
		public const int ETK_S_OK = 0;
		public const int ETK_E_FAIL = -1000;          //General failure.
		public const int ETK_E_BOARD_NOT_SUPPORT = -1001;       //Driver/Device not be detected.
		public const int ETK_E_ALREADY_INITIALIZED = -1002;     //Already initialized such as ETKInitializeDriver.
		public const int ETK_E_INVALID_ARG = -1003;           //An input argument is arguments.
		public const int ETK_E_OUT_OF_MEMORY = -1004;          //Memory allocation error.
		public const int ETK_E_FUNC_NOT_SUPPORT = -1005;       //The specific function or feature is not supported.
		public const int ETK_E_HARDWARE_ERROR = -1006;          //H/W error, maybe the transaction is correct or some hardware setting is wrong.

		private const string strDllName = "SmartETK.dll";

		/// <summary>
		/// Set only when the driver open succeeds, or when develop mode treats it as succeeded.
		/// Form1_Load closes the window when it is false, and FormClosed calls ETK_UnInitialize
		/// only when it is true.
		/// </summary>
		private bool bInitEtkDrv = false;      //Means that EtkDemo open driver already.

		private TabControl HwControlPages;
		private TabPage tabPageGPIO;           //Page: GPIO control
		private TabPage tabPageSMBUS;          //Page: SMBus  control
		private TabPage tabPageLCD;         //Page: LCD brightness control

		private bool mSpiRw = false;           //False: Spi read function, True: spi write function
		private TextBoxBase edtSpiAddr;        //Spi address
		private TextBoxBase edtSpiData;        //Spi data

		private bool mSmbusRw = false;         //False: Smbus read function, True: smbus write function.
		private TextBoxBase edtSmbusAddr;      //Address of SMBus device(SMBus device)
		private TextBoxBase edtSmbusOffset;    //Command field(SMBus register)
		private TextBoxBase edtSmbusValue;     //Write data(SMBus data)

		/// <summary>
		/// Created by InitGpioPanel only when the GPIO page exists, so users check it for null;
		/// SelectETKGroup enables it only while the CONTROL group is shown.
		/// </summary>
		private Timer gpioTimer;

		// Monitor Panel
		private TabControl MonitorPages;
		private TabPage tabPageWdt;         //Page: Watchdog Timer
		private TabPage tabPageVoltage;     //Page: Voltage value
		private TabPage tabPageFanTemperature; //Page: Fan speed and Temperature value
		private TabPage tabPageCpuMem;      //Page: CPU/Memory info
		private TabPage tabPageHddInfo;     //Page: HDD info
		private TabPage tabPageSmart;       //Page: S.M.A.R.T. info

		/// <summary>
		/// Polls the selected monitor page through DoMonitor; SelectETKGroup keeps it running only
		/// while the MONITOR group is shown.
		/// </summary>
		private Timer monitorTimer;

		/// <summary>
		/// Copy of the embedded watchdog picture, drawn at the top-left of the watchdog page on
		/// every paint.
		/// </summary>
		private Bitmap bmpWdt;
		/// <summary>
		/// Last band, 0 to 2, computed by WdtShowProgress from the remaining fraction of the
		/// timeout.
		/// </summary>
		private int mLastLight;
		private TextBox edtWdtSec;          //The Edit object of timeout second.
		private Label lblExtSmiStart;        //Start ExtSMI
		private Label lblExtSmiStop;         //Stop ExtSMI
		private Label lblWdtStart;           //Start WDT
		private Label lblWdtStop;            //Stop WDT
		private Label lblRefresh;            //Refresh WDT
		private Timer WdtTimer;              //Monitor WDT progress bar.
		/// <summary>
		/// Measured in DateTime ticks of 100 ns; reset whenever a countdown starts or is refreshed.
		/// </summary>
		private long WdtEndTick;             //A value is the end time of watchdog timer.
		private int WdtRemainderSec;             //The remainder value of watchdog timer.

		/// <summary>
		/// One read-only box per voltage row, indexed by display row rather than by sensor bit; see
		/// SetVoltageInfo.
		/// </summary>
		private TextBox[] edtVoltageValues;

		/// <summary>
		/// Rows 0 and 1 hold fan speeds and rows 2 and 3 temperatures; ShowFanTemperature picks the
		/// unit by this index.
		/// </summary>
		private TextBox[] edtFanTemperatureValues;

		/// <summary>
		/// Six CPU boxes in the order Name, Package, Speed, Model, Family, Stepping, filled by
		/// SetCpuMemInfo.
		/// </summary>
		private TextBox[] edtCpuValues;
		private TextBox[] edtMemValues;

		private ListView lViewHddInfo;

		private ListView listviewDrive;
		private ListView listviewSmart;
		/// <summary>
		/// Number of rows SetSmartInfo shows in the drive list; set from the native disk count or
		/// to 2 by the sample data.
		/// </summary>
		private uint diskCount;

		// Flash ROM
		private TabControl FlashPages;
		private Timer flashTimer;
		/// <summary>
		/// Six read-only boxes whose order must match the order in which SetBiosInfo writes its
		/// fields.
		/// </summary>
		private TextBox[] lblListBiosInfo;
		private S7Button btnFlashBios;
		private TextBox edtFlashFileName;
		/// <summary>
		/// Set by BrowseFlashRom_Click and read on the flash timer tick; the Flash BIOS button
		/// stays disabled until it is set.
		/// </summary>
		private string strFlashFileName;
		private string strBackupFileName;
		/// <summary>
		/// Which long flash job the next flashTimer tick should run; BackupBios and FlashBios reset
		/// it to None before doing any work.
		/// </summary>
		private enum FlashAction
		{
			None,
			BackupRom,
			FlashRom
		}
		private FlashAction mFlashAction = FlashAction.None;
		/// <summary>
		/// Chooses the supported-OS text on the About page; true on any NT-based Windows.
		/// </summary>
		private bool mOsIsWin32	= (Environment.OSVersion.Platform == PlatformID.Win32NT);
		
		private Brush BlueTextBrush = new SolidBrush(Color.FromArgb(0, 0x66, 0xff));
		private Brush lightFaceBrush = new SolidBrush(ETK_Color.FaceGrayColor);
		private Font PanelFont = new Font("Microsoft Sans Serif", 11, FontStyle.Bold, GraphicsUnit.Point);
		private Font listFont = new Font("Tahoma", 10, FontStyle.Regular, GraphicsUnit.Point);
		private Font BigFont = new Font("Microsoft Sans Serif", 14, FontStyle.Regular, GraphicsUnit.Point);
		private Font TabControlFont = new Font("Tahoma", 14.25f);		
		//-------------------------------------------------------------------
		private bool bSuppoerFlashRom = true;
		/// <summary>
		/// Replaced in the constructor by whether the marker file exists; true makes the hardware
		/// paths use sample data instead of the driver.
		/// </summary>
		private bool bOnDevelop = true;
		/// <summary>
		/// Feature flags set by CheckBoardFunction. The Init panel builders create a page only when
		/// its flag is true, so these must be set before InitMainPanel runs.
		/// </summary>
		private bool bSupportGpio = false,
			bSupportSmbus = false,
			bSupportLcd = false,
			bSupportWdt = false,
			bSupportHwm = false;


		/// <summary>
		/// Sequential ANSI layout, so the native side sees two count bytes followed by two 32-byte
		/// tables of pin numbers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct TETKGpioInfo
		{
			/// <summary>
			/// Number of valid entries at the front of auGPIList; SetGpCount creates this many
			/// input buttons.
			/// </summary>
			public byte nGPINum;
			public byte nGPONum;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] auGPIList;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] auGPOList;
			/// <summary>
			/// The int argument is unused; the constructor exists to allocate both fixed-size
			/// tables, since a default struct value leaves them null and SetGpioInfo writes into
			/// them directly.
			/// </summary>
			public TETKGpioInfo(int i)
			{
				nGPINum = 0;
				nGPONum = 0;
				auGPIList = new byte[32];
				auGPOList = new byte[32];
			}
		}

		// CPU Information
		private struct TETKCpuInfo
		{
			/// <summary>
			/// Fixed 64-byte ASCII buffer; read it through Name, which discards anything after the
			/// first zero byte.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] _Name;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public byte[] _Package;
			public double Speed;
			public byte Family;
			public byte Model;
			public byte Stepping;
			/// <summary>
			/// Allocates both byte buffers so the native call or the sample data in SetCpuMemInfo
			/// can write into them; the int argument is unused.
			/// </summary>
			public TETKCpuInfo(int i)
			{
				_Name = new byte[64];
				_Package = new byte[32];
				Speed = 0;
				Family = Model = Stepping = 0;
			}
			public string Name
			{
				get
				{
					// Walks the buffer once and, from the first zero byte on, zeroes any nonzero
					// byte in place, so text left after the terminator never reaches the result.
					// For example the bytes A, B, 0, C become A, B, 0, 0. The returned string
					// still carries the trailing zero characters, because GetString decodes all 64
					// bytes.
					bool bFind0 = false;
					for (int i = 0; i < _Name.Length; ++i)
					{
						if (bFind0 && _Name[i] != 0)
						{
							_Name[i] = 0;
						}
						if (_Name[i] == 0)
						{
							bFind0 = true;
						}
					}
					return System.Text.Encoding.ASCII.GetString(_Name);
				}
			}           // Processor name

			public string Package
			{
				get
				{
					// Decodes all 32 bytes with no trimming, so zero bytes appear as NUL
					// characters in the text.
					return System.Text.Encoding.ASCII.GetString(_Package);
				}
			}        // Package type
		}


		/// <summary>
		/// Board identifiers numbered from 0 in declaration order.
		/// </summary>
		private enum ViaBoardId
		{
			BDID_LT = 0,
			BDID_NAS7800,
			BDID_N700,
			BDID_SN,
			BDID_P700,
			BDID_NAB7500,
			BDID_VIPRO,
			BDID_VB7701,
			BDID_NSD7200,
			BDID_P710,
			BDID_VB7007,
			BDID_VB7002,
			BDID_M700
		}
		
		/// <summary>
		/// Filled by ETKMem_GetInfo; SetCpuMemInfo prints all four sizes with digit grouping and a
		/// KB suffix.
		/// </summary>
		private struct TETKMemInfo
		{
			public uint		TotalPhysical;        //System memory actual size(KB)
			public uint		AvailablePhysical;    //System available memory size(KB)
			public uint		TotalVirtual;         //Virtual memory actual size(KB)
			public uint		AvailableVirtual;     //Virtual available memory size(KB)
		}

		/// <summary>
		/// Partition record filled in arrays by ETKHddInfo_GetInfo; SetHddInfo shows both sizes
		/// with an MB suffix.
		/// </summary>
		private struct TETKHddInfo
		{
			public uint		TotalSpace;			//Total space of the specified partition.
			public uint		AvailableSpace;		//Available space of the specified partition.
			/// <summary>
			/// Code turned into text by ETK_FileSystem.ToString in SetHddInfo.
			/// </summary>
			public int		FileSystem;			//File system
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public byte[]	_Name;				//Partition label
			/// <summary>
			/// Allocates the 128-byte label buffer so the sample loop in SetHddInfo can copy bytes
			/// into it; the int argument is unused.
			/// </summary>
			public TETKHddInfo(int i)
			{
				TotalSpace = AvailableSpace = 0;
				FileSystem = 0;
				_Name = new byte[128];
			}
			public string Name
			{
				get
				{
					return System.Text.Encoding.ASCII.GetString(_Name);
				}
			}           // Partition label
		}

		/// <summary>
		/// One disk's identity, read per disk handle by ETKHdd_GetDiskInfo in SetSmartInfo.
		/// </summary>
		private struct TETKDiskInfo
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] _ModelNumber;			//Disk model number
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] _SerialNumber;		//Disk serial number
			public UInt32 DiskSize;	        //Disk size(MB)

			public TETKDiskInfo(int i)
			{
				_ModelNumber = new byte[64];
				_SerialNumber = new byte[64];
				DiskSize = 0;
			}
			/// <summary>
			/// Decodes the whole 64-byte buffer without trimming at the first zero byte.
			/// </summary>
			public string ModelNumber
			{
				get { return System.Text.Encoding.ASCII.GetString(_ModelNumber); }
			}           // Disk model number
			public string SerialNumber
			{
				get { return System.Text.Encoding.ASCII.GetString(_SerialNumber); }
			}       //Return the value of _SerialNumber
		};

		// SMART
		[StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
		private struct TETKDevIoParam
		{
			/// <summary>
			/// Two-byte record at explicit offsets 0 and 1, passed as an array to ETKGpio_ConfigIO.
			/// </summary>
			[FieldOffset(0)]
			public byte ucAttr;     //IN: Attribute
			[FieldOffset(1)]
			public byte ucValue;	//IN: New register value to set.
		};
		/// <summary>
		/// Explicit layout with four one-byte fields at offsets 0 to 3 and the 64-bit raw counter
		/// at offset 4, with no padding between them; SetSmartItem copies entries out of an
		/// unmanaged buffer using this layout.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct TETKSmartInfo
		{
			[FieldOffset(0)]
			public byte AttributeID;      //IN: Attribute id.
			[FieldOffset(1)]
			public byte AttributeValue;   //IN: Current attribute value of id.
			[FieldOffset(2)]
			public byte WorstValue;       //IN: Worst attribute value of id.
			[FieldOffset(3)]
			public byte Threshold;        //IN: attribute threshold of id.
			[FieldOffset(4)]
			public long RawValue;         //IN: raw value of id.
		};

		//-------------------------------------------------------------------
		// ETKSDK_API
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_Initialize(StringBuilder strBoardName);

		/// <summary>
		/// ETK_Initialize writes the board name into the caller's StringBuilder, whose capacity is
		/// the buffer size the native side sees; ETK_UnInitialize is called once at close.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern bool ETK_UnInitialize();	

		// Below for functions availability.
		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportGpio();

		/// <summary>
		/// Each Support query returns a plain bool and is made once, by CheckBoardFunction.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportSmbus();

		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportLcdBlt();

		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportWdt();

		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportFlash();

		//-------------------------------------------------------------------
		// Functions for GPIO
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKGpio_Read(byte byPinId, out byte pbyValue);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKGpio_Write(byte byPinID, byte byValue);

		/// <summary>
		/// Fills the caller's structure in place; SetGpioInfo passes one built with the int
		/// constructor so both pin tables already exist.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKGpio_GetInfo(ref TETKGpioInfo ptGpioInfo);

		/// <summary>
		/// [In, Out] copies the array to native memory and back, so values the driver writes appear
		/// in the same elements.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKGpio_ConfigIO([In, Out] TETKDevIoParam[] ptGpioConfig, Int32 nNum);

		// Spi registers access.
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSpiReg_Read(byte byAddr, out byte pbyValue);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSpiReg_Write(byte byAddr, byte byValue);

		//-------------------------------------------------------------------
		// Functions for SPI
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSpiFlash_GetID(out byte pbyValue);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSpiFlash_Read();
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSpiFlash_Write();

		//-------------------------------------------------------------------
		// Functions for SMBus
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSmbus_ReadByte(byte byAddr, byte byPort, out byte pbyValue);

		/// <summary>
		/// Takes address, command (register) and data byte in that order, as used by DoSmbusFunc.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKSmbus_WriteByte(byte byAddr, byte byPort, byte byValue);

		//-------------------------------------------------------------------
		// Functions for I2C
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKI2C_Read(byte byAddr, byte byValue);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKI2C_Write(byte byAddr, byte byValue);

		//-------------------------------------------------------------------
		// Functions for S3 wakeup(Extsmi-base)
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKExtSmi_RegisterEvent(IntPtr hwnd, Int32 dwMsgID);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKExtSmi_Start();
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKExtSmi_Stop();

		//-------------------------------------------------------------------
		// Functions for Watchdog
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_Start();
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_Stop();
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_Refresh();
		/// <summary>
		/// Takes the timeout in whole seconds as one byte, which is why the UI limits it to 1..255.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_SetTimer(byte byTimeOut);
		/// <summary>
		/// Reports the remaining watchdog time; CalculateWdtRemainderSec uses it and falls back to
		/// a local countdown if the call throws.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_GetTimer(out Int32 wTimer);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKWdt_SetAction(Int32 dwAction);

		//-------------------------------------------------------------------
		// Functions for LCD Brightness.
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_GetSwitch(out byte pbyValue);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_SetSwitch(byte byValue);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_GetMode(out byte pbyValue);
		/// <summary>
		/// Mode 1 is sent by the PWM radio button and mode 2 by the DC button; GetMode returning 0
		/// makes CreateBrightnessModeUI leave both out.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_SetMode(byte byValue);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_GetBrightness(out byte pbyValue);
		/// <summary>
		/// Takes the raw byte from BrightnessLevelToValue, not the 1..10 UI level.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKLcdBlt_SetBrightness(byte byValue);

		//-------------------------------------------------------------------
		// Functions for CPU Information.
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKCpu_GetInfo(ref TETKCpuInfo ptCpuInfo);

		//-------------------------------------------------------------------
		// Functions for Memory Informaiton.
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKMem_GetInfo(ref TETKMemInfo ptMemInfo);

		//-------------------------------------------------------------------
		// Functions for HDD Informaiton.
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHddInfo_GetCount(out Int32 nCount);
		/// <summary>
		/// Fills dwCount entries of a caller-allocated array; SetHddInfo sizes that array from
		/// ETKHddInfo_GetCount first.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHddInfo_GetInfo([In, Out] TETKHddInfo[] pInfo, Int32 dwCount);

		//-------------------------------------------------------------------
		// Function for check hardware monitor access.
		[DllImport("SmartETK.dll")]
		private static extern bool ETKSdk_SupportHardwareMonitor();

		//-------------------------------------------------------------------
		// Functions for Hardware Monitor Get Fan Speed
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHwmCpu_GetFanSpeed(out UInt32 FanSpeed);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHwmCpu_GetTemperature(out Double Temperature);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHwmSystem_GetFanSpeed(out UInt32 FanSpeed);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHwmSystem_GetTemperature(out Double Temperature);
		/// <summary>
		/// VoltageType is a one-bit mask; SetVoltageInfo passes 1 shifted left by the sensor
		/// number.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHwmVoltage_Get(UInt32 VoltageType, out double Voltage);

		//-------------------------------------------------------------------
		// Function for Auto Power Control Most Models(SBIOS)
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKAutoPower_SetDateTime(byte Day, byte Hour, byte Minute, byte Second);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKAutoPower_Disable();

		//-------------------------------------------------------------------
		// Functions for HDD Information
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_GetDiskCount(out UInt32 hddCount);

		/// <summary>
		/// Opens a per-disk handle, where a zero handle means the disk could not be opened; the
		/// callers pair every Initialize with an Uninitialize.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_Initialize(UInt32 dwDiskId, out IntPtr phHdd);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_Uninitialize(out IntPtr phHdd);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_GetDiskInfo(IntPtr hHdd, ref TETKDiskInfo pstDiskInfo);

		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_GetSmartAttrCount(IntPtr hHdd, out int pdwCount);

		/// <summary>
		/// Takes a raw pointer to a buffer of dwCount S.M.A.R.T. records, which SetSmartItem
		/// allocates and frees.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKHdd_GetSmartInfo(IntPtr hHdd, [In, Out] IntPtr pstSmartInfo, int dwCount);

		//-------------------------------------------------------------------
		// Functions for BIOS Flash Utility/
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_GetBiosId(UInt32 nBufSize, StringBuilder strBiosId);
		/// <summary>
		/// Each BIOS string call takes the buffer size first and writes into the StringBuilder;
		/// SetBiosInfo passes 1024 to match its builder capacity.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_GetBiosDate(UInt32 nBufSize, StringBuilder strBiosDate);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_GetBiosSignon(UInt32 nBufSize, StringBuilder strBiosSignon);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_GetChipsetName(UInt32 nBufSize, StringBuilder strChipsetName);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETK_GetOEMSignon(UInt32 nBufSize, StringBuilder strOEMSignon);

		/// <summary>
		/// The flash calls share one handle from ETKFlash_Initialize, which BackupBios, FlashBios
		/// and GetFlashType release with ETKFlash_Uninitialize.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_Initialize(out IntPtr phFlash);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_Uninitialize(out IntPtr phFlash);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_GetFlashType(IntPtr phFlash, UInt32 nBufSize, StringBuilder strFlashType);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_GetBiosSize(IntPtr phFlash, out UInt32 nBiosSize);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_GetSectorCount(IntPtr phFlash, out UInt32 nSectorCount);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_LoadFromFile(IntPtr phFlash, string strFileName);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_ReadFromROM(IntPtr phFlash);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_VerifyRomFile(IntPtr phFlash);
		/// <summary>
		/// Sector numbers start at 1; WriteToFlashRom passes its zero-based loop index plus one.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_WriteSector(IntPtr phFlash, UInt32 nSectorCount);
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_SaveToFile(IntPtr phFlash, string strFileName);
		/// <summary>
		/// Called once, after every sector has been written.
		/// </summary>
		[DllImport("SmartETK.dll")]
		private static extern Int32 ETKFlash_ClearCMOS(IntPtr phFlash);

		//-------------------------------------------------------------------
		// Test sth special.
		private void Test()
		{
			int nArrayStructSize = 5;
			int nStructSize = 13;
			TETKSmartInfo[] tSmartInfo = new TETKSmartInfo[nArrayStructSize];
			Marshal.SizeOf(new TETKSmartInfo());
			int u = Marshal.SizeOf(typeof(TETKSmartInfo));
			{
				int nSize = u*tSmartInfo.Length;
				IntPtr intPtr = Marshal.AllocCoTaskMem(nSize);
				for (int i=0; i < tSmartInfo.Length; ++i )
				{
					int nInPtr = (int)intPtr + i * nStructSize;
					tSmartInfo[i] = (TETKSmartInfo)Marshal.PtrToStructure((IntPtr)nInPtr,
						typeof(TETKSmartInfo));
				}
			}
		}
		//-------------------------------------------------------------------
		// Test sth special.
		private void Test2()
		{
		}
		
		// Funcitons and variables for ETK_DEMO.
		public Form1()
		{
			// Must run first, because it creates lblBoard, which is written below.
			InitializeComponent();

			// The relative path resolves against the current working directory, so develop mode
			// depends on where the program is started from.
			FileInfo fi = new FileInfo(@"viadevelop.xyz");
			bOnDevelop = fi.Exists;

			// Buffer the driver writes the board name into; its capacity of 1024 characters is the
			// size passed to the native side.
			StringBuilder strBoardname = new StringBuilder(1024);

			//Open driver and set board.
			int nErr = 0;
			// Develop mode never opens the driver and treats the open as succeeded.
			if ( bOnDevelop )
			{
				nErr = ETK_S_OK;
			}
			else
				nErr = ETK_Initialize(strBoardname);
			
			bInitEtkDrv = nErr == ETK_S_OK;

			if (nErr == ETK_S_OK)
			{
				// The develop-mode name is appended because the driver never wrote one.
				if (bOnDevelop) strBoardname.Append("EPIA demo");

				// Order matters: the feature flags must be known before InitMainPanel builds
				// pages, and the pages must exist before SetAllPanelInfo and SetGpioInfo fill or
				// remove them.
				CheckBoardFunction();
				InitMainPanel();				//Load Main panel.

				lblBoard.Text = strBoardname.ToString();

				SetAllPanelInfo();
				SetGpioInfo();
			}
			else 
			{
				string strErrorMsg;
				// Maps the two known open failures to specific text; any other code, including the
				// other negative codes, gets the generic message. Form1_Load then closes the
				// window because bInitEtkDrv is false.
				switch (nErr)
				{
					case ETK_E_ALREADY_INITIALIZED:
						strErrorMsg = "SMART ETK is already initialized, it cannot be opened twice.";
						break;

					case ETK_E_BOARD_NOT_SUPPORT:
						strErrorMsg = "Not support the board.";
						break;

					default:
						strErrorMsg = "Open driver error.";
						break;
				}
				MessageBox.Show(strErrorMsg, "Error",
						   MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		// Event Handler of Form1.
		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			BlueTextBrush.Dispose();
			lightFaceBrush.Dispose();
			PanelFont.Dispose();
			BigFont.Dispose();
			TabControlFont.Dispose();
			// The driver is released only if this instance opened it; develop mode never did.
			if (bInitEtkDrv == true && !bOnDevelop) ETK_UnInitialize();
		}
		private void Form1_Load( object sender, EventArgs e )
		{
			// Closes straight away when the driver open failed, after the constructor has shown
			// its error box.
			if ( !bInitEtkDrv )
				Close();
		}
		private void Form1_Paint( object sender, PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			// Fills the left button strip, 150 px wide from y 73 down to y 540, in the light face
			// colour, then draws the frame lines around it.
			Rectangle rect = new Rectangle(0, 73, 150, 467);
			g.FillRectangle(lightFaceBrush, rect);			
			Pen pen = new Pen(Brushes.Black);
			// draw top line and separator line
			g.DrawLine(pen, 0, 73, Width, 73);
			g.DrawLine(pen, 150, 73, 150, 540);
			pen.Dispose();
			pen = new Pen(Brushes.Gray);
			// draw left line
			g.DrawLine(pen, 0, 73, 0, 540);
			pen.Dispose();
		}

		// ETK_DEMO Functions
		private void CheckBoardFunction()
		{
			// In develop mode every feature flag is forced on and bSuppoerFlashRom keeps its
			// initial true; otherwise each flag, flash support included, comes from the driver.
			if (bOnDevelop)
			{
				bSupportGpio = bSupportSmbus = bSupportLcd 
					= bSupportWdt = bSupportHwm = true;
			}
			else
			{
				bSupportGpio = ETKSdk_SupportGpio();
				bSupportSmbus = ETKSdk_SupportSmbus();
				bSupportLcd = ETKSdk_SupportLcdBlt();
				bSupportWdt = ETKSdk_SupportWdt();
				bSupportHwm = ETKSdk_SupportHardwareMonitor();
				bSuppoerFlashRom = ETKSdk_SupportFlash();
			}
		}
		/// <summary>
		/// Holds the four side buttons in creation order; SelectETKGroup uses each button's
		/// position in this group to choose the page set.
		/// </summary>
		private L7Group EtkL7Group = new L7Group();
		private void SelectETKGroup(Object aButton)
		{
			// Each index maps to one panel: 0 control, 1 monitor, 2 flash, 3 about. Every panel is
			// visited, so the chosen one becomes visible and all the others hidden.
			int nIndex = EtkL7Group.IndexOf((L7Button)aButton);
			for (int i = 0; i < EtkL7Group.Count; ++i) 
			{
				bool bVisible = (i == nIndex);
				switch (i)
				{
					case 0:
						HwControlPages.Visible = bVisible;
						// The GPIO poll and the monitor poll run only while their group is
						// showing, so hidden pages cause no hardware traffic.
						if (gpioTimer != null) gpioTimer.Enabled = bVisible;
						// SUBMIT lives on the form rather than on the SMBus page, so it is shown
						// only when the control group is visible and its selected tab carries Tag
						// 2 (SMBus). For example, choosing MONITOR hides it even if SMBus was the
						// last control tab.
						if (lblSubmit != null) lblSubmit.Visible = bVisible 
							&& HwControlPages.SelectedIndex >= 0 && ((int)HwControlPages.SelectedTab.Tag == 2);
						break;
					case 1:
						MonitorPages.Visible = bVisible;
						monitorTimer.Enabled = bVisible;
						break;
					case 2:
						FlashPages.Visible = bVisible;
						break;
					case 3:
						InfoPages.Visible = bVisible;
						break;
				}
			}
		}
		//-------------------------------------
		private void TabMain_Click(object sender, EventArgs e)
		{
			SelectETKGroup(sender);
		}

		//-------------------------------------------------------------------
		// The ETK_DEMO initial functions.
		private void InitMainPanel()
		{
			// Buttons start at y 200 and step 64 px, so the four land at y 200, 264, 328 and 392.
			Point tabMainLocation = new Point(0, 200);  //The front two variables are default of TabPage location and size.
			Size tabMainSize = new Size(150, 40);
			string[] names = {"CONTROL",
							  "MONITOR",
							  "FLASH PORT",
							  "ABOUT"};
			foreach (string name in names)
			{
				// The button joins EtkL7Group as it is constructed, so the order of names sets
				// each button's group index.
				L7Button btn = new L7Button(EtkL7Group);
				this.Controls.Add(btn);
				btn.Font = new Font("Tahoma", 14.25f);
				btn.Location = tabMainLocation;
				tabMainLocation.Y += 64;
				btn.Size = tabMainSize;
				btn.Cursor = Cursors.Hand;
				btn.Text = name;
				btn.BackColor = ETK_Color.FaceBlueColor;
				btn.Click += TabMain_Click;
			}
			// The four panel builders place their tab controls at the same spot on the form;
			// SelectETKGroup then shows only one of them.
			InitHwControlPanel(this);
			InitMonitorPanel(this);
			InitInfoPanel(this);
			InitFlashPortPanel(this);

			// Starts on the control group and marks its button as focused.
			SelectETKGroup(EtkL7Group[0]);
			EtkL7Group[0].SetFocus(true);
		}

		//-------------------------------------------------------------------
		private void SetAllPanelInfo()
		{
			// The null checks cover pages that were never built for this board.
			if (!bSupportGpio && tabPageGPIO != null)
				HwControlPages.TabPages.Remove(tabPageGPIO);
			if (!bSupportSmbus && tabPageSMBUS!=null )
				HwControlPages.TabPages.Remove(tabPageSMBUS);
			// When LCD is supported this also reads the current switch and brightness into the LCD
			// page.
			SetLcdStatus(bSupportLcd);

			if (!bSupportWdt && tabPageWdt != null)
				MonitorPages.TabPages.Remove(tabPageWdt);
			// Voltage and fan/temperature pages go together, as both depend on hardware monitor
			// support.
			if (!bSupportHwm && tabPageVoltage != null)
			{
				MonitorPages.TabPages.Remove(tabPageVoltage);
				MonitorPages.TabPages.Remove(tabPageFanTemperature);
			}
		}

		#region Hardware_Controll
		/// <summary>
		/// Shows the pressed image on mouse down and the normal one on mouse up, as a push effect;
		/// the other image labels in this form follow the same pattern.
		/// </summary>
		private void lblSubmit_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_1_d;
		}

		private void lblSubmit_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_1_n;
		}

		//-------------------------------------------------------------------
		// The function of GPIO.
		private void DoGpioFunc()
		{
			// Seeding from the clock ticks gives a fresh sample sequence on each poll in develop
			// mode.
			Random r = new Random((int)DateTime.Now.Ticks);
			byte byValue;
			// Only selected input buttons are read; any nonzero level is shown as high. Develop
			// mode uses the parity of a random number as the level.
			foreach (CGpioButton gpIn in btnGpIn)
			{
				if (gpIn.Selected == true)
				{
					if (bOnDevelop)
						byValue = (byte)((r.Next(256) % 2) == 1 ? 1 : 0);
					else
						ETKGpio_Read(gpIn.PinId, out byValue);

					if (byValue == 0)
						gpIn.SetLow();
					else
						gpIn.SetHigh();
				}
			}
		}

		//-------------------------------------------------------------------
		// SMBus dev of 25 modesl have not be addopted.
		private void DoSmbusFunc()
		{
			try
			{
				// Both fields are hex; Convert.ToByte throws on text it cannot parse, which
				// includes empty text, and the catch turns that into the error box. The key filter
				// and MaxLength of 2 keep entries within 00..FF.
				byte byAddr = Convert.ToByte(edtSmbusAddr.Text, 16);
				byte byCommand = Convert.ToByte(edtSmbusOffset.Text, 16);
				byte byData = 0xFF;					// 0xFF for SMBus read Command.
				
				if (mSmbusRw)		// Do function to SMBus dev.
				{
					byData = Convert.ToByte(edtSmbusValue.Text, 16);
					if (!bOnDevelop) ETKSmbus_WriteByte(byAddr, byCommand, byData);
				}
				else			//mSmbusRw == false
				{
					if (!bOnDevelop) ETKSmbus_ReadByte(byAddr, byCommand, out byData);
					// Read mode writes the result back into the value box as two hex digits; in
					// develop mode this shows FF, the value it started with.
					edtSmbusValue.Text = byData.ToString("X2");
				}
			}
			catch
			{
				MessageBox.Show("Data is wrong!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Both click and double-click run one transfer each.
		/// </summary>
		private void lblSubmit_Click(object sender, EventArgs e)
		{
			DoSmbusFunc();
		}

		private void InitHwControlPanel(Control aControl)
		{
			// The field and the local refer to the same control; other methods reach it through
			// HwControlPages.
			TabControl hwCtlTabControl = HwControlPages = new TabControl();
			Point location = new Point(160, 80);
			Size size = new Size(548, 394);
			hwCtlTabControl.Location = location;
			hwCtlTabControl.Size = size;

			// Owner drawing routes every tab header through tabControl_DrawItem, and fixed sizing
			// keeps each header at 120 by 28 px.
			hwCtlTabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
			hwCtlTabControl.Font = TabControlFont;
			hwCtlTabControl.ItemSize = new Size(120, 28);
			hwCtlTabControl.SizeMode = TabSizeMode.Fixed;

			hwCtlTabControl.DrawItem += 
				new DrawItemEventHandler(this.tabControl_DrawItem);
			hwCtlTabControl.Selected += new TabControlEventHandler(aTabControl_Selected);

			aControl.Controls.Add(hwCtlTabControl);

			if (bSupportGpio)
			{
				tabPageGPIO = new TabPage("GPIO");		// GPIO TabPage
				hwCtlTabControl.TabPages.Add(tabPageGPIO);
				tabPageGPIO.BackColor = ETK_Color.FaceBlueColor;
				// Tags 1, 2 and 3 identify GPIO, SMBus and LCD; gpioTimer_Tick, SelectETKGroup and
				// aTabControl_Selected test these values rather than tab positions, because
				// unsupported pages are left out.
				tabPageGPIO.Tag = 0x01;
				InitGpioPanel(tabPageGPIO);
			}

			if(bSupportSmbus)
			{
				tabPageSMBUS = new TabPage("SMBUS");		// SMBUS TABPage
				hwCtlTabControl.TabPages.Add(tabPageSMBUS);
				tabPageSMBUS.BackColor = ETK_Color.FaceBlueColor;
				tabPageSMBUS.Tag = 0x02;
				InitSmbusPanel(tabPageSMBUS);

				// SUBMIT is added to the form itself, below the tab control, and starts hidden
				// until the SMBus tab is selected.
				lblSubmit = new Label();
				aControl.Controls.Add(lblSubmit);
				lblSubmit.ForeColor = Color.White;
				lblSubmit.Font = hwCtlTabControl.Font;
				lblSubmit.Text = "SUBMIT";
				lblSubmit.TextAlign = ContentAlignment.MiddleCenter;
				lblSubmit.Image = ETK_Demo.Properties.Resources.icon_1_n;
				lblSubmit.Size = new Size(121, 39);
				lblSubmit.Location = new Point(394, 487);
				lblSubmit.Cursor = Cursors.Hand;
				lblSubmit.MouseDown += new MouseEventHandler(this.lblSubmit_MouseDown);
				lblSubmit.MouseUp += new MouseEventHandler(this.lblSubmit_MouseUp);
				lblSubmit.Click += new System.EventHandler(this.lblSubmit_Click);
				// Double-clicks are wired to the same handler so a quick second click is not lost;
				// the other image labels are paired the same way.
				lblSubmit.DoubleClick += new System.EventHandler(this.lblSubmit_Click);
				lblSubmit.Visible = false;
			}

			if(bSupportLcd)
			{
				tabPageLCD = new TabPage("LCD");     // LCD TABPage
				hwCtlTabControl.TabPages.Add(tabPageLCD);
				tabPageLCD.BackColor = ETK_Color.FaceBlueColor;
				tabPageLCD.Tag = 0x03;
				InitLcdPanel(tabPageLCD);
			}

			// Select tabPage
			if (hwCtlTabControl.TabPages.Count > 0)
			{
				// Selects the first page that exists, whichever feature it belongs to.
				HwControlPages.SelectedIndex = 0;
				HwControlPages.SelectedTab = HwControlPages.TabPages[0];
			}
		}
		private void aTabControl_Selected(object sender, TabControlEventArgs e)
		{
			if (lblSubmit != null )			//avoid object not be created.
				lblSubmit.Visible = ((int)e.TabPage.Tag == 0x02);
		}

		#endregion

		#region LCD
		// private properties and procedures.
		byte BrightnessLevelToValue(int nLevel)
		{
			// Maps UI level 1..10 to a raw value in steps of 28: level 1 gives 1, level 3 gives 57
			// and level 10 gives 253.
			byte b = (byte)(1+(nLevel-1)*28);
			return b;
		}
		int BrightnessValueToLevel( int nValue )
		{
			// Inverse of BrightnessLevelToValue, rounding to the nearest level as 1 + (value + 13)
			// / 28. For example 55 gives 1 + 68 / 28 = 3, 57 gives 3, 253 gives 10 and 0 gives 1.
			// The clamp keeps results within 1..MaxBltBrightness.
			int i = 1 + (nValue + 14 - 1)/28;
			if ( i <= 0 )
				i = 1;
			else if ( i > MaxBltBrightness )
				i = MaxBltBrightness;
			return i;
		}

		// Adjust brightness level and set base on value.
		int mBltBrightness = 0;

		private Label lblLcdPower;

		/// <summary>
		/// Clamps the request to 1..MaxBltBrightness, redraws only the strips between the old and
		/// new level, then always sends the mapped raw value to the hardware. Strip i is lit
		/// exactly when i is below the level: going from 5 to 2 turns strips 2, 3 and 4 off, and
		/// from the starting 0 to 3 turns strips 0, 1 and 2 on. Needs PicBrightnessDegree, so
		/// InitLcdPanel must have run.
		/// </summary>
		private void AssignBrightness(int nB)
		{
			if ( nB < 1 )
				nB = 1;
			else if ( nB > MaxBltBrightness )
				nB = MaxBltBrightness;

			if ( mBltBrightness > nB )
			{
				for ( int i = nB; i < mBltBrightness; ++i )
				{
					PicBrightnessDegree[i].Image = ETK_Demo.Properties.Resources.LCD_n;
				}
				mBltBrightness = nB;
			}
			else if ( mBltBrightness < nB )
			{
				for ( int i = mBltBrightness; i < nB; ++i )
				{
					PicBrightnessDegree[i].Image = ETK_Demo.Properties.Resources.LCD_d;
				}
				mBltBrightness = nB;
			}
			byte b = BrightnessLevelToValue(mBltBrightness);
			if (!bOnDevelop) ETKLcdBlt_SetBrightness(b);
		}
		/// <summary>
		/// Setting goes through AssignBrightness, so the arrow buttons' decrement and increment are
		/// clamped; a press at level 1 still resends level 1.
		/// </summary>
		public Int32 BltBrightness
		{
			get
			{
				return mBltBrightness;
			}
			set
			{
				AssignBrightness(value);
			}
		}
		/// <summary>
		/// Fixed at 10 levels; PicBrightnessDegree has this many strips and the level mapping
		/// depends on it.
		/// </summary>
		public Int32 MaxBltBrightness
		{
			get
			{
				return 10;
			}
		}
		
		private PictureBox[] PicBrightnessDegree;

		private void lcdLeft_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.left_n;
		}

		private void lcdLeft_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.left_d;
		}

		private void lcdLeft_Click(object sender, EventArgs e)
		{
			BltBrightness--;
		}

		private void lcdRight_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.right_n;
		}

		private void lcdRight_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.right_d;
		}

		private void lcdRight_Click(object sender, EventArgs e)
		{
			BltBrightness++;
		}
		private bool LcdPower = true;

		/// <summary>
		/// Only records the state and changes the image; lcdPower_Click is the path that also
		/// writes the switch to the hardware.
		/// </summary>
		public void SetLcdPower(bool b)
		{
			LcdPower = b;
			lblLcdPower.Image = LcdPower ?
				ETK_Demo.Properties.Resources.icon_ON : ETK_Demo.Properties.Resources.icon_OFF;
		}

		private void lcdPower_Click(object sender, EventArgs e)
		{
			// The new state is sent to the hardware first, as 1 for on and 0 for off, then shown.
			LcdPower = !LcdPower;
			if (!bOnDevelop) ETKLcdBlt_SetSwitch((byte)(LcdPower ? 1 : 0));
			SetLcdPower(LcdPower);
		}

		private void LcdPanel_Paint(object sender, PaintEventArgs e)
		{
			Control aControl = (Control)sender;
			Graphics g = e.Graphics;
			Font aFont = BigFont;

			// Fills the lower band of the page, from y 220 to 3 px above the bottom, with the grey
			// gradient, then draws the caption above the strips.
			Rectangle rect = new Rectangle(3, 220, aControl.Width - 6, aControl.Height - 3 - 220);
			LinearGradientBrush brush = new LinearGradientBrush(
				rect, ETK_Color.FaceGrayStartColor, ETK_Color.FaceGrayEndColor, LinearGradientMode.Vertical);
			g.FillRectangle(brush, rect);
			brush.Dispose();

			PointF lb = new PointF(216, 37);
			g.DrawString("Brightness", aFont, Brushes.White, lb);
		}

		private RadioButton rbPwmModeBlt;
		private RadioButton rbDcModeBlt;
		private void CreateBrightnessModeUI(Panel aPanel)
		{
			// A mode of 0, whether reported by the driver or used when GetMode fails, leaves the
			// mode controls out entirely; 1 checks PWM and any other value checks DC. Develop mode
			// draws a random 0..2, so the controls may or may not appear.
			byte b;
			if (bOnDevelop)
			{
				Random r = new Random((int)DateTime.Now.Ticks);
				b = (byte)((r.Next(256) % 3));
			}
			else
				if (ETKLcdBlt_GetMode(out b) != ETK_S_OK) b = 0;
			if (b == 0) return;		//Not support: Mode string and Mode control

			Label lblMode = new Label();
			lblMode.AutoSize = false;
			lblMode.Location = new Point(320, 37);
			lblMode.Size = new Size(65, 25);
			lblMode.Text = "Mode:";
			lblMode.ForeColor = Color.White;
			aPanel.Controls.Add(lblMode);

			Point p = new Point(385, 35);
			Size pSize = new Size(70, 30);
			// The two radio buttons share aPanel, so checking one clears the other; each click
			// sends its own mode number to the driver.
			rbPwmModeBlt = new RadioButton();
			rbPwmModeBlt.Checked = (b == 1);
			rbPwmModeBlt.AutoSize = false;
			rbPwmModeBlt.ForeColor = Color.White;
			rbPwmModeBlt.Text = "PWM";
			rbPwmModeBlt.Location = p;
			rbPwmModeBlt.Size = pSize;
			rbPwmModeBlt.Cursor = Cursors.Hand;
			rbPwmModeBlt.Click += new EventHandler(rbPwmModeBlt_Click);
			aPanel.Controls.Add(rbPwmModeBlt);

			p.X += (pSize.Width + 5);
			rbDcModeBlt = new RadioButton();
			rbDcModeBlt.Checked = (b != 1);
			rbDcModeBlt.ForeColor = Color.White;
			rbDcModeBlt.Text = "DC";
			rbDcModeBlt.Location = p;
			rbDcModeBlt.Size = pSize;
			rbDcModeBlt.Cursor = Cursors.Hand;
			rbDcModeBlt.Click += new EventHandler(rbDcModeBlt_Click);
			aPanel.Controls.Add(rbDcModeBlt);
		}
		private void InitLcdPanel(Panel aPanel)
		{
			// Layout from the left: a 64 px left arrow at x 4, ten 42 px strips every 40 px from x
			// 68, then the right arrow at x 468.
			Point defLocation = new Point(4, 80);
			Size leftRightSize = new Size(64, 107);
			Size brightnessSize = new Size(42, 107);

			Label lblButton = new Label();
			lblButton.AutoSize = false;

			lblButton.Image = ETK_Demo.Properties.Resources.left_n;
			lblButton.MouseDown += new MouseEventHandler(this.lcdLeft_MouseDown);
			lblButton.MouseUp += new MouseEventHandler(this.lcdLeft_MouseUp);
			lblButton.Click += new System.EventHandler(lcdLeft_Click);
			lblButton.DoubleClick += new System.EventHandler(lcdLeft_Click);

			lblButton.Location = defLocation;
			lblButton.Size = leftRightSize;
			lblButton.Cursor = Cursors.Hand;

			aPanel.Controls.Add(lblButton);

			defLocation.X += leftRightSize.Width;		// Starting point of brightness strips.
			// One strip per level, so every level from 1 to MaxBltBrightness indexes a strip.
			PicBrightnessDegree = new PictureBox[MaxBltBrightness];
			for (int i = 0; i < MaxBltBrightness; ++i)
			{
				PictureBox img = new PictureBox();
				PicBrightnessDegree[i] = img;
				img.Image = ETK_Demo.Properties.Resources.LCD_n;
				img.Location = defLocation;
				defLocation.X += 40;
				img.Size = brightnessSize;
				aPanel.Controls.Add(img);
			}

			lblButton = new Label();
			lblButton.AutoSize = false;
			lblButton.Image = ETK_Demo.Properties.Resources.right_n;

			lblButton.MouseDown += new MouseEventHandler(this.lcdRight_MouseDown);
			lblButton.MouseUp += new MouseEventHandler(this.lcdRight_MouseUp);
			lblButton.Click += new System.EventHandler(lcdRight_Click);
			lblButton.DoubleClick += new System.EventHandler(lcdRight_Click);

			lblButton.Location = defLocation;
			lblButton.Size = leftRightSize;
			lblButton.Cursor = Cursors.Hand;

			aPanel.Controls.Add(lblButton);

			// The power label is also kept in lblLcdPower so SetLcdPower can change its image
			// later; it shows OFF until SetLcdStatus reads the real switch.
			lblLcdPower = lblButton = new Label();
			lblButton.AutoSize = false;
			lblButton.Image = ETK_Demo.Properties.Resources.icon_OFF;

			lblButton.Click += new System.EventHandler(lcdPower_Click);
			lblButton.DoubleClick += new System.EventHandler(lcdPower_Click);

			lblButton.Location = new Point(200, 225);
			// Sized to its image so the clickable area matches the picture.
			lblButton.Size = new Size(lblButton.Image.Width, lblButton.Image.Height);
			lblButton.Cursor = Cursors.Hand;

			aPanel.Controls.Add(lblButton);

			// Check mode status.
			CreateBrightnessModeUI(aPanel);

			aPanel.Paint += new PaintEventHandler(this.LcdPanel_Paint);
		}

		private void rbDcModeBlt_Click(object sender, EventArgs e)
		{
			if (!bOnDevelop) ETKLcdBlt_SetMode(2);
		}

		private void rbPwmModeBlt_Click(object sender, EventArgs e)
		{
			if (!bOnDevelop) ETKLcdBlt_SetMode(1);
		}
		/// <summary>
		/// When LCD is supported, reads the switch and brightness and shows them; in develop mode
		/// the initial values 1 and 55 are used unchanged, so the page shows on at level 3. When
		/// unsupported, removes the LCD page.
		/// </summary>
		public void SetLcdStatus(bool b)
		{
			if (b)
			{
				byte bOn = 1;
				byte bValue = 55;
				// Any nonzero switch value counts as on.
				if (!bOnDevelop) ETKLcdBlt_GetSwitch(out bOn);
				SetLcdPower(!(bOn == 0));
				if (!bOnDevelop) ETKLcdBlt_GetBrightness(out bValue);
				AssignBrightness(BrightnessValueToLevel(bValue));
			}
			else
			{
				if (tabPageLCD != null)   //This panel maybe none.
					HwControlPages.TabPages.Remove(tabPageLCD);
			}
		}
		#endregion

		#region SMBus
		// Functions for SMBus dev of 25 modesl 
		private void Edit_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Letters are uppercased before the test, so lowercase a..f are accepted and shown as
			// A..F; anything other than 0-9, A-F or a control key such as Backspace is dropped.
			e.KeyChar = char.ToUpper(e.KeyChar);	// uppercase only
			e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || ((e.KeyChar >= 'A') && e.KeyChar <= 'F'));
		}

		private void SpiPanel_Paint(object sender, PaintEventArgs e)
		{
			// Captions sit on rows 55 px apart from y 37, matching the text boxes created by
			// InitSpiPanel.
			int nBasePos = 37;			//Y axis first position
			int nPosHeight = 55;		//Y Axis height
			Graphics g = e.Graphics;
			Font aFont = BigFont;

			PointF lb = new PointF(58, nBasePos);

			g.DrawString("SPI Address", aFont, Brushes.White, lb);
			lb.X = 120;
			lb.Y += nPosHeight;
			g.DrawString("Data", aFont, Brushes.White, lb);
			lb.X = 414;
			lb.Y = nBasePos;
			g.DrawString("(Hex)", aFont, Brushes.White, lb);
			lb.X = 414;
			lb.Y += nPosHeight;
			g.DrawString("(Hex)", aFont, Brushes.White, lb);
			lb.X = 235;
			lb.Y = 225;
			g.DrawString("Read/Write", aFont, BlueTextBrush, lb);
		}
		private void SpiRw_Click(object sender, EventArgs e)
		{
			// Only toggles the read/write mode and its image; no SPI transfer is made here.
			mSpiRw = !mSpiRw;
			((Label)sender).Image = mSpiRw ?
				ETK_Demo.Properties.Resources.icon_W : ETK_Demo.Properties.Resources.icon_R;
		}
		/// <summary>
		/// Builds two hex boxes limited to two characters each and a read/write toggle that starts
		/// in read mode.
		/// </summary>
		private void InitSpiPanel(Panel aPanel)
		{
			Point edtLocation = new Point(213, 37);
			Size edtSize = new Size(175, 29);
			TextBox edt = new TextBox();
			edtSpiAddr = edt;
			edt.Location = edtLocation;
			edt.Size = edtSize;
			edt.MaxLength = 2;
			edt.KeyPress += new KeyPressEventHandler(this.Edit_KeyPress);
			aPanel.Controls.Add(edt);

			edtLocation.Y += 55;
			edtSpiData = edt = new TextBox();
			edt.MaxLength = 2;
			edt.Location = edtLocation;
			edt.Size = edtSize;
			edt.KeyPress += new KeyPressEventHandler(this.Edit_KeyPress);
			aPanel.Controls.Add(edt);

			Label lblRW = new Label();
			lblRW.AutoSize = false;
			lblRW.Image = ETK_Demo.Properties.Resources.icon_R;
			lblRW.Click += new System.EventHandler(SpiRw_Click);
			lblRW.DoubleClick += new System.EventHandler(SpiRw_Click);
			lblRW.Location = new Point(163, 255);
			lblRW.Size = new Size(237, 93);
			aPanel.Controls.Add(lblRW);
			aPanel.Paint += new PaintEventHandler(this.SpiPanel_Paint);
		}

		private void SmbusPanel_Paint(object sender, PaintEventArgs e)
		{
			Control aControl = (Control)sender;

			int nBasePos = 37;			//Y axis first position
			int nPosHeight = 55;		//Y Axis height
			Graphics g = e.Graphics;
			Font aFont = BigFont;

			// Same gradient band as the LCD page, from y 220 down; the three captions line up with
			// the 55 px rows built by InitSmbusPanel.
			Rectangle rect = new Rectangle(3, 220, aControl.Width - 6, aControl.Height - 3 - 220);
			LinearGradientBrush brush = new LinearGradientBrush(
				rect, ETK_Color.FaceGrayStartColor, ETK_Color.FaceGrayEndColor, LinearGradientMode.Vertical);
			g.FillRectangle(brush, rect);
			brush.Dispose();

			PointF lb = new PointF(45, nBasePos);

			g.DrawString("Slave Address", aFont, Brushes.White, lb);
			lb.X = 115;
			lb.Y += nPosHeight;
			g.DrawString("Offset", aFont, Brushes.White, lb);
			lb.X = 115;
			lb.Y += nPosHeight;
			g.DrawString("Value", aFont, Brushes.White, lb);
			lb.X = 414;
			lb.Y = nBasePos;
			g.DrawString("(Hex)", aFont, Brushes.White, lb);
			lb.X = 414;
			lb.Y += nPosHeight;
			g.DrawString("(Hex)", aFont, Brushes.White, lb);
			lb.X = 414;
			lb.Y += nPosHeight;
			g.DrawString("(Hex)", aFont, Brushes.White, lb);
			lb.X = 235;
			lb.Y = 225;
			g.DrawString("Read/Write", aFont, BlueTextBrush, lb);
		}

		private void SmbusRw_Click(object sender, EventArgs e)
		{
			// Write mode enables the value box so a data byte can be typed; read mode disables it,
			// since the result is written there.
			mSmbusRw = !mSmbusRw;
			((Label)sender).Image = mSmbusRw ? 
				ETK_Demo.Properties.Resources.icon_W : ETK_Demo.Properties.Resources.icon_R;
			edtSmbusValue.Enabled = mSmbusRw;
		}

		/// <summary>
		/// Three hex boxes at y 37, 92 and 147 for address, offset and value, each limited to two
		/// characters so any entry fits one byte.
		/// </summary>
		private void InitSmbusPanel(Panel aPanel)
		{
			Point edtLocation = new Point(213, 37);
			Size edtSize = new Size(175, 29);
			TextBox edt = new TextBox();
			edtSmbusAddr = edt;
			edt.MaxLength = 2;
			edt.Location = edtLocation;
			edt.Size = edtSize;
			edt.KeyPress += new KeyPressEventHandler(this.Edit_KeyPress);
			aPanel.Controls.Add(edt);

			edtLocation.Y += 55;
			edtSmbusOffset = edt = new TextBox();
			edt.MaxLength = 2;
			edt.Location = edtLocation;
			edt.Size = edtSize;
			edt.KeyPress += new KeyPressEventHandler(this.Edit_KeyPress);
			aPanel.Controls.Add(edt);

			edtLocation.Y += 55;
			edtSmbusValue = edt = new TextBox();
			edt.MaxLength = 2;
			edt.Location = edtLocation;
			edt.Size = edtSize;
			edt.KeyPress += new KeyPressEventHandler(this.Edit_KeyPress);
			aPanel.Controls.Add(edt);
			edt.Enabled = false;		// defalt read.

			Label lblRW = new Label();
			lblRW.AutoSize = false;
			lblRW.Image = ETK_Demo.Properties.Resources.icon_R;
			lblRW.Click += new System.EventHandler(SmbusRw_Click);
			lblRW.DoubleClick += new System.EventHandler(SmbusRw_Click);
			lblRW.Location = new Point(163, 255);
			lblRW.Size = new Size(237, 93);
			lblRW.Cursor = Cursors.Hand;
			aPanel.Controls.Add(lblRW);
			aPanel.Paint += new PaintEventHandler(this.SmbusPanel_Paint);
		}
		#endregion

		#region GPIO
		// Functions for GPIO.

		private CGpioButton[] btnGpIn;
		private CGpioButton[] btnGpOut;

		private void GpioPanel_Paint(object sender, PaintEventArgs e)
		{
			// Captions sit above the input grid, which starts at y 30, and the output grid, which
			// starts at y 185, as laid out by SetGpCount.
			int offsetX = 250;
			Graphics g = e.Graphics;
			Font aFont = BigFont;

			PointF lb = new PointF(10 + offsetX, 5);
			g.DrawString("IN", aFont, Brushes.White, lb);
			lb = new PointF(3 + offsetX, 160);
			g.DrawString("OUT", aFont, Brushes.White, lb);
		}
		private void gpioSel_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_2_n;
		}
		private void gpioSel_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_2_d;
		}

		//-------------------------------------------------------------------
		private void SetGpioSelected(bool bSel)
		{
			// Selects or deselects every button. Each output that ends up selected has its shown
			// level written to its pin at once, so Select All also pushes the current output
			// levels to the hardware; deselecting writes nothing.
			for (int i = 0; i < btnGpOut.Length; ++i)
			{
				CGpioButton o = btnGpOut[i];
				o.Selected = bSel;
				if (!bOnDevelop && o.Selected)
				{
					ETKGpio_Write(o.PinId, (byte)(o.IsHigh() ? 1 : 0));
				}
			}
			for (int i = 0; i < btnGpIn.Length; ++i)
			{
				btnGpIn[i].Selected = bSel;
			}
		}
		private void gpioSelAll_Click(object sender, EventArgs e)
		{
			SetGpioSelected(true);
		}
		private void gpioCancel_Click(object sender, EventArgs e)
		{
			SetGpioSelected(false);
		}

		// Procedures and functions for Gpio panels.
		private void GpButtonDispse(ref CGpioButton[] pBtn)
		{
			// The ref parameter lets the caller's field be cleared; disposing each button also
			// removes it from its parent control.
			if (pBtn == null) return;
			for (uint i = 0; i < pBtn.Length; ++i)
			{
				pBtn[i].Dispose();
			}
			pBtn = null;
		}
		/// <summary>
		/// Rebuilds the input and output grids, 8 buttons per row in 60 px cells; inputs start at y
		/// 30 and outputs at y 185. For example input 9 lands at x 34 + 1*60 = 94, y 30 + 1*60 =
		/// 90. Numbers run from 0, pin ids are set afterwards by SetGpioInfo, and only outputs get
		/// a click handler.
		/// </summary>
		public void SetGpCount(Control aControl, int nGpInCount, int nGpOutCount)
		{
			int offsetX = 34;
			int offsetY = 30;
			Point location = new Point(offsetX, offsetY);
			Size gpSize = new Size(60, 60);
			if (btnGpIn != null)
				GpButtonDispse(ref btnGpIn);
			btnGpIn = new CGpioButton[nGpInCount];
			for (int i = 0; i < nGpInCount; ++i)
			{
				CGpioButton btn;
				btnGpIn[i] = btn = new CGpioButton();
				aControl.Controls.Add(btn);
				location.X = offsetX + (i % 8) * gpSize.Width;
				location.Y = offsetY + (i / 8) * gpSize.Height;
				btn.Location = location;
				btn.Size = gpSize;
				btn.SetGpIn();
				btn.Number = i;
			}

			offsetY = 185;
			if (btnGpOut != null)
				GpButtonDispse(ref btnGpOut);
			btnGpOut = new CGpioButton[nGpOutCount];
			for (int i = 0; i < nGpOutCount; ++i)
			{
				CGpioButton btn;
				btnGpOut[i] = btn = new CGpioButton();
				aControl.Controls.Add(btn);
				location.X = offsetX + (i % 8) * gpSize.Width;
				location.Y = offsetY + (i / 8) * gpSize.Height;
				btn.Location = location;
				btn.Size = gpSize;
				btn.SetGpOut();
				btn.Number = i;
				btn.Click += new System.EventHandler(this.GpOut_Click);
			}

		}

		private void gpioTimer_Tick(object sender, EventArgs e)
		{
			// Polls inputs only while the GPIO tab (Tag 1) is selected, even though the timer runs
			// for the whole control group.
			if ((int)HwControlPages.SelectedTab.Tag == 0x01)
				DoGpioFunc();
		}
		private void GpOut_Click(object sender, EventArgs e)
		{
			CGpioButton o = (CGpioButton)sender;
			// Writes the output's shown level to its pin only when the button is selected.
			if (!bOnDevelop && o.Selected) ETKGpio_Write(o.PinId, (byte)(o.IsHigh() ? 1 : 0));
		}

		private void SetGpioInfo()
		{
			if (!bSupportGpio) return;
			// Built with the int constructor so both 32-entry pin tables exist before the driver
			// or the sample loop writes them.
			TETKGpioInfo tGpioInfo = new TETKGpioInfo(0);
			if (bOnDevelop)
			{
				// Sample layout: 16 inputs on even pins 0..30 and 16 outputs on odd pins 1..31.
				tGpioInfo.nGPONum = tGpioInfo.nGPINum = 16;
				for (int i = 0; i < tGpioInfo.nGPINum; ++i)
				{
					tGpioInfo.auGPIList[i] = (byte)(2 * i);
					tGpioInfo.auGPOList[i] = (byte)(2 * i + 1);
				}
			}
			else
			{
				ETKGpio_GetInfo(ref tGpioInfo);
			}
			// The button arrays are rebuilt first so each button can take the pin number at the
			// same index of the driver's list.
			SetGpCount(tabPageGPIO, tGpioInfo.nGPINum, tGpioInfo.nGPONum);
					
			for ( int i = 0; i < tGpioInfo.nGPINum; ++i )
			{
				btnGpIn[i].PinId=tGpioInfo.auGPIList[i];
			}
			for ( int i = 0; i < tGpioInfo.nGPONum; ++i )
			{
				btnGpOut[i].PinId=tGpioInfo.auGPOList[i];
			}
		}

		private void InitGpioPanel(Control aPanel)		// Inital GPIO Panel
		{
			// Two 198 by 31 px action labels at y 320: SELECT ALL at x 34 and CANCEL ALL SELECT
			// 286 px to its right.
			Point startLocation = new Point(34, 320);
			Size lblSize = new Size(198, 31);
			aPanel.Font = PanelFont;

			Label lblSel = new Label();
			lblSel.AutoSize = false;
			lblSel.Image = ETK_Demo.Properties.Resources.icon_2_n;
			lblSel.MouseDown += new MouseEventHandler(this.gpioSel_MouseDown);
			lblSel.MouseUp += new MouseEventHandler(this.gpioSel_MouseUp);
			lblSel.Click += new System.EventHandler(gpioSelAll_Click);
			lblSel.DoubleClick += new System.EventHandler(gpioSelAll_Click);
			lblSel.Location = startLocation;
			lblSel.Size = lblSize;
			lblSel.ForeColor = Color.FromArgb(0, 0x66, 0xff);
			lblSel.Cursor = Cursors.Hand;
			lblSel.Text = "SELECT ALL";
			lblSel.TextAlign = ContentAlignment.MiddleCenter;

			aPanel.Controls.Add(lblSel);
			lblSel = new Label();
			{
				lblSel.AutoSize = false;
				lblSel.Image = ETK_Demo.Properties.Resources.icon_2_n;
				lblSel.MouseDown += new MouseEventHandler(this.gpioSel_MouseDown);
				lblSel.MouseUp += new MouseEventHandler(this.gpioSel_MouseUp);
			
				lblSel.Click += new System.EventHandler(gpioCancel_Click);
				lblSel.DoubleClick += new System.EventHandler(gpioCancel_Click);
				startLocation.X += 286;
				lblSel.Location = startLocation;
				lblSel.Size = lblSize;
				lblSel.ForeColor = Color.FromArgb(0, 0x66, 0xff);
				lblSel.Cursor = Cursors.Hand;
				lblSel.Text = "CANCEL ALL SELECT";
				lblSel.TextAlign = ContentAlignment.MiddleCenter;
				aPanel.Controls.Add(lblSel);

				aPanel.Paint += new PaintEventHandler(this.GpioPanel_Paint);

				// timer for GPIO panel
				gpioTimer = new Timer();
				// Created disabled; SelectETKGroup enables it while the control group is shown,
				// and each tick then reads the inputs every 500 ms.
				gpioTimer.Interval = 500;
				gpioTimer.Enabled = false;
				gpioTimer.Tick += new EventHandler(this.gpioTimer_Tick);
			}
		}
		#endregion

		#region Monitor
		// Functions for panels of Monitor.
		private int CurrentMonitorIndex
		{
			get
			{
				// The page Tag, not its position, identifies the page: 0 watchdog, 1 voltage, 2
				// fan and temperature, 3 CPU and memory, 4 HDD, 5 S.M.A.R.T.
				return (int)MonitorPages.SelectedTab.Tag;
			}
		}
		private void DoMonitor()
		{
			// Only tags 1 to 3 are refreshed here; the watchdog page has its own timer and the two
			// disk pages reload when they become visible.
			switch (CurrentMonitorIndex)
			{
				case 0x01:
					if ( bSupportHwm ) SetVoltageInfo();
					break;
				case 0x02:
					if ( bSupportHwm ) SetFanTempInfo();
					break;
				case 0x03:
					SetCpuMemInfo();
					break;
				default:
					break;
			}
		}
		private void MonitorTimerHandler(object sender, EventArgs e)
		{
			DoMonitor();
		}

		/// <summary>
		/// Refreshes as soon as a page is selected instead of waiting up to 1.5 s for the next
		/// tick.
		/// </summary>
		private void MonitorPages_Selected(object sender, TabControlEventArgs e)
		{
			DoMonitor();
		}
		private void InitMonitorPanel(Control aControl)
		{
			TabControl monitorTabControl = MonitorPages = new TabControl();
			Point location = new Point(160, 80);
			Size size = new Size(548, 455);
			monitorTabControl.Location = location;
			monitorTabControl.Size = size;

			monitorTabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
			monitorTabControl.Font = TabControlFont;

			monitorTabControl.DrawItem +=
				new DrawItemEventHandler(this.tabControl_DrawItem);
			monitorTabControl.Selected += new TabControlEventHandler(MonitorPages_Selected);

			aControl.Controls.Add(monitorTabControl);
			if (bSupportWdt)
			{
				tabPageWdt = new TabPage("Watchdog Timer");     // WDT/ExtSmi TABPage
				monitorTabControl.TabPages.Add(tabPageWdt);
				tabPageWdt.BackColor = ETK_Color.FaceBlueColor;
				tabPageWdt.Tag = 0x00;
				InitWdtPanel(tabPageWdt);
			}
			// Tags are fixed per page type: voltage is 1 and fan/temperature 2 when present, and
			// the info pages always start at 3 whether or not the hardware monitor pages exist.
			int nCount = 0;
			// Hardware monitor
			if ( bSupportHwm )	
			{
				nCount = 1;
				tabPageVoltage = new TabPage("Voltage");     // Voltage TABPage
				monitorTabControl.TabPages.Add(tabPageVoltage);
				tabPageVoltage.BackColor = ETK_Color.FaceBlueColor;
				tabPageVoltage.Tag = nCount++;
				InitVoltagePanel(tabPageVoltage);

				tabPageFanTemperature = new TabPage("Fan/Temperature");     // Fan/Temperature TABPage
				monitorTabControl.TabPages.Add(tabPageFanTemperature);
				tabPageFanTemperature.BackColor = ETK_Color.FaceBlueColor;
				tabPageFanTemperature.Tag = nCount++;
				InitFanTemperaturePanel(tabPageFanTemperature);
			}
			// Info
			nCount=3;
			{
				tabPageCpuMem = new TabPage("CPU/Memory Info ");     // CPU/Memory TABPage
				monitorTabControl.TabPages.Add(tabPageCpuMem);
				tabPageCpuMem.BackColor = ETK_Color.FaceBlueColor;
				tabPageCpuMem.Tag = nCount++;
				InitCpuMemPanel(tabPageCpuMem);

				tabPageHddInfo = new TabPage("HDD Info");				// HDD info TabPage
				monitorTabControl.TabPages.Add(tabPageHddInfo);
				// The HDD and S.M.A.R.T. pages get the tab control's display size now, because
				// their list views size themselves from the page when built.
				tabPageHddInfo.ClientSize = monitorTabControl.DisplayRectangle.Size;
				tabPageHddInfo.BackColor = ETK_Color.FaceBlueColor;
				tabPageHddInfo.Tag = nCount++;
				InitHddInfoPanel(tabPageHddInfo);

				tabPageSmart = new TabPage("Drive S.M.A.R.T. Info");     // S.M.A.R.T. TabPage
				monitorTabControl.TabPages.Add(tabPageSmart);
				tabPageSmart.ClientSize = monitorTabControl.DisplayRectangle.Size;
				tabPageSmart.BackColor = ETK_Color.FaceBlueColor;
				tabPageSmart.Tag = nCount++;
				InitSmartPanel(tabPageSmart);
			}

			// Timer for updateing monitor
			if (monitorTimer == null)
			{
				monitorTimer = new Timer();
				monitorTimer.Tick += new EventHandler(this.MonitorTimerHandler);
			}
			// Enabled here, then switched off by SelectETKGroup when the first group is selected;
			// the interval is 1.5 s.
			monitorTimer.Enabled = true;
			monitorTimer.Interval = 1500;
		}

		#endregion

		#region Monitor->Watchdog&Ext SMI
		//Functions for panels of watchdog.
		void CreateStartMouseEvent(Label aLabel)
		{
			aLabel.Image = ETK_Demo.Properties.Resources.icon_3_n;
			aLabel.Text = "Start";
			aLabel.MouseDown += new MouseEventHandler(Start_MouseDown);
			aLabel.MouseUp += new MouseEventHandler(Start_MouseUp);
		}
		void CreateStopMouseEvent(Label aLabel)
		{
			aLabel.Image = ETK_Demo.Properties.Resources.icon_4_n;
			aLabel.Text = "Stop";
			aLabel.MouseDown += new MouseEventHandler(Stop_MouseDown);
			aLabel.MouseUp += new MouseEventHandler(Stop_MouseUp);
		}
		void Start_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_3_n;
		}

		void Start_MouseDown(object sender, MouseEventArgs e)
		{
			((Label) sender).Image = ETK_Demo.Properties.Resources.icon_3_d;
		}

		void Stop_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_4_n;
		}

		void Stop_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_4_d;
		}

		/// <summary>
		/// Only swaps which of the two labels is shown; no native call is made.
		/// </summary>
		void ExtSmiStart_Click(object sender, EventArgs e)
		{
			lblExtSmiStart.Visible = false;
			lblExtSmiStop.Visible = true;
		}

		void ExtSmiStop_Click(object sender, EventArgs e)
		{
			lblExtSmiStart.Visible = true;
			lblExtSmiStop.Visible = false;
		}

		/// <summary>
		/// Start and stop labels share one location and one of them is always hidden, so together
		/// they act as a single toggle button.
		/// </summary>
		private void InitExtSMIPanel(Control aControl)
		{
			Point location = new Point(203, 232);
			Size size = new Size(146, 58);
			Label label;
			lblExtSmiStart = label = new Label();
			label.AutoSize = false;
			CreateStartMouseEvent(label);

			label.Click += new System.EventHandler(ExtSmiStart_Click);
			label.DoubleClick += new System.EventHandler(ExtSmiStart_Click);
			label.Location = location;
			label.Size = size;
			label.TextAlign = ContentAlignment.MiddleCenter;
			aControl.Controls.Add(label);

			lblExtSmiStop = label = new Label();
			label.AutoSize = false;
			label.Visible = false;
			CreateStopMouseEvent(label);

			label.Click += new System.EventHandler(ExtSmiStop_Click);
			label.DoubleClick += new System.EventHandler(ExtSmiStop_Click);
			label.Location = location;
			label.Size = size;
			label.TextAlign = ContentAlignment.MiddleCenter;
			aControl.Controls.Add(label);
		}
		//-------------------------------------------------------------------
		private int TickToSecond(long nTick)
		{
			// Converts 100 ns ticks to whole seconds, rounding up any fraction of 0.1 s or more:
			// 2.1 s (21,000,000 ticks) gives 3, while 2.05 s gives 2. Integer division truncates
			// toward zero, so a small overrun such as -0.5 s gives 0.
			return (int)((nTick + 9000000) / 10000000);
		}
		private long SecondToTick(int nSecond)
		{
			// Inverse scale at 10,000,000 ticks per second, computed in long so 255 s, which needs
			// 2,550,000,000 ticks, does not overflow.
			return 10000000L * nSecond;
		}
		/// <summary>
		/// Asks the driver for the remaining seconds; if that call throws, and always in develop
		/// mode, the value is instead estimated from WdtEndTick and the current clock.
		/// </summary>
		private int CalculateWdtRemainderSec()
		{
			int nWdt;
			if (!bOnDevelop)
			{
				try
				{
					ETKWdt_GetTimer(out nWdt);
				}
				catch (Exception)
				{
					long tkNow = DateTime.Now.Ticks;
					nWdt = TickToSecond(WdtEndTick - tkNow);
				}
			}
			else
			{
				long tkNow = DateTime.Now.Ticks;
				nWdt = TickToSecond(WdtEndTick - tkNow);
			}
			return nWdt;
		}

		/// <summary>
		/// Range limits for the timeout box; WdtMaxSec matches the one-byte argument of
		/// ETKWdt_SetTimer.
		/// </summary>
		const Int32 WdtMaxSec = 255;
		const Int32 WdtBarWidth = 478;
		/// <summary>
		/// Timeout of the running countdown; it starts at 1 so WdtShowProgress never divides by
		/// zero before the first start.
		/// </summary>
		private Int32 mWdtTimeout = 1;
		void WdtShowProgress()
		{
			// Scales the remaining time to a 0..3 band: with a 255 s timeout and 100 s left,
			// 3*100/255 = 1. A full timer gives 3, which, like a negative value, leaves mLastLight
			// unchanged.
			int nWidth = WdtBarWidth * WdtRemainderSec / mWdtTimeout;
			int aLight = 3 * WdtRemainderSec / mWdtTimeout;
			if (aLight < 0 || aLight >= 3)
				return;
			if (mLastLight != aLight)
			{
				mLastLight = aLight;
			}
		}
		
		private void WdtPanel_Paint(object sender, PaintEventArgs e)
		{
			Control aControl = (Control)sender;
			int baseHeight = 175;
			Graphics g = e.Graphics;
			Font aFont = BigFont;

			// A 105 px gradient band from y 210 holds the range captions and the timeout box; the
			// picture is drawn over the top of the page at its own size.
			Rectangle rect = new Rectangle(3, 210, aControl.Width - 6, 105);
			LinearGradientBrush brush = new LinearGradientBrush(
				rect, ETK_Color.FaceGrayStartColor, ETK_Color.FaceGrayEndColor, LinearGradientMode.Vertical);
			g.FillRectangle(brush, rect);
			brush.Dispose();
			g.DrawImage(bmpWdt, 0, 0, bmpWdt.Width, bmpWdt.Height);

			PointF lb = new PointF(10, baseHeight - 30);
			aFont = PanelFont;

			lb.X = 50;
			lb.Y = 230;
			g.DrawString("Min:  1 sec", aFont, BlueTextBrush, lb);
			lb.X += baseHeight;
			g.DrawString("Max:  255 sec", aFont, BlueTextBrush, lb);
			lb.X += baseHeight;
			g.DrawString("Step:  1 sec", aFont, BlueTextBrush, lb);
			lb.X = 190;
			lb.Y = 275;
			g.DrawString("Timeout:", aFont, BlueTextBrush, lb);
			lb.X = 370;
			g.DrawString("sec", aFont, BlueTextBrush, lb);
		}

		private void Refresh_MouseUp(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_5_n;
		}

		private void Refresh_MouseDown(object sender, MouseEventArgs e)
		{
			((Label)sender).Image = ETK_Demo.Properties.Resources.icon_5_d;
		}

		private bool doWdtFunc()
		{
			int		nSec;
			bool ret;
			try
			{
				// Convert.ToInt16 throws on empty or non-numeric text, which the catch reports as
				// bad data, and the parsed value must then lie in 1..WdtMaxSec. On success the
				// countdown restarts from the full timeout: the remaining seconds, the poll timer
				// and the end tick are all reset.
				nSec = mWdtTimeout = Convert.ToInt16(edtWdtSec.Text);
				if (nSec <= 0 || nSec > WdtMaxSec)
				{
					MessageBox.Show("Timeout second over range", "Error",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				WdtRemainderSec = nSec;
				WdtTimer.Start();
				WdtEndTick = DateTime.Now.Ticks + SecondToTick(mWdtTimeout);
				WdtShowProgress();
				ret = true;
			}
			catch (Exception)
			{
				MessageBox.Show("Data is wrong!", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return ret; 
		}

		private void WdtStart_Click(object sender, EventArgs e)
		{
			MessageBox.Show("This function will cause reboot when time is up.", "Warning",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			if (!doWdtFunc()) return;		//avoid data error.
			lblWdtStart.Visible = false;
			lblWdtStop.Visible = lblRefresh.Visible = true;

			// Parsing as a byte cannot fail here, because doWdtFunc has already accepted the text
			// as a number from 1 to 255.
			byte bTimer=Convert.ToByte(edtWdtSec.Text, 10);

			// The timeout is set before the watchdog is started.
			if (!bOnDevelop)
			{
				ETKWdt_SetTimer(bTimer);
				ETKWdt_Start();
			}

			// The box stays locked while the watchdog runs, so a refresh rereads the same timeout.
			edtWdtSec.Enabled = false;
		}

		private void WdtStop_Click(object sender, EventArgs e)
		{
			lblWdtStart.Visible = true;
			lblWdtStop.Visible = lblRefresh.Visible = false;
			// The local countdown stops first and the last remaining time is kept for the display,
			// then the hardware watchdog is stopped.
			WdtTimer.Stop();
			WdtRemainderSec = CalculateWdtRemainderSec();
			if (!bOnDevelop) ETKWdt_Stop();

			edtWdtSec.Enabled = true;
		}

		private void WdtRefresh_Click(object sender, EventArgs e)
		{
			// Restarts the local countdown with the same timeout, then kicks the hardware
			// watchdog; a parse failure returns before the kick.
			if (!doWdtFunc()) return;
			if (!bOnDevelop) ETKWdt_Refresh();
		}
		private void NumEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.KeyChar = char.ToUpper(e.KeyChar);	// uppercase only
			// Digits and control keys only, so with MaxLength 3 the box holds at most 999, which
			// doWdtFunc rejects as above 255.
			e.Handled = !(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar));
		}

		void WdtTimerHandler(object sender, EventArgs e)
		{
			// Runs every 500 ms while a countdown is active and turns its own timer off once no
			// time remains.
			WdtRemainderSec = CalculateWdtRemainderSec();
			if (WdtRemainderSec <= 0)
			{
				WdtTimer.Enabled = false;
			}
			WdtShowProgress();
		}
		private void InitWdtPanel(Control aControl)		// Start control of WDT
		{
			// read bitmap
			Stream st = this.GetType().Assembly.GetManifestResourceStream("ETK_Demo.Resources.wdt.jpg");
			// A bitmap made from a stream needs that stream open, so a copy is kept before it closes.
			using (Bitmap bmpFromStream = new Bitmap(st)) bmpWdt = new Bitmap(bmpFromStream);
			st.Close();
						
			// Start sits at x 203; once the watchdog runs it is hidden and stop at x 113 and
			// refresh at x 289 appear on the same row.
			Point startPosition = new Point(203, 342);
			Size controlSize = new Size(146, 58);

			Label wdtTempLabel;
			lblWdtStart = wdtTempLabel = new Label();
			wdtTempLabel.AutoSize = false;
			CreateStartMouseEvent(wdtTempLabel);
			wdtTempLabel.Click += new System.EventHandler(WdtStart_Click);
			wdtTempLabel.DoubleClick += new System.EventHandler(WdtStart_Click);
			wdtTempLabel.Location = startPosition;
			wdtTempLabel.Size = controlSize;
			wdtTempLabel.Cursor = Cursors.Hand;
			wdtTempLabel.TextAlign = ContentAlignment.MiddleCenter;

			aControl.Controls.Add(wdtTempLabel);

			// Stop Button
			startPosition.X = 113;
			lblWdtStop = wdtTempLabel = new Label();
			wdtTempLabel.AutoSize = false;
			wdtTempLabel.Visible = false;

			CreateStopMouseEvent(wdtTempLabel);
			wdtTempLabel.Click += new System.EventHandler(WdtStop_Click);
			wdtTempLabel.DoubleClick += new System.EventHandler(WdtStop_Click);
			wdtTempLabel.Location = startPosition;
			wdtTempLabel.Size = controlSize;
			wdtTempLabel.Cursor = Cursors.Hand;
			wdtTempLabel.TextAlign = ContentAlignment.MiddleCenter;

			aControl.Controls.Add(wdtTempLabel);

			// Refresh Button
			startPosition.X = 289;
			Label wdtRefreshLabel;
			lblRefresh = wdtRefreshLabel = new Label();
			wdtRefreshLabel.Visible = false;
			wdtRefreshLabel.AutoSize = false;
			wdtRefreshLabel.Image = ETK_Demo.Properties.Resources.icon_5_n;
			wdtRefreshLabel.MouseDown += new MouseEventHandler(Refresh_MouseDown);
			wdtRefreshLabel.MouseUp += new MouseEventHandler(Refresh_MouseUp);

			wdtRefreshLabel.Click += new System.EventHandler(WdtRefresh_Click);
			wdtRefreshLabel.DoubleClick += new System.EventHandler(WdtRefresh_Click);
			wdtRefreshLabel.Location = startPosition;
			wdtRefreshLabel.Size = controlSize;
			wdtRefreshLabel.Cursor = Cursors.Hand;
			wdtRefreshLabel.Text = "Refresh";
			wdtRefreshLabel.TextAlign = ContentAlignment.MiddleCenter;

			aControl.Controls.Add(wdtRefreshLabel);

			// Timeout control
			startPosition = new Point(280, 275);
			controlSize = new Size(80, 10);
			TextBox wdtTextBox;
			wdtTextBox = edtWdtSec = new TextBox();
			wdtTextBox.Font = new Font("Arial", 11f, FontStyle.Regular, GraphicsUnit.Point);
			// Defaults to the 255 s maximum; digits only, at most three.
			wdtTextBox.Text = "255";
			wdtTextBox.MaxLength = 3;
			wdtTextBox.Location = startPosition;
			wdtTextBox.Size = controlSize;

			wdtTextBox.KeyPress += new KeyPressEventHandler(this.NumEdit_KeyPress);

			aControl.Controls.Add(wdtTextBox);

			aControl.Paint += new PaintEventHandler(this.WdtPanel_Paint);

			// timer for WDT panel
			WdtTimer = new Timer();
			WdtTimer.Interval = 500;
			WdtTimer.Enabled = false;
			WdtTimer.Tick += new EventHandler(this.WdtTimerHandler);
			
		}

		#endregion

		#region Information panels

		private TabControl InfoPages;
		private void InitInfoPanel(Control aMainControl)
		{
			TabControl infoTabControl = InfoPages = new TabControl();
			Point location = new Point(160, 80);
			Size size = new Size(548, 455);
			infoTabControl.Location = location;
			infoTabControl.Size = size;

			infoTabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
			infoTabControl.Font = TabControlFont;
			infoTabControl.ItemSize = new Size(150, 28);
			infoTabControl.SizeMode = TabSizeMode.Fixed;

			infoTabControl.DrawItem +=
				new DrawItemEventHandler(this.tabControl_DrawItem);

			aMainControl.Controls.Add(infoTabControl);

			TabPage tabPageAbout = new TabPage("About");     // About TabPage
			infoTabControl.TabPages.Add(tabPageAbout);
			tabPageAbout.BackColor = ETK_Color.FaceBlueColor;

			Control aControl = tabPageAbout;
			{
				Panel panel;
				location = new Point(0, 0);
				size = new Size(548, 425);
				aControl.Controls.Add(
					panel = new Panel());
				panel.Location = location;
				panel.Size = size;
				panel.BackColor = ETK_Color.FaceBlueColor;  // if not set, label's transparent would not work.
				
				Label l;

				Point lbLocation = new Point(5, 50);
				Size lbSize = new Size(547, 38);
				l = new Label();
				l.BackColor = Color.Transparent;
				l.ForeColor = Color.White;
				l.AutoSize = false;
				l.Location = lbLocation;
				l.Size = lbSize;
				Assembly asm = Assembly.GetExecutingAssembly();
				// Shows the executing assembly's version, not the driver's.
				l.Text = "SMART ETK Version: " + asm.GetName().Version.ToString();
				l.TextAlign = ContentAlignment.MiddleLeft;
				panel.Controls.Add(l);
				
				lbLocation.Y += 40;
				l = new Label();
				l.BackColor = Color.Transparent;
				l.ForeColor = Color.White;
				l.AutoSize = true;
				l.Location = lbLocation;
				l.Size = lbSize;
				l.Text = "Support OS: ";
				l.TextAlign = ContentAlignment.MiddleLeft;
				panel.Controls.Add(l);
				
				l = new Label();
				l.BackColor = Color.Transparent;
				l.ForeColor = Color.White;
				l.AutoSize = false;
				l.Location = new Point(lbLocation.X + 115, lbLocation.Y);
				l.Size = new Size(lbSize.Width, lbSize.Height + 40);
				string osStr = mOsIsWin32 ? "Windows XP\nWindows 7(The chipset needs be VX800 or later)" : "Ubuntu";
				l.Text = osStr;
				
				panel.Controls.Add(l);
				
				lbLocation.Y += 65;
				l = new Label();
				l.ForeColor = Color.White;
				l.BackColor = Color.Transparent;
				l.AutoSize = false;
				l.Location = lbLocation;
				l.Size = lbSize;
				l.Text = Properties.Resources.strReleaseDate;
				l.TextAlign = ContentAlignment.MiddleLeft;

				panel.Controls.Add(l);
				
				lbLocation.X = 1;
				lbLocation.Y += 70;
				lbSize.Height = 70;
				l = new Label();
				l.ForeColor = Color.White;
				l.BackColor = Color.Transparent;
				l.AutoSize = false;
				l.Location = lbLocation;
				l.Size = lbSize;
				l.Font = this.listFont;
				l.Text = Properties.Resources.strViaCopyright;
				l.TextAlign = ContentAlignment.MiddleCenter;

				panel.Controls.Add(l);
			}
		}
		#endregion

		#region Monitor -> Voltage
		
		private void InitVoltagePanel(Control aControl)
		{
			// Rows are listed in display order; SetVoltageInfo maps each row to its sensor bit.
			string[] strArrayItemName = {
				"+12V",
				"-12V",
				"VSB",
				"+5V",
				"+3.3V",
				"VBAT",
				"CPU VCore"
			};
			edtVoltageValues = new TextBox[strArrayItemName.Length];
			Point tempLocation = new Point(50, 40);
			Point tempLocation2 = new Point(tempLocation.X + 170, tempLocation.Y);
			Size tempSize = new Size(146, 38);
			Size tempSize2 = new Size(180, 38);
			for (int i = 0; i < strArrayItemName.Length; ++i)
			{
				Label templabel = new Label();
				templabel.AutoSize = false;
				templabel.Location = tempLocation;
				templabel.Size = tempSize;
				templabel.ForeColor = Color.White;
				templabel.TextAlign = ContentAlignment.MiddleRight;
				templabel.Text = strArrayItemName[i];
				aControl.Controls.Add(templabel);
				TextBox textbox;
				edtVoltageValues[i] = textbox = new TextBox();
				textbox.Location = tempLocation2;
				textbox.Size = tempSize2;
				textbox.ReadOnly = true;
				textbox.BackColor = Color.LightYellow;
				textbox.Text = "Not support";
				aControl.Controls.Add(textbox);
				tempLocation.Y += 50;
				tempLocation2.Y = tempLocation.Y;
			}
			Label label2 = new Label();
			label2.AutoSize = false;
			tempLocation.X = 10;
			// After the loop tempLocation.Y is one row past the last (40 + 7*50 = 390), so moving
			// up 20 puts the footnote at y 370.
			tempLocation.Y -= 20;
			label2.Location = tempLocation;
			tempSize.Width = 500;
			label2.Size = tempSize;
			label2.Font = this.listFont;
			label2.ForeColor = Color.White;
			label2.TextAlign = ContentAlignment.MiddleCenter;
			label2.Text = "'N/A' may mean this item is not supported, please check user guide.";
			aControl.Controls.Add(label2);
		}

		private void ShowVoltage(int nIndex, int nErr,
			double aValue)
		{
			// Text depends on the status: the not-supported code shows N/A, success shows the
			// value right-aligned in 12 characters with 4 decimals, such as 12.0000 V padded with
			// five leading spaces, and any other code asks to check the hardware.
			switch (nErr)
			{
				case ETK_E_FUNC_NOT_SUPPORT: 
					edtVoltageValues[nIndex].Text = "N/A";
					break;
				case ETK_S_OK:
					edtVoltageValues[nIndex].Text = String.Format("{0,12:f4} V", aValue);
					break;
				default:
					edtVoltageValues[nIndex].Text = "Please check H/W.";
					break;
			}
		}
		private void SetVoltageInfo()
		{
			Double[] Values = new Double[ETK_Volt.Max];
			// Display row i reads sensor bit tArrySelect[i]: row 0 (+12V) is bit 5, row 1 (-12V)
			// bit 6 and row 6 (CPU VCore) bit 0. Values is indexed by bit, not by row.
			int[] tArrySelect = new int[] { 5,6,2,4,3,1,0};	// GetParam is index, rely on the orders defined funciton.
			if (bOnDevelop)
			{
				Random r = new Random((int)DateTime.Now.Ticks);
				// Sample bases are indexed by sensor bit, so row 0 shows 11.5 plus a random
				// fraction below 1, and row 1 shows -12.5 plus such a fraction.
				double[] tVoltage = new double[ETK_Volt.Max] { 
					0.5, 
					2.3, 
					2.3, 
					2.3, 
					4.5, 
					11.5, 
					-12.5 };
				int j;
				for (int i = 0; i < ETK_Volt.Max; ++i)
				{
					j = tArrySelect[i];
					Values[j] = tVoltage[j] + r.NextDouble();
					ShowVoltage(i, ETK_S_OK, Values[j]);
				}
			}
			else
			{
				int i,j, nErr;
				for (i = 0; i < ETK_Volt.Max; ++i)
				{
					j = tArrySelect[i];
					// The bit number becomes a one-bit mask, so bit 5 is passed as 0x20. A failing
					// status is shown as text whatever value came back.
					nErr = ETKHwmVoltage_Get( (uint)(1<<j), out Values[j] );
					ShowVoltage(i, nErr, Values[j]);
				}
			}
		}
		#endregion

		#region Monitor-> Fan&Temperature
		private void InitFanTemperaturePanel(Control aControl)
		{
			string[] strArrayItemName = {
				"CPU Fan Speed",
				"System Fan Speed",
				"CPU Temperature",
				"System Temperature"
			};
			edtFanTemperatureValues = new TextBox[strArrayItemName.Length];
			// Rows sit 70 px apart from y 70, so the footnote lands at 70 + 4*70 - 20 = 330.
			Point tempLocation = new Point(50, 70);
			Point tempLocation2 = new Point(tempLocation.X + 210, tempLocation.Y);
			Size tempSize = new Size(200, 38);
			Size tempSize2 = new Size(180, 38);
			for (int i = 0; i < strArrayItemName.Length; ++i)
			{
				Label templabel = new Label();
				templabel.AutoSize = false;
				templabel.Location = tempLocation;
				templabel.Size = tempSize;
				templabel.ForeColor = Color.White;
				templabel.TextAlign = ContentAlignment.MiddleRight;
				templabel.Text = strArrayItemName[i];
				aControl.Controls.Add(templabel);
				TextBox textbox;
				edtFanTemperatureValues[i] = textbox = new TextBox();
				textbox.Location = tempLocation2;
				textbox.Size = tempSize2;
				textbox.ReadOnly = true;
				textbox.BackColor = Color.LightYellow;
				textbox.Text = "Not support";
				aControl.Controls.Add(textbox);
				tempLocation.Y += 70;
				tempLocation2.Y = tempLocation.Y;
			}

			Label label2 = new Label();
			label2.AutoSize = false;
			tempLocation.X = 10;
			tempLocation.Y -= 20;
			label2.Location = tempLocation;
			tempSize.Width = 500;
			label2.Size = tempSize;
			label2.Font = this.listFont;
			label2.ForeColor = Color.White;
			label2.TextAlign = ContentAlignment.MiddleCenter;
			label2.Text = "'N/A' may mean this item is not supported, please check user guide.";
			aControl.Controls.Add(label2);
		}

		private void ShowFanTemperature(int nIndex, int nErr,
			double aValue)
		{
			switch (nErr)
			{
				case ETK_E_FUNC_NOT_SUPPORT: edtFanTemperatureValues[nIndex].Text = "N/A"; break;
				case ETK_S_OK:
					// Indexes 0 and 1 are fans, shown as a plain number with RPM; 2 and 3 are
					// temperatures, shown with two decimals in a 6-character field.
					if (nIndex < 2)
						edtFanTemperatureValues[nIndex].Text = aValue.ToString() + " RPM";
					else
						edtFanTemperatureValues[nIndex].Text = String.Format("{0, 6:f2} °C", aValue);
					break;
				default:
					edtFanTemperatureValues[nIndex].Text = "Please check H/W.";
					break;
			}
		}
		private void SetFanTempInfo()
		{
			uint nCpuFanSpeed = 0, nSystemFanSpeed = 0;
			double dblCpuTemperature = 0, dblSystemTemperature = 0;
			if (bOnDevelop)
			{
				// Sample ranges: CPU fan 4523..4978 RPM, system fan 2123..2578 RPM, CPU
				// temperature from 57 to under 67 °C and system temperature from 37 to under 42
				// °C.
				Random r = new Random((int)DateTime.Now.Ticks);
				nCpuFanSpeed = (uint)(4523+ r.Next(456));
				ShowFanTemperature(0, ETK_S_OK, nCpuFanSpeed);

				nSystemFanSpeed = (uint)(2123 + r.Next(456));
				ShowFanTemperature(1, ETK_S_OK, nSystemFanSpeed);

				dblCpuTemperature = 57+ 10*r.NextDouble();
				ShowFanTemperature(2, ETK_S_OK, dblCpuTemperature);

				dblSystemTemperature = 37+ 5*r.NextDouble();
				ShowFanTemperature(3, ETK_S_OK, dblSystemTemperature);
			}
			else
			{
				int i;
				// Each reading is shown with its own status, so one unsupported sensor does not
				// hide the others.
				i = ETKHwmCpu_GetFanSpeed(out nCpuFanSpeed);
				ShowFanTemperature(0, i, nCpuFanSpeed);

				i = ETKHwmSystem_GetFanSpeed(out nSystemFanSpeed);
				ShowFanTemperature(1, i, nSystemFanSpeed);

				i = ETKHwmCpu_GetTemperature(out dblCpuTemperature);
				ShowFanTemperature(2, i, dblCpuTemperature);

				i = ETKHwmSystem_GetTemperature(out dblSystemTemperature);
				ShowFanTemperature(3, i, dblSystemTemperature);
			}
		}
		#endregion

		#region Monitor->Cpu&Memory

		private void InitCpuMemPanel(Control aControl)
		{
			// Value boxes start at x 125 (20 + 100 + 5) on rows 40 px apart.
			Size nameSize = new Size(100, 30);
			Size edtSize = new Size(345, 38);
			Point namePos = new Point(20, 30);
			Point edtPos = new Point(namePos.X + nameSize.Width + 5, namePos.Y);
			string[] itemArray = { "Name", "Package", "Speed", "Model", "Family", "Stepping" };
			edtCpuValues = new TextBox[itemArray.Length];
			Label[] lblCpuItem = new Label[itemArray.Length];

			// CPU Panel
			{
				GroupBox gBox = new GroupBox();
				gBox.Location = new Point(10, 10);
				gBox.Size = new Size(526, 200);
				gBox.ForeColor = Color.White;
				gBox.Text = "CPU";
				aControl.Controls.Add(gBox);
				for (int i = 0; i < itemArray.Length; ++i)
				{
					Label lblCpuInfo;
					lblCpuItem[i] = lblCpuInfo = new Label();
					lblCpuInfo.AutoSize = false;
					lblCpuInfo.Location = namePos;
					lblCpuInfo.Size = nameSize;
					lblCpuInfo.ForeColor = Color.White;
					lblCpuInfo.TextAlign = ContentAlignment.MiddleRight;
					lblCpuInfo.Text = itemArray[i];
					gBox.Controls.Add(lblCpuInfo);

					TextBox edtCpu;
					edtCpuValues[i] = edtCpu = new TextBox();
					edtCpu.Location = edtPos;
					edtCpu.Size = edtSize;
					edtCpu.ReadOnly = true;
					edtCpu.BackColor = Color.LightYellow;
					gBox.Controls.Add(edtCpu);

					namePos.Y += 40;
					edtPos.Y = namePos.Y;
				}
				// Speed and Model boxes are narrowed to 100 px, and Family and Stepping are moved
				// onto those two rows 160 px to the right, so the six items take four rows. For
				// example the Family label sits at x 125 + 160 = 285 on the Speed row.
				edtCpuValues[2].Width = edtCpuValues[3].Width = 100;
				lblCpuItem[4].Location = new Point(edtCpuValues[2].Left + 160, edtCpuValues[2].Top);
				lblCpuItem[5].Location = new Point(edtCpuValues[3].Left + 160, edtCpuValues[3].Top);
				edtCpuValues[4].Location = new Point(lblCpuItem[4].Right+5, edtCpuValues[2].Top);
				edtCpuValues[5].Location = new Point(lblCpuItem[5].Right + 5, edtCpuValues[3].Top);
				edtCpuValues[4].Width = edtCpuValues[5].Width = 80;

				Label lblMhz;
				lblMhz = new Label();
				lblMhz.AutoSize = false;
				// MHz follows the narrowed Speed box on the same row.
				lblMhz.Location = new Point(edtCpuValues[2].Right + 5, lblCpuItem[2].Top);
				lblMhz.Size = new Size(lblCpuItem[0].Width, lblCpuItem[0].Height);
				lblMhz.ForeColor = Color.White;
				lblMhz.Text = "MHz";
				gBox.Controls.Add(lblMhz);
			}

			{
			// Meomory Panel
				string[] strPhyMem = {
					"Physical Memory",
					"Available Physical Memory",
					"Virtual Memory",
					"Available Virtual Memory"
				};
				edtMemValues = new TextBox[strPhyMem.Length];
				GroupBox gBox = new GroupBox();
				gBox.Location = new Point(10, 220);
				gBox.Size = new Size(526, 192);
				gBox.Text = "Memory";
				gBox.ForeColor = Color.White;
				aControl.Controls.Add(gBox);
				namePos = new Point(70, 30);
				nameSize = new Size(250, 30);
				edtPos = new Point(namePos.X + nameSize.Width + 5, namePos.Y);
				edtSize = new Size(146, 38);
				for (int i = 0; i < strPhyMem.Length; ++i)
				{
					Label lblItem;
					lblItem = new Label();
					lblItem.AutoSize = false;
					lblItem.Location = namePos;
					lblItem.Size = nameSize;
					lblItem.ForeColor = Color.White;
					lblItem.TextAlign = ContentAlignment.MiddleRight;
					lblItem.Text = strPhyMem[i];
					gBox.Controls.Add(lblItem);

					TextBox edt;
					edtMemValues[i] = edt = new TextBox();
					edt.Location = edtPos;
					edt.Size = edtSize;
					edt.ReadOnly = true;
					edt.BackColor = Color.LightYellow;
					gBox.Controls.Add(edt);

					namePos.Y += 40;
					edtPos.Y = namePos.Y;
				}
			}
		}
		private void SetCpuMemInfo()
		{
			// Built with the int constructor so the name and package buffers exist before the
			// driver or the sample bytes fill them.
			TETKCpuInfo tCpuInfo = new TETKCpuInfo(0);
			TETKMemInfo tMemInfo = new TETKMemInfo();
			if (bOnDevelop)
			{
				Random r = new Random((int)DateTime.Now.Ticks);
				// Fixed sample bytes, each array ending in a zero byte that Name treats as the end
				// of the text.
				byte[] tArray = new byte[9] { 0x56, 0x49, 0x41, 0x20, 0x43, 0x37, 0x2D, 0x44, 0x00 };
				byte[] tArray2 = new byte[9] { 0x6E, 0x61, 0x6E, 0x6F, 0x42, 0x47, 0x41, 0x32, 0x00 };
				for (int i = 0; i < tArray.Length; ++i )
				{
					tCpuInfo._Name[i]=tArray[i];
				}
				for (int i = 0; i < tArray2.Length; ++i)
				{
					tCpuInfo._Package[i] = tArray2[i];
				}
				tCpuInfo.Speed = 1500;
				tCpuInfo.Model = 0x0D;
				tCpuInfo.Family = 0x06;
				tCpuInfo.Stepping = 0x0F;
				tMemInfo.TotalPhysical = 2097152;
				// Sample sizes are in KB: 2,097,152 total physical, with the available amount
				// reduced by 1024 times a random number below 456.
				tMemInfo.AvailablePhysical = (uint)(2097152-1024 * r.Next(456));
				tMemInfo.TotalVirtual = 10485760;
				tMemInfo.AvailableVirtual = (uint)(10485760-1024 * r.Next(456));
			}
			else
			{
				// Whatever the calls leave in the structures is shown; fields they do not set stay
				// zero.
				ETKCpu_GetInfo(ref tCpuInfo);
				ETKMem_GetInfo(ref tMemInfo);
			}
			edtCpuValues[0].Text = tCpuInfo.Name;
			edtCpuValues[1].Text = tCpuInfo.Package;
			// Speed has no decimals, Model and Stepping are in hex and Family in decimal; for
			// example a Model of 13 shows as D.
			edtCpuValues[2].Text = tCpuInfo.Speed.ToString("f0");
			edtCpuValues[3].Text = tCpuInfo.Model.ToString("X");
			edtCpuValues[4].Text = tCpuInfo.Family.ToString();
			edtCpuValues[5].Text = tCpuInfo.Stepping.ToString("X");

			// The 0,0 format groups thousands, so 2097152 shows as 2,097,152 KB, right-aligned in
			// 12 characters.
			edtMemValues[0].Text = String.Format("{0,12:0,0} KB", tMemInfo.TotalPhysical);
			edtMemValues[1].Text = String.Format("{0,12:0,0} KB", tMemInfo.AvailablePhysical);
			edtMemValues[2].Text = String.Format("{0,12:0,0} KB", tMemInfo.TotalVirtual);
			edtMemValues[3].Text = String.Format("{0,12:0,0} KB", tMemInfo.AvailableVirtual);
		}
		#endregion

		#region HddInfo

		private void InitHddInfoPanel(Control aControl)
		{
			lViewHddInfo = new ListView();
			lViewHddInfo.Location = new Point(8, 8);
			// Fills the page with an 8 px margin, which relies on InitMonitorPanel having sized
			// the page first.
			lViewHddInfo.Size = new Size(aControl.Width - 16, aControl.Height-16);
			lViewHddInfo.View = View.Details;
			lViewHddInfo.GridLines = true;
			lViewHddInfo.FullRowSelect = true;
			lViewHddInfo.Font = this.listFont;
			aControl.Controls.Add(lViewHddInfo);

			string[] titleHddInfo = { "Disk", "Size", "Available Size", "File System" };
			foreach (string title in titleHddInfo)
			{
				// Four equal columns, each a quarter of the list width less one pixel.
				lViewHddInfo.Columns.Add(title, lViewHddInfo.Width / 4 - 1);
			}
			// The list reloads every time the page becomes visible, not on the monitor timer.
			aControl.VisibleChanged += new EventHandler(lViewHddInfo_VisibleChanged);
		}
		private void SetHddInfo()
		{
			Int32 nMaxDisk = 0;
			TETKHddInfo[] aHddInfo;
			if (bOnDevelop)
			{
				nMaxDisk = 2;
				aHddInfo = new TETKHddInfo[nMaxDisk];
				Random r = new Random((int)DateTime.Now.Ticks);
				int[] FileSystemArray = { ETK_FileSystem.FAT32, ETK_FileSystem.FAT };
				byte[][] NameArray = new byte[][]{ new byte[7] {0x43, 0x3a, 0x20, 0x53, 0x79, 0x73, 0x00},
											// "C: Sys"
										    new byte[8] { 0x44, 0x3a, 0x20, 0x44, 0x41, 0x54, 0x41, 0x00 }};
											// "D: DATA"
				for (int i = 0; i < aHddInfo.Length; ++i)
				{
					aHddInfo[i] = new TETKHddInfo(0);
					// Sample totals are multiples of 10000 below 200000. The subtraction runs in
					// long, because uint minus int widens, so Math.Max clamps a negative result to
					// 0 before the cast back to uint.
					uint u = (uint)(r.Next(20) * 10000);
					aHddInfo[i].TotalSpace = u;
					aHddInfo[i].AvailableSpace = (uint)Math.Max(0, u - (r.Next(120) * 500));
					aHddInfo[i].FileSystem = FileSystemArray[i];
					for (int j = 0; j < NameArray[i].Length; ++j)
					{
						aHddInfo[i]._Name[j] = NameArray[i][j];
					}
				}
			}
			else
			{
				// Two steps: the count sizes a managed array, which the driver then fills in
				// place.
				ETKHddInfo_GetCount(out nMaxDisk);
				aHddInfo = new TETKHddInfo[nMaxDisk];

				ETKHddInfo_GetInfo(aHddInfo, nMaxDisk);
			}

			lViewHddInfo.Items.Clear();			//Need to clear list, if refresh Hdd info.
			for (int i = 0; i < aHddInfo.Length; ++i)
			{
				// Name decodes all 128 bytes, so the label can keep trailing zero characters.
				string label = aHddInfo[i].Name;
				ListViewItem lvi = new ListViewItem(label);
				lvi.SubItems.Add(aHddInfo[i].TotalSpace.ToString() + " MB");
				lvi.SubItems.Add(aHddInfo[i].AvailableSpace.ToString() + " MB");
				lvi.SubItems.Add(ETK_FileSystem.ToString(aHddInfo[i].FileSystem));
				lViewHddInfo.Items.Add(lvi);
			}
		}
		/// <summary>
		/// Fires on both show and hide; only showing reloads the list.
		/// </summary>
		private void lViewHddInfo_VisibleChanged(object sender, EventArgs e)
		{
			if (((Control)sender).Visible)
				SetHddInfo();
		}
		#endregion

		#region S.M.A.R.T.
		private void InitDriveInfo(Control aControl)
		{
			ListView lstvw;
			listviewDrive = lstvw = new ListView();
			lstvw.Location = new Point(8, 8);
			// The drive list is 80 px tall at the top of the page; InitSmartInfo places the
			// attribute list under it, so this must run first.
			lstvw.Size = new Size(aControl.Width - 16, 80);
			lstvw.View = View.Details;
			lstvw.Font = this.listFont;
			lstvw.GridLines = true;
			lstvw.FullRowSelect = true;
			lstvw.MultiSelect = false;
			// Selecting a row loads that disk's attributes into the lower list.
			lstvw.ItemSelectionChanged += 
				new ListViewItemSelectionChangedEventHandler(this.DiskInfo_ItemSelectionChanged);
			aControl.Controls.Add(lstvw);
			string[] strTable = new string[3]
			{ 
				"Drive", 
				"Serial", 
				"Size" 
			};
			// Column widths in pixels; -2 on the last column lets the ListView size it itself,
			// taking the remaining width.
			int[] nWidth = new int[3]
			{
				250,
				150,
				-2
			};
			for(int i = 0; i < strTable.Length; ++i )
			{
				lstvw.Columns.Add(strTable[i], nWidth[i]);
				lstvw.Cursor = Cursors.Hand;
			}
		}
		
		private void InitSmartInfo(Control aControl)
		{
			ListView lstvw;
			listviewSmart = lstvw = new ListView();
			// Starts 8 px below the drive list and stretches to 10 px above the page bottom.
			lstvw.Location = new Point(8, listviewDrive.Bottom+8);
			lstvw.Size = new Size(aControl.Width - 16, aControl.Height-lstvw.Top-10);
			lstvw.View = View.Details;
			lstvw.Font = this.listFont;
			lstvw.GridLines = true;
			lstvw.FullRowSelect = true;
			lstvw.MultiSelect = false;
			aControl.Controls.Add(lstvw);
			string[] strTable = new string[5]
			{ 
				"ID", 
				"Name", 
				"Value",
				"Threshold",
				"Worst"
			};
			int[] nWidth = new int[5]
			{
				40,
				250,
				70,
				100,
				-2
			};
			for(int i = 0; i < strTable.Length; ++i )
			{
				lstvw.Columns.Add(strTable[i], nWidth[i]);
			}
		}
		private void InitSmartPanel(Control aControl)			//The Layout of S.M.A.R.T. panel
		{
			InitDriveInfo(aControl);
			InitSmartInfo(aControl);
			aControl.VisibleChanged += new EventHandler(Smart_VisibleChanged);
		}

		/// <summary>
		/// Maps an attribute number to a display name. The numbers listed are not continuous, any
		/// number not listed, including 0, returns Unknown Attribute, and some numbers share a
		/// name, such as 0xc2 and 0xe7.
		/// </summary>
		string SmartIdToString(int nId)
		{
			string strSmartName;
			switch (nId)		//no idx<=0 
			{
				case 0x01:
					strSmartName = "Raw Read Error Rate";
					break;
				case 0x02:
					strSmartName = "Throughput Performance";
					break;
				case 0x03:
					strSmartName = "Spin Up Time";
					break;
				case 0x04:
					strSmartName = "Start/Stop Count";
					break;
				case 0x05:
					strSmartName = "Reallocated Sector Count";
					break;
				case 0x06:
					strSmartName = "Read Channel Margin";
					break;
				case 0x07:
					strSmartName = "Seek Error Rate";
					break;
				case 0x08:
					strSmartName = "Seek Time Performance";
					break;
				case 0x09:
					strSmartName = "Power On Hours";
					break;
				case 0x0a:
					strSmartName = "Spin Retry Count";
					break;
				case 0x0b:
					strSmartName = "Calibration Retry Count";
					break;
				case 0x0c:
					strSmartName = "Power Cycle Count";
					break;
				case 0x0d:
					strSmartName = "Read Soft Error Rate";
					break;
				case 0xbf:
					strSmartName = "G-Sense Error Rate";
					break;
				case 0xc0:
					strSmartName = "Power-Off Retract Count";
					break;
				case 0xc1:
					strSmartName = "Load Cycle Count";
					break;
				case 0xc2:
					strSmartName = "Temperature Celsius";
					break;
				case 0xc3:
					strSmartName = "Hardware ECC Recovered";
					break;
				case 0xc4:
					strSmartName = "Reallocated Event Count";
					break;
				case 0xc5:
					strSmartName = "Current Pending Sector";
					break;
				case 0xc6:
					strSmartName = "Offline Uncorrectable";
					break;
				case 0xc7:
					strSmartName = "UDMA CRC Error Count";
					break;
				case 0xc8:
					strSmartName = "Multi Zone Error Rate";
					break;
				case 0xc9:
					strSmartName = "Soft Read Error Rate";
					break;
				case 0xca:
					strSmartName = "TA Increase Count";
					break;
				case 0xcb:
					strSmartName = "Run Out Cancel";
					break;
				case 0xcc:
					strSmartName = "Shock Count Write Opern";
					break;
				case 0xcd:
					strSmartName = "Shock Rate Write Opern";
					break;
				case 0xce:
					strSmartName = "Flying Height";
					break;
				case 0xcf:
					strSmartName = "Spin High Current";
					break;
				case 0xd0:
					strSmartName = "Spin Buzz";
					break;
				case 0xd1:
					strSmartName = "Offline Seek Performnce";
					break;
				case 0xdc:
					strSmartName = "Disk Shift";
					break;
				case 0xdd:
					strSmartName = "G-Sense Error Rate";
					break;
				case 0xde:
					strSmartName = "Loaded Hours";
					break;
				case 0xdf:
					strSmartName = "Load Retry Count";
					break;
				case 0xe0:
					strSmartName = "Load Friction";
					break;
				case 0xe1:
					strSmartName = "Load Cycle Count";
					break;
				case 0xe2:
					strSmartName = "Load-in Time";
					break;
				case 0xe3:
					strSmartName = "Torque amplification count";
					break;
				case 0xe4:
					strSmartName = "Power-off Retract Count";
					break;
				case 0xe6:
					strSmartName = "Head Amplitude";
					break;
				case 0xe7:
					strSmartName = "Temperature Celsius";
					break;
				case 0xf0:
					strSmartName = "Head Flying Hours";
					break;
				case 0xfa:
					strSmartName = "Read Error Retry Rate";
					break;
				default:
					strSmartName = "Unknown Attribute";
					break;
			}
			return strSmartName;
		}
		/// <summary>
		/// Turns each record into five strings in the column order ID, Name, Value, Threshold,
		/// Worst; the ID is two hex digits, so 5 becomes 05. RawValue is not shown.
		/// </summary>
		private StringCollection[] SmartInfoToStrList(TETKSmartInfo[] aSmartInfo)
		{
			StringCollection[] strlstSmart = new StringCollection[aSmartInfo.Length];


			for (int i = 0; i < aSmartInfo.Length; ++i)
			{
				strlstSmart[i]=new StringCollection();
				strlstSmart[i].Add(aSmartInfo[i].AttributeID.ToString("X2"));
				strlstSmart[i].Add(SmartIdToString(aSmartInfo[i].AttributeID));
				strlstSmart[i].Add(aSmartInfo[i].AttributeValue.ToString());
				strlstSmart[i].Add(aSmartInfo[i].Threshold.ToString());
				strlstSmart[i].Add(aSmartInfo[i].WorstValue.ToString());
			}
			return strlstSmart;
		}

		/// <summary>
		/// Opens the disk, asks how many attributes it has, lets the driver fill an unmanaged
		/// buffer of Marshal.SizeOf times that count, copies each record out, and frees the buffer.
		/// Returns null when the disk handle is zero, which ShowSmartItem shows as an empty list;
		/// the handle is released in both cases.
		/// </summary>
		private StringCollection[] SetSmartItem(UInt32 nHddIndex)
		{
			IntPtr pHdd;
			ETKHdd_Initialize(nHddIndex, out pHdd);
			int nSmartCount = 0;
			StringCollection[] strlstSmart = null;
			if (IntPtr.Zero != pHdd)
			{
				ETKHdd_GetSmartAttrCount(pHdd, out nSmartCount);
				int nStructSize = Marshal.SizeOf(typeof(TETKSmartInfo));
				IntPtr pSmartInfo = Marshal.AllocCoTaskMem(nStructSize * nSmartCount);
				ETKHdd_GetSmartInfo(pHdd, pSmartInfo, nSmartCount);
				TETKSmartInfo[] aSmartInfo = new TETKSmartInfo[nSmartCount];
				for (int i = 0; i < nSmartCount; ++i)
				{
					// Entries are read at a fixed 12-byte stride: four single-byte fields at
					// offsets 0..3, then the 8-byte RawValue at offset 4. For example, entry 3
					// starts 36 bytes into the buffer. The address is summed in 64 bits so the
					// pointer is not cut on a 64-bit runtime.
					aSmartInfo[i] = (TETKSmartInfo)Marshal.PtrToStructure((IntPtr)((long)pSmartInfo + i * 12), typeof(TETKSmartInfo));
				}
				// Converted to strings before the buffer is freed.
				strlstSmart = SmartInfoToStrList(aSmartInfo);
				Marshal.FreeCoTaskMem(pSmartInfo);
			}
			ETKHdd_Uninitialize(out pHdd);
			return strlstSmart;
		}

		private StringCollection[] SetPseudoSmartItem(UInt32 nHddIndex)
		{
			// Sample data: five attributes whose ids depend on the disk, 2, 4, 6, 8, 10 for disk 0
			// and 3, 5, 7, 9, 11 for disk 1, with random bytes for the values.
			Random r = new Random();
			int nSmartCount = 5;
			TETKSmartInfo[] aSmartInfo = new TETKSmartInfo[nSmartCount];
			for (int i = 0; i < nSmartCount; ++i)
			{
				aSmartInfo[i] = new TETKSmartInfo();
				aSmartInfo[i].AttributeID = (byte)(2*(1+i) + nHddIndex);
				aSmartInfo[i].AttributeValue = (byte)r.Next(256);
				aSmartInfo[i].Threshold = (byte)r.Next(256);
				aSmartInfo[i].WorstValue = (byte)r.Next(256);
				aSmartInfo[i].RawValue = r.Next(16*1024);
			}
			return SmartInfoToStrList(aSmartInfo);
		}
		private void ShowSmartItem(UInt32 nHddIndex)
		{
			StringCollection[] strlstSmart=null;
			if (bOnDevelop) 
			{
				strlstSmart = SetPseudoSmartItem(nHddIndex);
			}
			else
			{
				strlstSmart = SetSmartItem(nHddIndex);
			}
			// Old rows are cleared before the null check, so a disk that cannot be opened leaves
			// the list empty.
			listviewSmart.Items.Clear();
			if (strlstSmart == null) 
				return;
			for (int i = 0; i < strlstSmart.Length; ++i)
			{
				StringCollection strClct = strlstSmart[i];
				ListViewItem lvi = new ListViewItem(strClct[0]);
				// Column 0 becomes the item text and the remaining strings become subitems in
				// order.
				for (int j = 1; j < strClct.Count; ++j)
				{
					lvi.SubItems.Add(strClct[j]);
				}
				listviewSmart.Items.Add(lvi);
			}
		}
		private void DiskInfo_ItemSelectionChanged(object sender, 
			ListViewItemSelectionChangedEventArgs e)
		{
			// Selection changes fire for the item losing selection as well as the one gaining it;
			// only the new one is loaded. The row index is used as the disk id, which holds
			// because SetSmartInfo adds rows in disk order.
			if (e.IsSelected)
			{
				int nIndex = e.ItemIndex;
				ShowSmartItem((uint)nIndex);
			}
		}

		private void Smart_VisibleChanged(object sender, EventArgs e)
		{
			// Reloads the drive list every time the page is shown.
			if (((Control)sender).Visible)
				SetSmartInfo();
		}
		private StringCollection[] SetPseudoDiskInfo()
		{
			// Also sets diskCount, which SetSmartInfo then uses to build the rows.
			diskCount = 2;
			string[,] aPseudoDiskInfo = new string[,]
			{ 
				{
					"ST3250620A",	
					"HD1782909", 
					"250GB" 
				},
				{
					"WD400B-00DKA0",
					"WMAH1010444", 
					"40GB" 
				}
			};
			StringCollection[] strlstDiskInfo = new StringCollection[diskCount];
			for (uint i = 0; i < diskCount; ++i)
			{
				strlstDiskInfo[i] = new StringCollection();
				strlstDiskInfo[i].Add(aPseudoDiskInfo[i, 0]);
				strlstDiskInfo[i].Add(aPseudoDiskInfo[i, 1]);
				strlstDiskInfo[i].Add(aPseudoDiskInfo[i, 2]);
			}
			return strlstDiskInfo;
		}
		private void SetSmartInfo()
		{
			TETKDiskInfo aDiskInfo= new TETKDiskInfo(0);

			StringCollection[] strlstDiskInfo = null;
			if (bOnDevelop)		// Get pseudo DiskInfo
			{
				strlstDiskInfo = SetPseudoDiskInfo();
			}
			else
			{
				// If the count call fails, the drive list is left as it was.
				Int32 retValue = ETKHdd_GetDiskCount(out diskCount);
				if (retValue != ETK_S_OK) return;
				strlstDiskInfo = new StringCollection[diskCount];
				IntPtr pHdd = IntPtr.Zero;
				for (uint i = 0; i < diskCount; ++i)
				{
					// Each disk gets its own open and close; aDiskInfo is reused across disks, and
					// a zero handle is shown as Unknown in all three columns.
					ETKHdd_Initialize(i, out pHdd);
					ETKHdd_GetDiskInfo(pHdd, ref(aDiskInfo));
					strlstDiskInfo[i] = new StringCollection();
					if (IntPtr.Zero == pHdd)
					{
						strlstDiskInfo[i].Add("Unknown");
						strlstDiskInfo[i].Add("Unknown");
						strlstDiskInfo[i].Add("Unknown");
					}
					else
					{
						strlstDiskInfo[i].Add(aDiskInfo.ModelNumber);
						strlstDiskInfo[i].Add(aDiskInfo.SerialNumber);
						strlstDiskInfo[i].Add(aDiskInfo.DiskSize.ToString() + " MB");
					}
					ETKHdd_Uninitialize(out pHdd);
				}
			}
			listviewDrive.Items.Clear();
			// The row count comes from diskCount, which both branches above set.
			for (int i = 0; i < diskCount; ++i)
			{
				StringCollection strClct = strlstDiskInfo[i];
				ListViewItem lvi = new ListViewItem(strClct[0]);
				for (int j = 1; j < strClct.Count; ++j)
				{
					lvi.SubItems.Add(strClct[j]);
				}
				listviewDrive.Items.Add(lvi);
			}
		}
		#endregion
		#region Flash
		private void InitFlashPortPanel(Control aMainControl)
		{
			// The flash group is one tab holding the BIOS details and the backup and flash
			// buttons; the whole tab control is disabled when flash is not supported.
			TabControl flashTabControl = FlashPages = new TabControl();
			Point location = new Point(160, 80);
			Size size = new Size(548, 455);
				flashTabControl.Location = location;
				flashTabControl.Size = size;

			flashTabControl.DrawMode = TabDrawMode.OwnerDrawFixed;
			flashTabControl.Font = TabControlFont;
			flashTabControl.ItemSize = new Size(150, 28);

			flashTabControl.DrawItem +=
				new DrawItemEventHandler(this.tabControl_DrawItem);

			aMainControl.Controls.Add(flashTabControl);

			TabPage tabPageFlashBios = new TabPage("Flash BIOS");     // Flash BIOS TabPage
			flashTabControl.TabPages.Add(tabPageFlashBios);
			tabPageFlashBios.BackColor = ETK_Color.FaceBlueColor;
			InitFlashBiosPage(tabPageFlashBios);

			flashTabControl.Enabled = bSuppoerFlashRom;
		}

		/// <summary>
		/// Opens a flash handle only to read the chip type into the caller's builder, using its
		/// capacity as the buffer size; any failure appends Unknown Type. The handle is closed only
		/// when the open succeeded.
		/// </summary>
		void GetFlashType(StringBuilder strFlashType)
		{
			Int32 retValue = 0;
			IntPtr ph;
			retValue=ETKFlash_Initialize(out ph);
			if (retValue != ETK_S_OK)
			{
				strFlashType.Append("Unknown Type");
				return;
			}
			retValue = ETKFlash_GetFlashType(ph, (uint)strFlashType.Capacity, strFlashType);
			if (retValue != ETK_S_OK) strFlashType.Append("Unknown Type");
			ETKFlash_Uninitialize(out ph);
			return;
		}

		/// <summary>
		/// Fills the six boxes in the order InitFlashBiosPage created them: id, date, sign-on,
		/// flash type, chipset, OEM sign-on. Each native string gets a fresh 1024-character
		/// builder, so no text carries over from the previous call.
		/// </summary>
		private void SetBiosInfo()
		{
			StringBuilder strTemp = new StringBuilder(1024);
			Int32 i = 0;
			if (bOnDevelop)
			{
				string[] StrGroup1 = new string[6] { 
					"6A7LBI2B", 
					"12/31/2009",
					"12/31/2009-VX800-6A7LBI2BC-00.000C-00", 
					"SST-49LF004B", 
					"VX800", 
					"Model:EPIA Demo BIOS revision: 1.00[012345678901234567890123456789]" 
				};		// The machine is original with this BIOS strings.
				string[] StrGroup2 = new string[6] { 
					"K1200101", 
					"09/09/10", 
					"63-0100-00999-00101111-090910-VX855", 
					"SST-49LF004B", 
					"VX855", 
					"Model:EPIA Demo BIOS ver: 1.00" 
				};		// The machine is original with this BIOS strings.
				Random r = new Random((int)DateTime.Now.Ticks);
				// Develop mode picks one of the two fixed sample sets at random.
				string[] strVar = r.NextDouble() > 0.5 ? StrGroup2 : StrGroup1;
				for (i = 0; i < lblListBiosInfo.Length; ++i)
				{
					lblListBiosInfo[i].Text = strVar[i];
				}
			}
			else
			{
				ETK_GetBiosId(1024, strTemp);
				lblListBiosInfo[i++].Text = strTemp.ToString();
				strTemp=new StringBuilder(1024);
				ETK_GetBiosDate(1024, strTemp);
				lblListBiosInfo[i++].Text = strTemp.ToString();
				strTemp=new StringBuilder(1024);
				ETK_GetBiosSignon(1024, strTemp);
				lblListBiosInfo[i++].Text = strTemp.ToString();
				strTemp=new StringBuilder(1024);
				// The flash type is queried only when flash is supported; otherwise the box reads
				// Unsupported.
				if (bSuppoerFlashRom)
					GetFlashType(strTemp);
				else
				{
					strTemp.Length = 0;
					strTemp.Append("Unsupported");
				}
				lblListBiosInfo[i++].Text = strTemp.ToString();
				strTemp=new StringBuilder(1024);
				ETK_GetChipsetName(1024, strTemp);
				lblListBiosInfo[i++].Text = strTemp.ToString();
				strTemp=new StringBuilder(1024);
				ETK_GetOEMSignon(1024, strTemp);
				lblListBiosInfo[i++].Text = strTemp.ToString();
			}
		}
		private void InitFlashBiosPage(Control aControl)
		{
			int baseHeight = 10;
			Point position = new Point(15, baseHeight);
			Size lblSize = new Size(120, 30);
			Point position2 = new Point(position.X + lblSize.Width + 10, baseHeight);
			Size lblSize2 = new Size(375, 30);
			string[] lblStrList = new string[6] { 
				"BIOS ID", 
				"BIOS Date", 
				"BIOS Signon", 
				"Flash Type", 
				"Chipset", 
				"OEM Signon" 
			};
			lblListBiosInfo = new TextBox[lblStrList.Length];
			int i = 0;
			foreach (string lblStr in lblStrList)
			{
				Label lbl;
				lbl = new Label();
				lbl.BackColor = Color.Transparent;
				lbl.ForeColor = Color.White;
				lbl.AutoSize = false;
				lbl.Location = position;
				lbl.Size = lblSize;
				lbl.Text = lblStr;
				lbl.TextAlign = ContentAlignment.MiddleLeft;
				aControl.Controls.Add(lbl);
				lblListBiosInfo[i++] = new TextBox();
				lblListBiosInfo[i-1].BackColor = Color.LightYellow;
				lblListBiosInfo[i-1].ForeColor = Color.Black;
				lblListBiosInfo[i-1].AutoSize = false;
				lblListBiosInfo[i-1].Location = position2;
				lblListBiosInfo[i-1].Size = lblSize2;
				lblListBiosInfo[i-1].BorderStyle = BorderStyle.Fixed3D;
				lblListBiosInfo[i-1].ReadOnly = true;
				aControl.Controls.Add(lblListBiosInfo[i-1]);
				position.Y += 40;
				position2.Y += 40;
			}
			// Called once, after the six boxes exist; the BIOS details are not refreshed later.
			SetBiosInfo();
			Label lblFlashFileLoc = new Label();
			lblFlashFileLoc.BackColor = Color.Transparent;
			lblFlashFileLoc.ForeColor = Color.White;
			lblFlashFileLoc.AutoSize = false;
			lblFlashFileLoc.Location = position;
			lblFlashFileLoc.Size = lblSize2;
			lblFlashFileLoc.Text = "Path of BIOS file to flash";
			lblFlashFileLoc.TextAlign = ContentAlignment.MiddleLeft;
			aControl.Controls.Add(lblFlashFileLoc);
			position.Y += 30;

			edtFlashFileName = new TextBox();
			edtFlashFileName.BackColor = Color.LightYellow;
			edtFlashFileName.ForeColor = Color.Black;
			edtFlashFileName.AutoSize = false;
			edtFlashFileName.Location = position;
			edtFlashFileName.Size = lblSize2;
			edtFlashFileName.BorderStyle = BorderStyle.Fixed3D;
			aControl.Controls.Add(edtFlashFileName);

			S7Button aButton = new S7Button();
			position2.X = position.X + lblFlashFileLoc.Width + 20;
			position2.Y = position.Y - 5;
			aButton.Location = position2;
			aButton.Size = new Size(100, 40);
			aButton.Text = "Browse";
			aButton.Cursor = Cursors.Hand;
			aButton.Click += new EventHandler(BrowseFlashRom_Click);
			aControl.Controls.Add(aButton);
			position.X += 30;
			position.Y += 50;
			lblSize = new Size(150, 40);

			btnFlashBios = aButton = new S7Button();
			aButton.Location = position;
			aButton.Size = lblSize;
			aButton.Text = "Flash BIOS";
			aButton.Cursor = Cursors.Hand;
			// Starts disabled and is enabled by BrowseFlashRom_Click once a file has been chosen.
			aButton.Enabled = false;
			aButton.Click += new EventHandler(FlashBios_Click);
			aControl.Controls.Add(aButton);

			// Backup BIOS is right-aligned 30 px inside the right edge of the info boxes.
			position.X = lblListBiosInfo[0].Right - lblSize.Width-30;
			aButton = new S7Button();
			aButton.Location = position;
			aButton.Size = lblSize;
			aButton.Text = "Backup BIOS";
			aButton.Cursor = Cursors.Hand;
			aButton.Click += new EventHandler(BackupBios_Click);
			aControl.Controls.Add(aButton);
			position.X = 15;
			position.Y += 40;

			Label lb;
			lb = new Label();
			lb.BackColor = Color.Transparent;
			lb.ForeColor = Color.White;
			lb.AutoSize = false;
			lb.Font = this.listFont;
			lb.Location = position;
			lb.Size = new Size(500, 40);
			lb.Text = "Once the flash BIOS button is pressed, the flash process can not be stopped.";
			lb.TextAlign = ContentAlignment.MiddleLeft;
			aControl.Controls.Add(lb);

			flashTimer = new Timer();
			// A single short tick defers the chosen job, so the button's click handler returns
			// before the long, blocking backup or flash starts.
			flashTimer.Interval = 200;
			flashTimer.Enabled = false;
			flashTimer.Tick += new EventHandler(flashTimer_Tick);			
		}

		void BrowseFlashRom_Click(object sender, EventArgs e)
		{
			// A cancelled dialog leaves FileName empty, which returns without changing the current
			// choice.
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "ROM file(*.bin; *.rom)|*.bin;*.rom";
			dlg.ShowDialog();
			if (dlg.FileName == "")
				return;
			edtFlashFileName.Text = strFlashFileName = dlg.FileName;
			btnFlashBios.Enabled = true;
		}

		void flashTimer_Tick(object sender, EventArgs e)
		{
			// The job runs on the UI thread with a wait cursor, and the timer is turned off only
			// after it returns, which keeps both click handlers from queuing a second job in the
			// meantime.
			this.Cursor = Cursors.WaitCursor;
			switch (mFlashAction)
			{
				case FlashAction.BackupRom: BackupBios(strBackupFileName); break;
				case FlashAction.FlashRom: FlashBios(strFlashFileName); break;
			}
			this.Cursor = Cursors.Arrow;
			flashTimer.Enabled = false;
		}
		void ShowErrorMessage(string aStr)
		{
			MessageBox.Show(aStr, "Error",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		private void BackupBios(String strFilename)
		{
			// Clears the pending action first, so a later tick does nothing unless a new job is
			// queued.
			mFlashAction = FlashAction.None;
			bool bSucceed = true;
			if (bOnDevelop) 
			{
				Thread.Sleep(3000);
			}
			else
			{
				int nErr = 0;
				IntPtr ph;
				// If the open fails it returns without the success box and without uninitializing,
				// since no handle was obtained. Otherwise it reads the whole ROM, saves it to the
				// chosen file, and always releases the handle.
				nErr = ETKFlash_Initialize(out ph);
				if (nErr != ETK_S_OK)
				{
					ShowErrorMessage("Initial Flash fail");
					bSucceed = false;
					return;
				}
				nErr = ETKFlash_ReadFromROM(ph);
				if (nErr != ETK_S_OK)
				{
					ShowErrorMessage("Read ROM data is fail");
					bSucceed = false;
				}
				else
				{
					nErr = ETKFlash_SaveToFile(ph, strFilename);
					if (nErr != ETK_S_OK)
					{
						ShowErrorMessage("Save to ROM file is fail");
						bSucceed = false;
					}
				}
				ETKFlash_Uninitialize(out ph);
			}
			if (bSucceed)
				MessageBox.Show("Successfully!", "Backup BIOS",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		void BackupBios_Click(object sender, EventArgs e)
		{
			// Ignored while a job is already queued or running.
			if (flashTimer.Enabled)
				return;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "ROM file(*.bin; *.rom)|*.bin;*.rom";
			dlg.ShowDialog();
			if (dlg.FileName == "")
				return;
			strBackupFileName = dlg.FileName;
			mFlashAction = FlashAction.BackupRom;
			flashTimer.Enabled = true;			
		}
		private bool FlashDialog_MatchId()
		{
			// The matching-ID prompt defaults to Yes; the mismatch prompt below uses an error icon
			// and defaults to No.
			return DialogResult.Yes == MessageBox.Show("Would you like to flash BIOS now?\n" +
				"We recommend you strongly to backup current BIOS before flashing.", 
				"Flash BIOS", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
		}
		private bool FlashDialog_NotMatchId()
		{
			return DialogResult.Yes == MessageBox.Show("Warning! The model ID of BIOS image file is incorrect.\n" +
				"Would you like to flash BIOS now?\n" +
				"We recommend you strongly to backup current BIOS before flashing.",
				"Flash BIOS", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
		}
		private bool FlashDialog_Reboot()
		{
			return DialogResult.Yes == MessageBox.Show("Succeed in flash BIOS.\n" +
				"Would you like to restart system to take effect?",
				"Flash BIOS", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}
		private void EtkReboot()
		{
			// Asks WMI for the operating-system instances and calls Reboot on each, with
			// privileges enabled because rebooting needs the shutdown privilege.
			ManagementClass mgmtClass = new ManagementClass("Win32_OperatingSystem");
			mgmtClass.Scope.Options.EnablePrivileges = true;
			foreach (ManagementObject mo in mgmtClass.GetInstances())
			{
				mo.InvokeMethod("Reboot", null, null);
			}
			mgmtClass.Dispose();
		}

		/// <summary>
		/// Gets the sector count, writes sectors 1..n in order with a 50 ms pause after each, and
		/// clears CMOS only when every write succeeded; 8 sectors, for example, add at least 400 ms
		/// of pauses. The first failure stops the loop and reports the zero-based index, one less
		/// than the sector number that was sent.
		/// </summary>
		private bool WriteToFlashRom(IntPtr hFlash)
		{
			int ret = 0;
			UInt32 nSectorCount = 0;
			ret = ETKFlash_GetSectorCount(hFlash, out nSectorCount);
			if (ret != ETK_S_OK)
			{
				ShowErrorMessage("Cannot get flash sector count");
				return false;
			}
			for ( uint i = 0; i < nSectorCount; ++i )
			{
				ret = ETKFlash_WriteSector(hFlash, i + 1);
				if (ret != ETK_S_OK)
				{
					ShowErrorMessage("Fail to write sector " + i.ToString());
					return false;
				}
				Thread.Sleep(50);		//division 100ms may be good
			}
			ETKFlash_ClearCMOS(hFlash);
			return true;
		}

		private void FlashBios(String strFilename)
		{
			// Develop mode shows one of the two prompts at random and waits 3 s after a Yes.
			// Otherwise it loads the file, checks its ID, asks the user, and writes sectors only
			// after a Yes.
			mFlashAction = FlashAction.None;
			bool bSucceed = true;
			if (bOnDevelop)
			{
				Random r = new Random((int)DateTime.Now.Ticks);
				bSucceed = r.NextDouble() > 0.5 ? FlashDialog_MatchId() : FlashDialog_NotMatchId();
				if (bSucceed) Thread.Sleep(3000);
			}
			else
			{
				int nErr = 0;
				IntPtr ph;
				nErr = ETKFlash_Initialize(out ph);
				if (nErr != ETK_S_OK)
				{
					ShowErrorMessage("Initial Flash fail");
					return;
				}
				nErr = ETKFlash_LoadFromFile(ph, strFilename);
				if (nErr != ETK_S_OK)
				{
					ShowErrorMessage("Load from ROM file is fail");
					bSucceed = false;
				}
				else
				{
					// ETK_S_OK from verify means the image ID matches, so the dialog defaults
					// to Yes. Otherwise the warning dialog defaults to No.
					bSucceed = ETKFlash_VerifyRomFile(ph)==ETK_S_OK ?
						FlashDialog_MatchId() : FlashDialog_NotMatchId();
					if (bSucceed) bSucceed=WriteToFlashRom(ph);
				}
				ETKFlash_Uninitialize(out ph);
			}
			// On success with consent, the form closes first, which releases the driver through
			// FormClosed, and then the reboot is requested.
			if (bSucceed && FlashDialog_Reboot())
			{
				this.Close();
				EtkReboot();
			}
		}

		void FlashBios_Click(object sender, EventArgs e)
		{
			if (flashTimer.Enabled)
				return;
			// Uses strFlashFileName, which is set before this button is enabled.
			mFlashAction = FlashAction.FlashRom;
			flashTimer.Enabled = true;
		}

		#endregion

		#region Public/Protected 函数

		//---------------------------------------------------------------
		protected void TabPagePaint(Graphics g, TabControl aTabControl, int nIndex, Color startColor, Color endColor)
		{
			// Draws one tab header: the whole rect is filled with endColor, then the upper half is
			// filled with a vertical gradient inside a path with 1 px rounded top corners, and the
			// caption is centred on top, white for the selected tab and black otherwise.
			TabPage aTabPage=aTabControl.TabPages[nIndex];

			int offSet = 1;
			Rectangle rect = aTabControl.GetTabRect(nIndex);
			GraphicsPath path = new GraphicsPath();
			int nLeft = rect.X + 0;
			int nLt	  = rect.X + offSet;
			int nRt   = rect.X + rect.Width - offSet;
			int nRight= rect.X + rect.Width;
			int nTop  = rect.Y + 0;
			int nTt   = rect.Y + offSet;
			// The path ends at the vertical middle, so only the upper half of the header gets the
			// gradient.
			int nMid  = rect.Y + (rect.Height / 2);

			path.AddLine(nLt, nTop, nRt, nTop);
			path.AddArc( nRt, nTop, offSet, offSet, 270, 90 );
			path.AddLine(nRight, nTt, nRight, nMid);
			path.AddLine(nRight, nMid, nLeft, nMid);
			path.AddLine(nLeft, nMid, nLeft, nTt);
			path.AddArc( nLeft, nTop, offSet, offSet, 180, 90);
			path.CloseFigure();
			using (Brush fb = new SolidBrush(endColor))
			{
				g.FillRectangle(fb, rect);
			}

			LinearGradientBrush gradientBrush = new LinearGradientBrush(
				rect, startColor, endColor, LinearGradientMode.Vertical);
			g.FillPath(gradientBrush, path);
			gradientBrush.Dispose();
			path.Dispose();

			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			g.DrawString(aTabPage.Text, aTabControl.Font, aTabControl.SelectedIndex == nIndex ? 
				Brushes.White : Brushes.Black, rect, fmt);
		}
		private void tabControl_DrawItem(object sender, DrawItemEventArgs e)
		{
			TabControl aTabControl = (TabControl)sender;
			Graphics g = e.Graphics;
			//---------------
			Color startColor, endColor;
			// Exact equality with Selected picks the light blue scheme; any other state uses the
			// grey one.
			if (e.State == DrawItemState.Selected)
			{
				startColor = Color.LightBlue;
				endColor = ETK_Color.FaceBlueColor;
			}
			else
			{
				startColor = ETK_Color.FaceGrayStartColor;
				endColor = Color.DarkGray;
			}

			// Draw border
			Rectangle aRect = aTabControl.DisplayRectangle;
			// Redraws a border 2 px outside the page area in the face colour each time a header is
			// drawn.
			aRect.Inflate(2, 2);
			Pen pen = new Pen(ETK_Color.FaceBlueColor);
			g.DrawRectangle(pen, aRect);
			pen.Dispose();

			//Draw string.
			TabPagePaint(g, aTabControl, e.Index, startColor, endColor);
		}
		#endregion

		#region Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblBoard = new System.Windows.Forms.Label();
			this.lblModelName = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblBoard
			// 
			this.lblBoard.BackColor = System.Drawing.Color.Transparent;
			this.lblBoard.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblBoard.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblBoard.Location = new System.Drawing.Point(12, 132);
			this.lblBoard.Name = "lblBoard";
			this.lblBoard.Size = new System.Drawing.Size(128, 33);
			this.lblBoard.TabIndex = 1;
			this.lblBoard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblModelName
			// 
			this.lblModelName.BackColor = System.Drawing.Color.Transparent;
			this.lblModelName.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblModelName.Location = new System.Drawing.Point(12, 92);
			this.lblModelName.Name = "lblModelName";
			this.lblModelName.Size = new System.Drawing.Size(128, 33);
			this.lblModelName.TabIndex = 2;
			this.lblModelName.Text = "Model Name";
			this.lblModelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Form1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ETK_Demo.Properties.Resources.back_head;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(716, 537);
			this.Controls.Add(this.lblModelName);
			this.Controls.Add(this.lblBoard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SMART ETK Demo";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			this.ResumeLayout(false);

		}
		#endregion
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblSubmit;
		private System.Windows.Forms.Label lblBoard;
		private System.Windows.Forms.Label lblModelName;

	} //end class Form1
} //end namespace
