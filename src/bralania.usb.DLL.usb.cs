/*
 * Drives boards over libusb0 from a Windows host. It binds C runtime, Win32 and libusb0 entry
 * points and wraps many of them in small helpers that turn a nonzero Win32 result into 0 and
 * failure into -1. A bralania_main block is addressed as raw int and byte offsets: int slot 26
 * holds the connection state, slots 441 to 444 hold thread handles, and nearby slots hold boot
 * options and memory-test settings. Thread procedures receive that block, or a small int argument
 * block, as void* and poll the state to decide when to stop. Device work always walks 32 slots,
 * skips invalid ones and binds each slot to the calling thread before any USB request. ELF loaders
 * read and cache headers on demand until bralania_elf_close frees them, and getval reads a linked
 * list of named defines that stays in use until freeRoot releases it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
  /// <summary>
  /// Imports use the Cdecl convention for the C runtime and libusb0 and StdCall for the Win32
  /// system DLLs. Security stack walks are suppressed on every import, so each call goes straight
  /// to native code.
  /// </summary>
  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int fclose(_iobuf* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* getenv(sbyte* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint strtoul(sbyte* p0, sbyte** p1, int p2);

  [DllImport("msvcrt.dll", EntryPoint = "strrchr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* crt_strrchr(sbyte* p0, int p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern _iobuf* fopen(sbyte* p0, sbyte* p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* strtok(sbyte* p0, sbyte* p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* fgets(sbyte* p0, int p1, _iobuf* p2);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

  [DllImport("msvcrt.dll", EntryPoint = "strchr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* crt_strchr(sbyte* p0, int p1);

  [DllImport("msvcrt.dll", EntryPoint = "strstr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* crt_strstr(sbyte* p0, sbyte* p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int strncmp(sbyte* p0, sbyte* p1, uint p2);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int _strnicmp(sbyte* p0, sbyte* p1, uint p2);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int feof(_iobuf* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern long _time64(long* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int fseek(_iobuf* p0, int p1, int p2);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int islower(int p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint GetModuleFileNameA(HINSTANCE__* p0, sbyte* p1, uint p2);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int toupper(int p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint fwrite(void* p0, uint p1, uint p2, _iobuf* p3);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void srand(uint p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int SetCurrentDirectoryA(sbyte* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int rand();

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint fread(void* p0, uint p1, uint p2, _iobuf* p3);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int TerminateThread(void* p0, uint p1);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint WaitForSingleObject(void* p0, uint p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* malloc(uint p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void free(void* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int CloseHandle(void* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int ReleaseMutex(void* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint GetCurrentThreadId();

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int ftell(_iobuf* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* CreateEventW(_SECURITY_ATTRIBUTES* p0, int p1, int p2, char* p3);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern HINSTANCE__* LoadLibraryA(sbyte* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int ResetEvent(void* p0);

  /// <summary>
  /// _sleep from the C runtime is what BRALANIA_Sleep uses, while CalculateTime calls the kernel32
  /// Sleep below directly; both take milliseconds.
  /// </summary>
  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void _sleep(uint p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int SetEvent(void* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int FreeLibrary(HINSTANCE__* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* CreateMutexW(_SECURITY_ATTRIBUTES* p0, int p1, char* p2);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* CreateFileA(sbyte* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

  /// <summary>
  /// CalculateTime divides clock() ticks by 1000.0, which matches the millisecond tick rate of the
  /// msvcrt clock.
  /// </summary>
  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int clock();

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void Sleep(uint p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int fgetc(_iobuf* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int fputc(int p0, _iobuf* p1);

  /// <summary>
  /// The libusb0 imports from here on take usb_dev_handle pointers that usb_open returns;
  /// BRALANIA_USB_Deconfigure releases interface 0 and then closes such a handle.
  /// </summary>
  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* usb_strerror();

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_control_msg(usb_dev_handle* p0, int p1, int p2, int p3, int p4, sbyte* p5, int p6, int p7);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_bulk_read(usb_dev_handle* p0, int p1, sbyte* p2, int p3, int p4);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern usb_bus* usb_get_busses();

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_find_devices();

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_close(usb_dev_handle* p0);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_get_string_simple(usb_dev_handle* p0, int p1, sbyte* p2, uint p3);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_clear_halt(usb_dev_handle* p0, uint p1);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_claim_interface(usb_dev_handle* p0, int p1);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_set_configuration(usb_dev_handle* p0, int p1);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_bulk_write(usb_dev_handle* p0, int p1, sbyte* p2, int p3, int p4);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern usb_dev_handle* usb_open(usb_device* p0);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_find_busses();

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void usb_set_debug(int p0);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_release_interface(usb_dev_handle* p0, int p1);

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void usb_init();

  [DllImport("libusb0.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int usb_get_string(usb_dev_handle* p0, int p1, int p2, sbyte* p3, uint p4);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int GetVolumeInformationW(char* p0, char* p1, uint p2, uint* p3, uint* p4, uint* p5, char* p6, uint p7);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern tm* _localtime64(long* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int system(sbyte* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern sbyte* _strlwr(sbyte* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int atoi(sbyte* p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int fputs(sbyte* p0, _iobuf* p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int isspace(int p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* @new(uint p0);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void exit(int p0);

  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern HMENU__* GetSystemMenu(HWND__* p0, int p1);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern char* wcstok(char* p0, char* p1);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int CancelIo(void* p0);

  [DllImport("shell32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern HINSTANCE__* ShellExecuteW(HWND__* p0, char* p1, char* p2, char* p3, char* p4, int p5);

  [DllImport("version.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int GetFileVersionInfoA(sbyte* p0, uint p1, uint p2, void* p3);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void delete(void* p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int AttachConsole(uint p0);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int WritePrivateProfileStringW(char* p0, char* p1, char* p2, char* p3);

  [DllImport("msvcrt.dll", EntryPoint = "wcsrchr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern char* crt_wcsrchr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

  [DllImport("version.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int VerQueryValueW(void* p0, char* p1, void** p2, uint* p3);

  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int AppendMenuW(HMENU__* p0, uint p1, uint p2, char* p3);

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int wcstol(char* p0, char** p1, int p2);

  [DllImport("version.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint GetFileVersionInfoSizeA(sbyte* p0, uint* p1);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int FreeConsole();

  [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern void* RegisterDeviceNotificationW(void* p0, void* p1, uint p2);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern uint GetPrivateProfileStringW(char* p0, char* p1, char* p2, char* p3, uint p4, char* p5);

  [DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int AllocConsole();

  [DllImport("msvcrt.dll", EntryPoint = "wcschr", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern char* crt_wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

  /// <summary>
  /// Thin wrappers restore the C names strchr, strrchr and strstr over the imports, which are bound
  /// with EntryPoint under crt_ prefixes.
  /// </summary>
  internal static sbyte* strchr(sbyte* _Str, int _Ch)
  {
    return crt_strchr(_Str, _Ch);
  }

  internal static sbyte* strrchr(sbyte* _Str, int _Ch)
  {
    return crt_strrchr(_Str, _Ch);
  }

  internal static sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
  {
    return crt_strstr(_Str, _SubStr);
  }

  /// <summary>
  /// The line is configured for gpio_id before it is queried, so every read re-applies the
  /// configuration. The query result is returned, and the state is written through the byte
  /// pointer.
  /// </summary>
  internal static int BRALANIA_Get_GPIO(int dev_idx, ushort gpio_id, byte* state)
  {
    gpio_config(dev_idx, gpio_id);
    return gpio_query_line(dev_idx, gpio_id, state);
  }

  internal static int BRALANIA_Init()
  {
    // Both initialisers always run, even when chip setup fails, and their results are ORed. The
    // sum is nonzero if either step failed, but the two codes can no longer be told apart.
    var ret = BRALANIA_Chip_Init();
    return BRALANIA_Log_Init() | ret;
  }

  /// <summary>
  /// Builds the address map from the DRAM base in word 2. With a base of 0xC0000000 and a DRAM size
  /// of 0x10000000, word 3 becomes 0xCFFFFFFF (the last DRAM byte), word 4 becomes 0xC0000000, word
  /// 5 becomes 0xC00A0000 (base plus 655360), and words 6 and 7 both become 0xC0100000 (base plus 1
  /// MiB). The method always returns 0.
  /// </summary>
  internal static int BRALANIA_Chip_Setup_Address(bralania_memory_map_s* memory)
  {
    var dram_base = memory->word[2];
    memory->word[3] = dram_base + BRALANIA_Get_DRAM_SIZE() - 1;
    memory->word[4] = dram_base;
    memory->word[5] = dram_base + 655360;
    var kernel = dram_base + 1048576u;
    memory->word[6] = kernel;
    memory->word[7] = kernel;
    return 0;
  }

  internal static _bralania_chip_t* BRALANIA_Chip_Get_Current()
  {
    return bralania_chip_current;
  }

  /// <summary>
  /// A null chip is rejected with -1, and the current chip stays as it was. A non-null chip
  /// replaces the current one and returns 0.
  /// </summary>
  internal static int BRALANIA_Chip_Set_Current(_bralania_chip_t* chip)
  {
    if (chip != null)
    {
      bralania_chip_current = chip;
      return 0;
    }

    return -1;
  }

  internal static uint BRALANIA_Log_Get_Level()
  {
    return bralania_debug_level;
  }

  /// <summary>
  /// Returns 0 only when the message mutex is released, through BRALANIA_OS_Release_Mutex's 0 and
  /// -1 convention.
  /// </summary>
  internal static int BRALANIA_Log_Deinit()
  {
    return BRALANIA_OS_Release_Mutex(bralania_msg_mutex);
  }

  internal static long time_main(long* _Time)
  {
    return _time64(_Time);
  }

  /// <summary>
  /// Uppercases the string in place, character by character, through the C runtime classifiers, and
  /// returns the same pointer. An empty string is returned without being touched, because the first
  /// byte is checked before the do-while loop starts.
  /// </summary>
  internal static sbyte* strupr(sbyte* str)
  {
    var ptr = str;
    if (*str != 0)
    {
      do
      {
        if (islower(*ptr) != 0)
        {
          *ptr = (sbyte)toupper(*ptr);
        }

        ptr++;
      } while (*ptr != 0);
    }

    return str;
  }

  /// <summary>
  /// Zeroes the four thread-handle slots 441 to 444, slots 62 to 64 and 69, and the first 20 int
  /// slots. Every other slot keeps whatever the memory already held, so other code must set those
  /// slots before reading them.
  /// </summary>
  internal static bralania_main* bralania_main_construct(bralania_main* main)
  {
    *((int*)main + 441) = 0;
    *((int*)main + 442) = 0;
    *((int*)main + 443) = 0;
    *((int*)main + 444) = 0;
    *((int*)main + 62) = 0;
    *((int*)main + 63) = 0;
    *((int*)main + 64) = 0;
    *((int*)main + 69) = 0;
    *(int*)main = 0;
    *((int*)main + 1) = 0;
    *((int*)main + 2) = 0;
    *((int*)main + 3) = 0;
    *((int*)main + 4) = 0;
    *((int*)main + 5) = 0;
    *((int*)main + 6) = 0;
    *((int*)main + 7) = 0;
    *((int*)main + 8) = 0;
    *((int*)main + 9) = 0;
    *((int*)main + 10) = 0;
    *((int*)main + 11) = 0;
    *((int*)main + 12) = 0;
    *((int*)main + 13) = 0;
    *((int*)main + 14) = 0;
    *((int*)main + 15) = 0;
    *((int*)main + 16) = 0;
    *((int*)main + 17) = 0;
    *((int*)main + 18) = 0;
    *((int*)main + 19) = 0;
    return main;
  }

  /// <summary>
  /// Forcibly ends the threads whose handles sit in slots 441, 443 and 444. The device is
  /// disconnected only when the state slot is nonzero, and update_registry is then called with 1.
  /// </summary>
  internal static void bralania_main_destruct(bralania_main* main)
  {
    TerminateThread((void*)*((int*)main + 441), 0u);
    TerminateThread((void*)*((int*)main + 443), 0u);
    TerminateThread((void*)*((int*)main + 444), 0u);
    if (*((int*)main + 26) != 0)
    {
      bralania_main_disconnect(main);
    }

    bralania_main_update_registry(main, 1);
  }

  /// <summary>
  /// Writes the executable's full path into a 260-byte buffer at byte offset 1780. It copies that
  /// path, including the terminator, into the adjacent 260-byte buffer at offset 2040, since 2040
  /// minus 1780 is 260. The copy is then cut at its last backslash to leave the directory, so
  /// C:\tools\app.exe becomes C:\tools.
  /// </summary>
  internal static int bralania_main_init_program_path(bralania_main* main)
  {
    var programName = (sbyte*)main + 1780;
    GetModuleFileNameA(null, programName, 260u);
    var src = programName;
    var programPath = (sbyte*)main + 2040;
    sbyte c;
    do
    {
      c = *src;
      *(programPath + (src - programName)) = c;
      src++;
    } while (c != 0);

    // A path with no backslash returns -1 before the current directory or the stored program path
    // is changed.
    var slash = crt_strrchr(programPath, '\\');
    if (slash == null)
    {
      return -1;
    }

    *slash = 0;
    // The working directory is switched to the program's folder, so relative file opens elsewhere
    // resolve next to the executable.
    SetCurrentDirectoryA(programPath);
    BRALANIA_Set_Program_Path(programPath);
    return 0;
  }

  internal static sbyte* bralania_main_get_program_path(bralania_main* main)
  {
    return (sbyte*)main + 2040;
  }

  /// <summary>
  /// The state slot is the value the thread loops poll. In those loops, 1 and 2 both end the work,
  /// and MemTestProcess sets 4 while it runs.
  /// </summary>
  internal static int bralania_main_get_state(bralania_main* main)
  {
    return *((int*)main + 26);
  }

  internal static int bralania_main_set_boot_type(bralania_main* main, int boot_type)
  {
    *((int*)main + 23) = boot_type;
    return 0;
  }

  /// <summary>
  /// Each memory-test getter re-reads the configuration before returning its slot (70 to 74). A
  /// caller that fetches all five settings therefore reloads the configuration five times.
  /// </summary>
  internal static uint bralania_main_get_memtest_start(bralania_main* main)
  {
    bralania_main_update_config(main);
    return (uint)*((int*)main + 70);
  }

  internal static uint bralania_main_get_memtest_end(bralania_main* main)
  {
    bralania_main_update_config(main);
    return (uint)*((int*)main + 71);
  }

  internal static uint bralania_main_get_memtest_count(bralania_main* main)
  {
    bralania_main_update_config(main);
    return (uint)*((int*)main + 72);
  }

  internal static uint bralania_main_get_memtest_pattern(bralania_main* main)
  {
    bralania_main_update_config(main);
    return (uint)*((int*)main + 73);
  }

  internal static uint bralania_main_get_memtest_increment(bralania_main* main)
  {
    bralania_main_update_config(main);
    return (uint)*((int*)main + 74);
  }

  /// <summary>
  /// Byte offset 260 falls inside int slot 65, so the flag shares storage with that slot's lowest
  /// byte.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool bralania_main_get_flag(bralania_main* main)
  {
    return *((byte*)main + 260) != 0;
  }

  internal static int bralania_main_get_boot_type(bralania_main* main)
  {
    return *((int*)main + 23);
  }

  internal static int bralania_main_get_option1(bralania_main* main)
  {
    return *((int*)main + 24);
  }

  internal static int bralania_main_get_option2(bralania_main* main)
  {
    return *((int*)main + 25);
  }

  internal static int bralania_main_get_option3(bralania_main* main)
  {
    return *((int*)main + 66);
  }

  /// <summary>
  /// Both waits pass uint.MaxValue, the Win32 infinite timeout, so this blocks until the threads in
  /// slots 444 and 443 exit. The handle in slot 441 is not waited on.
  /// </summary>
  internal static void bralania_main_wait_threads(bralania_main* main)
  {
    WaitForSingleObject((void*)*((int*)main + 444), uint.MaxValue);
    WaitForSingleObject((void*)*((int*)main + 443), uint.MaxValue);
  }

  /// <summary>
  /// Always forces a fresh connection and drops any current one first. connect, below, returns 0 at
  /// once when the state slot is already nonzero.
  /// </summary>
  internal static int bralania_main_reconnect(bralania_main* main)
  {
    if (*((int*)main + 26) != 0)
    {
      bralania_main_disconnect(main);
    }

    return bralania_main_do_connect(main);
  }

  internal static int bralania_main_connect(bralania_main* main)
  {
    if (*((int*)main + 26) != 0)
    {
      return 0;
    }

    return bralania_main_do_connect(main);
  }

  /// <summary>
  /// Writes nothing when no connection exists and do_connect fails. Otherwise the configuration is
  /// refreshed so that slots 75 (address) and 76 (data) are current, and that word is written to
  /// every valid device slot.
  /// </summary>
  internal static void bralania_main_write_memory(bralania_main* main)
  {
    if (*((int*)main + 26) != 0 || bralania_main_do_connect(main) == 0)
    {
      bralania_main_update_config(main);
      var dev_idx = 0;
      do
      {
        if (BRALANIA_USB_Dev_Valid(dev_idx) != 0)
        {
          // Binding happens before the write because the USB layer ties a device slot to the
          // thread that uses it.
          BRALANIA_USB_Dev_Bind_Task(dev_idx);
          BRALANIA_USB_Memory_Write(dev_idx, (uint)*((int*)main + 75), (uint)*((int*)main + 76));
        }

        dev_idx++;
      } while (dev_idx < 32);
    }
  }

  /// <summary>
  /// Returns the index of the board whose name equals brd exactly. The inner loop continues only
  /// while the two characters match and returns once both reach the terminator together; any
  /// mismatch moves on to the next board. When no board matches, the result is 0, the same as a
  /// match on board 0.
  /// </summary>
  internal static int bralania_main_find_board(bralania_main* main, sbyte* brd)
  {
    var result = 0;
    for (var i = 0; i < BRALANIA_Get_Board_Count(); i++)
    {
      var wanted = brd;
      var name = BRALANIA_Get_Board_Name((uint)i);
      var c = *name;
      var wanted_c = *wanted;
      if (c >= wanted_c)
      {
        while (c <= wanted_c)
        {
          if (c == 0)
          {
            return i;
          }

          name++;
          wanted++;
          c = *name;
          wanted_c = *wanted;
          if (c < wanted_c)
          {
            break;
          }
        }
      }
    }

    return result;
  }

  /// <summary>
  /// Returns the first DRAM set whose frequency equals fq. When none matches, the result falls back
  /// to set 0.
  /// </summary>
  internal static int bralania_main_find_dramset(bralania_main* main, int board_idx, int fq)
  {
    var result = 0;
    for (var i = 0; i < BRALANIA_Get_DRAMSet_Count((uint)board_idx); i++)
    {
      if (BRALANIA_Get_DRAMSet_Frequency((uint)board_idx, (uint)i) == fq)
      {
        result = i;
        break;
      }
    }

    return result;
  }

  /// <summary>
  /// Selects the set globally and records its frequency in int slot 21. The frequency is looked up
  /// under the given board index, so the board and set index must agree.
  /// </summary>
  internal static int bralania_main_set_dramset(bralania_main* main, int board_idx, int set_idx)
  {
    BRALANIA_Set_DRAMSet((uint)set_idx);
    *((int*)main + 21) = BRALANIA_Get_DRAMSet_Frequency((uint)board_idx, (uint)set_idx);
    return 0;
  }

  /// <summary>
  /// This loop has no break, so with several matching PLL sets the last one wins. When none
  /// matches, the result is 0.
  /// </summary>
  internal static int bralania_main_find_pllset(bralania_main* main, int board_idx, int fq)
  {
    var result = 0;
    for (var i = 0; i < BRALANIA_Get_PLLSet_Count((uint)board_idx); i++)
    {
      if (BRALANIA_Get_PLLSet_Frequency((uint)board_idx, (uint)i) == fq)
      {
        result = i;
      }
    }

    return result;
  }

  internal static int bralania_main_set_pllset(bralania_main* main, int board_idx, int set_idx)
  {
    BRALANIA_Set_PLLSet((uint)set_idx);
    return 0;
  }

  /// <summary>
  /// Memory comes from the C runtime heap, so it must be returned through BRALANIA_Memory_Free or
  /// free and never through the managed heap.
  /// </summary>
  internal static uint* BRALANIA_Memory_Alloc(uint size)
  {
    return (uint*)malloc(size);
  }

  internal static void BRALANIA_Memory_Free(uint* address)
  {
    free(address);
  }

  internal static void BRALANIA_Sleep(uint milliseconds)
  {
    _sleep(milliseconds);
  }

  internal static uint BRALANIA_OS_Get_Task_ID()
  {
    return GetCurrentThreadId();
  }

  internal static void BRALANIA_OS_Delete_Mutex(void* handle)
  {
    if (handle != null)
    {
      CloseHandle(handle);
    }
  }

  /// <summary>
  /// Maps WaitForSingleObject results: 0 is WAIT_OBJECT_0 and gives OK, 128 is WAIT_ABANDONED, 258
  /// is WAIT_TIMEOUT, and any other value, including WAIT_FAILED, gives FAILED.
  /// </summary>
  internal static bralania_wait_t BRALANIA_OS_Wait_Mutex(void* handle, uint timeout_ms)
  {
    var result = WaitForSingleObject(handle, timeout_ms);
    return result switch
    {
      0u => bralania_wait_t.BRALANIA_WAIT_OK,
      128u => bralania_wait_t.BRALANIA_WAIT_ABANDONED,
      _ => result != 258 ? bralania_wait_t.BRALANIA_WAIT_FAILED : bralania_wait_t.BRALANIA_WAIT_TIMEOUT,
    };
  }

  /// <summary>
  /// ReleaseMutex returns nonzero on success, and that is converted to 0. Failure and a null handle
  /// both give -1.
  /// </summary>
  internal static int BRALANIA_OS_Release_Mutex(void* handle)
  {
    var ret = -1;
    if (handle != null)
    {
      ret = ReleaseMutex(handle);
      if (ret != 0)
      {
        return 0;
      }

      ret = -1;
    }

    return ret;
  }

  internal static void BRALANIA_OS_Delete_Event(void* handle)
  {
    if (handle != null)
    {
      CloseHandle(handle);
    }
  }

  /// <summary>
  /// The handle is passed by reference and read through, so the outer pointer must not be null,
  /// although the handle it points to may be. The result mapping is the same as in
  /// BRALANIA_OS_Wait_Mutex.
  /// </summary>
  internal static bralania_wait_t BRALANIA_OS_Wait_Event(void** handle, uint timeout_ms)
  {
    var result = WaitForSingleObject(*handle, timeout_ms);
    return result switch
    {
      0u => bralania_wait_t.BRALANIA_WAIT_OK,
      128u => bralania_wait_t.BRALANIA_WAIT_ABANDONED,
      _ => result != 258 ? bralania_wait_t.BRALANIA_WAIT_FAILED : bralania_wait_t.BRALANIA_WAIT_TIMEOUT,
    };
  }

  /// <summary>
  /// Returns 0 when the event is signalled. A null handle, or a SetEvent failure, gives -1.
  /// </summary>
  internal static int BRALANIA_OS_Set_Event(void** handle)
  {
    var ret = -1;
    var ev = *handle;
    if (ev != null)
    {
      ret = SetEvent(ev);
      if (ret != 0)
      {
        return 0;
      }

      ret = -1;
    }

    return ret;
  }

  /// <summary>
  /// Mirrors BRALANIA_OS_Set_Event but puts the event back to non-signalled with ResetEvent.
  /// </summary>
  internal static int BRALANIA_OS_Clear_Event(void** handle)
  {
    var ret = -1;
    var ev = *handle;
    if (ev != null)
    {
      ret = ResetEvent(ev);
      if (ret != 0)
      {
        return 0;
      }

      ret = -1;
    }

    return ret;
  }

  /// <summary>
  /// Reads entry 4 of the scaler table chosen for the architecture and the two frequencies. When no
  /// table matches, the result is 0.
  /// </summary>
  internal static uint BRALANIA_Get_PLL_Scaler_Post(uint arch_ver, uint core_freq, uint dram_freq)
  {
    var scaler = BRALANIA_Get_PLL_Scaler(arch_ver, core_freq, dram_freq);
    if (scaler != null)
    {
      return scaler[4];
    }

    return 0u;
  }

  /// <summary>
  /// Thread procedure that returns null at once without touching its argument.
  /// </summary>
  internal static void* DetectUSBProcess(void* prt)
  {
    return null;
  }

  /// <summary>
  /// First waits in 10 ms steps while the state is 1 or 2. The counter starts at 1000 and is tested
  /// before it is decremented, so the wait is capped at about 10 seconds. After that, unless the
  /// state is 1, it reports whole elapsed seconds once a second until the state becomes 2 or 1; a
  /// clock difference of 4500 ticks shows 4.
  /// </summary>
  internal static void* CalculateTime(void* prt)
  {
    var tries = 1000;
    while (bralania_main_get_state((bralania_main*)prt) == 1 || bralania_main_get_state((bralania_main*)prt) == 2)
    {
      Sleep(10u);
      if (tries-- < 0)
      {
        break;
      }
    }

    var start = clock();
    if (bralania_main_get_state((bralania_main*)prt) != 1)
    {
      while (bralania_main_get_state((bralania_main*)prt) != 2)
      {
        var seconds = (float)((clock() - start) / 1000.0);
        bralania_main_show_time((bralania_main*)prt, (int)seconds);
        Sleep(1000u);
        if (bralania_main_get_state((bralania_main*)prt) == 1)
        {
          break;
        }
      }
    }

    return null;
  }

  /// <summary>
  /// Scans for devices in a tight loop with no sleep, as long as the state is neither 1 nor 2. The
  /// state is checked again after each scan, so a change to 1 stops it after at most one more scan.
  /// </summary>
  internal static void* ReinitProcess(void* prt)
  {
    if (bralania_main_get_state((bralania_main*)prt) != 1)
    {
      while (bralania_main_get_state((bralania_main*)prt) != 2)
      {
        BRALANIA_USB_Dev_Try_Scan();
        if (bralania_main_get_state((bralania_main*)prt) == 1)
        {
          break;
        }
      }
    }

    return null;
  }

  /// <summary>
  /// The argument is a block of ints: slot 0 is the boot type, slot 1 the flags, slot 2 the device
  /// index, slot 3 receives the result, and slot 4 holds the main block pointer as a 32-bit value.
  /// The device is shown as waiting, bound to this thread and then downloaded.
  /// </summary>
  internal static void* DownloadProcessDevice(void* prt)
  {
    var boot_type = (_boot_type_t)(*(int*)prt);
    var flags = (uint)*((int*)prt + 1);
    var dev_idx = *((int*)prt + 2);
    var main = (bralania_main*)*((int*)prt + 4);
    bralania_main_set_dev_state(main, dev_idx, (int)dusb_state_t.DUSB_STATE_WAIT);
    BRALANIA_USB_Dev_Bind_Task(dev_idx);
    var ret = BRALANIA_USB_Download(dev_idx, boot_type, flags);
    if (ret == 0 && boot_type == _boot_type_t.BOOT_TYPE_FWPROG)
    {
      // The serial counter is shared by the per-device download threads, so it advances under
      // serial_lock. It moves on only after a successful firmware-programming download.
      lock (serial_lock)
      {
        serial_number += serial_increase_step;
      }
      // Flag value 4 asks for a check after programming, and the check's result replaces the
      // download result. Flag value 8 then also posts the result string, but only when one exists.
      if ((flags & 4) != 0)
      {
        ret = BRALANIA_USB_Check_FWPROG(dev_idx);
        if ((flags & 8) != 0)
        {
          var s = BRALANIA_Get_FWPROG_Result_String();
          if (s != null)
          {
            bralania_main_show_msg(main, s);
          }
        }
      }
    }

    *((int*)prt + 3) = ret;
    // The result is stored in slot 3 before the device state changes, so any code that waits for
    // OK or FAIL finds the return code already in place.
    var dev_sta = ret == 0 ? dusb_state_t.DUSB_STATE_OK : dusb_state_t.DUSB_STATE_FAIL;
    bralania_main_set_dev_state(main, dev_idx, (int)dev_sta);
    return null;
  }

  /// <summary>
  /// Sets the state to 4 for the whole test and runs the same range, count, pattern and increment
  /// on every valid device. Failure codes are ORed, so a single failing device makes the overall
  /// result FAIL. When the test ends, the device OK or FAIL value is stored as the main state.
  /// </summary>
  internal static void* MemTestProcess(void* prt)
  {
    bralania_main_set_state((bralania_main*)prt, 4);
    var start = bralania_main_get_memtest_start((bralania_main*)prt);
    var end = bralania_main_get_memtest_end((bralania_main*)prt);
    var count = bralania_main_get_memtest_count((bralania_main*)prt);
    var pattern = bralania_main_get_memtest_pattern((bralania_main*)prt);
    var increment = bralania_main_get_memtest_increment((bralania_main*)prt);
    var dev_idx = 0;
    var ret = 0;
    do
    {
      if (BRALANIA_USB_Dev_Valid(dev_idx) != 0)
      {
        BRALANIA_USB_Dev_Bind_Task(dev_idx);
        ret |= BRALANIA_Test_Memory(dev_idx, start, end, count, pattern, increment);
      }

      dev_idx++;
    } while (dev_idx < 32);

    bralania_main_end_memtest((bralania_main*)prt);
    dusb_state_t dev_sta;
    if (ret != 0)
    {
      dev_sta = dusb_state_t.DUSB_STATE_FAIL;
    }
    else
    {
      dev_sta = dusb_state_t.DUSB_STATE_OK;
    }

    bralania_main_set_state((bralania_main*)prt, (int)dev_sta);
    return null;
  }

  /// <summary>
  /// Reads one line into str without bounds checks, so the buffer must hold the longest line plus
  /// its terminator. The newline is dropped. At end of file with nothing read, it returns -1; for
  /// an empty line, ~(-1) gives 0. Otherwise it returns the length minus one, so "ab" returns 1.
  /// </summary>
  internal static int readline(sbyte* str, _iobuf* pf)
  {
    var c = fgetc(pf);
    var len = 0;
    if (c != '\n')
    {
      while (c != -1)
      {
        str[len] = (sbyte)c;
        len++;
        c = fgetc(pf);
        if (c == '\n')
        {
          break;
        }
      }
    }

    str[len] = 0;
    if (len == 0)
    {
      var ret = -1;
      if (c != -1)
      {
        ret = ~ret;
      }

      return ret;
    }

    return len - 1;
  }

  /// <summary>
  /// Returns the value of the first define whose name appears anywhere inside str, checked with
  /// strstr in list order. Otherwise str is parsed with strtoul in base 0, so "0x10" gives 16,
  /// "010" gives 8 and "10" gives 10.
  /// </summary>
  internal static uint getval(sbyte* str)
  {
    var def = root_def;
    if (def != null)
    {
      while (crt_strstr(str, def->name) == null)
      {
        def = def->next;
        if (def == null)
        {
          return strtoul(str, null, 0);
        }
      }

      return def->value;
    }

    return strtoul(str, null, 0);
  }

  /// <summary>
  /// Each node's next pointer is read before the node is freed, and both list roots are reset to
  /// null, so a later getval falls back to plain parsing.
  /// </summary>
  internal static void freeRoot()
  {
    var def = root_def;
    if (def != null)
    {
      do
      {
        var def2 = def;
        def = def->next;
        free(def2);
      } while (def != null);
    }

    root_def = null;
    var @struct = root_struct;
    if (@struct != null)
    {
      do
      {
        var struct2 = @struct;
        @struct = @struct->next;
        free(struct2);
      } while (@struct != null);
    }

    root_struct = null;
  }

  /// <summary>
  /// The request type sets bit 7 (0x80) for device-to-host and 0x40 for a vendor request to the
  /// device, so an IN request gives 0xC0 and an OUT request 0x40. The timeout is 5000 ms. A success
  /// returns 0 and drops the byte count, and negative libusb errors pass through unchanged.
  /// </summary>
  internal static int BRALANIA_USB_Vendor_Request(void* handle, int direction_in, byte request, ushort value, ushort index, uint* buffer, uint buffer_length)
  {
    if (handle == null)
    {
      return -1;
    }

    var ret = usb_control_msg((usb_dev_handle*)handle, direction_in << 7 | 64, request, value, index, (sbyte*)buffer, (int)buffer_length, 5000);
    return ret >= 0 ? 0 : ret;
  }

  /// <summary>
  /// Interface 0 is released before the handle is closed. A null handle does nothing.
  /// </summary>
  internal static void BRALANIA_USB_Deconfigure(usb_dev_handle* udev)
  {
    if (udev != null)
    {
      usb_release_interface(udev, 0);
      usb_close(udev);
    }
  }

  internal static tm* localtime_usb(long* _Time)
  {
    return _localtime64(_Time);
  }

  internal static long time_usb(long* _Time)
  {
    return _time64(_Time);
  }

  internal static void BRALANIA_USB_Deinit()
  {
    BRALANIA_USB_Dev_Deinit();
  }

  /// <summary>
  /// How the write is made depends on the device state: in ROM state it goes through the boot write
  /// path, in BLD state through the simple memory write, and in any other state, or for a negative
  /// index, it returns -1.
  /// </summary>
  internal static int BRALANIA_USB_Memory_Write(int dev_idx, uint address, uint data)
  {
    if (dev_idx < 0)
    {
      return -1;
    }

    var pHandle = BRALANIA_USB_Dev_Get_Handle(dev_idx);
    var state = BRALANIA_USB_Dev_Get_State(dev_idx);
    if (state != _bralania_state.BRALANIA_STATE_ROM)
    {
      if (state != _bralania_state.BRALANIA_STATE_BLD)
      {
        return -1;
      }

      return BRALANIA_USB_Simple_Memory_Write(pHandle, address, data);
    }

    return BRALANIA_USB_Boot_Write(pHandle, 0, address, data);
  }

  /// <summary>
  /// Same dispatch as BRALANIA_USB_Memory_Write, for callers that already hold the handle and the
  /// state and need no device-slot lookup.
  /// </summary>
  internal static int BRALANIA_USB_Memory_Write_Handle(void* handle, _bralania_state sta, uint address, uint data)
  {
    switch (sta)
    {
    case _bralania_state.BRALANIA_STATE_ROM:
      return BRALANIA_USB_Boot_Write(handle, 0, address, data);
    case _bralania_state.BRALANIA_STATE_BLD:
      return BRALANIA_USB_Simple_Memory_Write(handle, address, data);
    default:
      return -1;
    }
  }

  /// <summary>
  /// A header that is already cached returns 0 without reading. Otherwise the 52-byte ELF32 header
  /// is read from offset 0. A short read frees the buffer and leaves elf-&gt;header null, so a
  /// later call retries the read.
  /// </summary>
  internal static int bralania_elf_load_header(bralania_elf_s* elf)
  {
    var ret = -1;
    if (elf->header != null)
    {
      return 0;
    }

    fseek(elf->file, 0, 0);
    var header = (elf32_header_s*)malloc(52u);
    if (header != null)
    {
      if (fread(header, 1u, 52u, elf->file) == 52)
      {
        elf->header = header;
        ret = 0;
      }
      else
      {
        free(header);
      }
    }

    return ret;
  }

  /// <summary>
  /// elf-&gt;header is used without a check, so bralania_elf_load_header must have succeeded first.
  /// Entries smaller than the program-header struct are rejected. The whole table, e_phnum times
  /// e_phentsize bytes, is read in one go and cached only when the read is complete.
  /// </summary>
  internal static int bralania_elf_load_program_headers(bralania_elf_s* elf)
  {
    var ret = -1;
    if (elf->program_headers != null)
    {
      return 0;
    }

    var header = elf->header;
    if (header->e_phentsize < sizeof(elf32_program_header_s))
    {
      return ret;
    }

    fseek(elf->file, (int)header->e_phoff, 0);
    var size = header->e_phnum * header->e_phentsize;
    var program_headers = (elf32_program_header_s*)malloc((uint)size);
    if (program_headers != null)
    {
      if ((int)fread(program_headers, 1u, (uint)size, elf->file) == size)
      {
        ret = 0;
        elf->program_headers = program_headers;
      }
      else
      {
        free(program_headers);
      }
    }

    return ret;
  }

  /// <summary>
  /// Requires a loaded header, as bralania_elf_load_program_headers does, and also requires
  /// e_shstrndx to name an existing section. Once the table is read, the section-name string
  /// section is loaded into elf-&gt;names. If that load fails, the table is freed and reset to
  /// null, so the two stay consistent.
  /// </summary>
  internal static int bralania_elf_load_section_headers(bralania_elf_s* elf)
  {
    var ret = -1;
    if (elf->section_headers != null)
    {
      return 0;
    }

    var header = elf->header;
    if (header->e_shentsize < sizeof(elf32_section_header_s) ||
        header->e_shstrndx >= header->e_shnum)
    {
      return ret;
    }

    fseek(elf->file, (int)header->e_shoff, 0);
    var size = header->e_shnum * header->e_shentsize;
    var section_headers = (elf32_section_header_s*)malloc((uint)size);
    if (section_headers != null)
    {
      if ((int)fread(section_headers, 1u, (uint)size, elf->file) == size)
      {
        elf->section_headers = section_headers;
        ret = bralania_elf_load_section(elf, header->e_shstrndx, &elf->names);
        if (ret == 0)
        {
          return ret;
        }
      }

      free(section_headers);
      elf->section_headers = null;
    }

    return ret;
  }

  /// <summary>
  /// Frees the section's data and then the section itself. A null section is ignored.
  /// </summary>
  internal static void bralania_elf_unload_section(bralania_elf_section_s* section)
  {
    if (section != null)
    {
      var data = section->data;
      if (data != null)
      {
        free(data);
      }

      section->data = null;
      free(section);
    }
  }

  /// <summary>
  /// Releases every cached buffer and resets each pointer to null, so the load functions read again
  /// on the next use. The file is closed last, and the return value is always -1.
  /// </summary>
  internal static int bralania_elf_close(bralania_elf_s* elf)
  {
    var header = elf->header;
    if (header != null)
    {
      free(header);
      elf->header = null;
    }

    var program_headers = elf->program_headers;
    if (program_headers != null)
    {
      free(program_headers);
      elf->program_headers = null;
    }

    var section_headers = elf->section_headers;
    if (section_headers != null)
    {
      free(section_headers);
      elf->section_headers = null;
    }

    var names = elf->names;
    if (names != null)
    {
      bralania_elf_unload_section(names);
      elf->names = null;
    }

    var file = elf->file;
    if (file != null)
    {
      fclose(file);
    }

    return -1;
  }

  /// <summary>
  /// Returns 1 for both LF and CR, so CRLF files are handled by treating each character as a line
  /// break.
  /// </summary>
  internal static int is_newline(sbyte c)
  {
    int result;
    if ('\n' != c && '\r' != c)
    {
      result = 0;
    }
    else
    {
      result = 1;
    }

    return result;
  }

  internal static int is_end(sbyte c)
  {
    if (0 == c)
    {
      return 1;
    }

    return 0;
  }

  internal static int is_section_begin(sbyte c)
  {
    if ('[' == c)
    {
      return 1;
    }

    return 0;
  }

  internal static int is_section_end(sbyte c)
  {
    if (']' == c)
    {
      return 1;
    }

    return 0;
  }

  internal static char* wcschr(char* _Str, [MarshalAs(UnmanagedType.U2)] char _Ch)
  {
    return crt_wcschr(_Str, _Ch);
  }

  internal static char* wcsrchr(char* _Str, [MarshalAs(UnmanagedType.U2)] char _Ch)
  {
    return crt_wcsrchr(_Str, _Ch);
  }

  internal static long time_ini(long* _Time)
  {
    return _time64(_Time);
  }

  /// <summary>
  /// form_find looks up the form object for the handle. The message is turned into a managed string
  /// from a null-terminated ANSI buffer, and the result is always 0.
  /// </summary>
  internal static int form_add_message(void* pHandle, sbyte* msg)
  {
    form_find(pHandle).AddMsgMethod(new string(msg));
    return 0;
  }

  /// <summary>
  /// Forwards the progress range to the form found for the handle, and the result is always 0.
  /// </summary>
  internal static int form_set_progress_range(void* pHandle, int lower, int upper)
  {
    form_find(pHandle).SetProgRangeMethod(lower, upper);
    return 0;
  }

  /// <summary>
  /// Forwards the progress position in the same way, and the result is always 0.
  /// </summary>
  internal static int form_set_progress_pos(void* pHandle, int pos)
  {
    form_find(pHandle).SetProgPosMethod(pos);
    return 0;
  }
}
