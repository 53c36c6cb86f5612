using System.Runtime.InteropServices;

// Handles that the core passes on and never looks into.
internal struct HINSTANCE__ { }
internal struct HMENU__ { }
internal struct HWND__ { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _iobuf { }
internal struct tm { }
internal struct usb_dev_handle { }

// libusb-0.1's Linux layout, up to the last member that the core reads.
internal unsafe struct usb_bus
{
  public usb_bus* next;
  public usb_bus* prev;
  public fixed sbyte dirname[4097];
  public usb_device* devices;
}

internal struct usb_device_descriptor
{
  public byte bLength;
  public byte bDescriptorType;
  public ushort bcdUSB;
  public byte bDeviceClass;
  public byte bDeviceSubClass;
  public byte bDeviceProtocol;
  public byte bMaxPacketSize0;
  public ushort idVendor;
  public ushort idProduct;
}

internal unsafe struct usb_device
{
  public usb_device* next;
  public usb_device* prev;
  public fixed sbyte filename[4097];
  public usb_bus* bus;
  public usb_device_descriptor descriptor;
}

internal enum bralania_wait_t
{
  BRALANIA_WAIT_OK,
  BRALANIA_WAIT_ABANDONED,
  BRALANIA_WAIT_TIMEOUT,
  BRALANIA_WAIT_FAILED,
}

// Board state: 0 boot ROM after power-up, 1 boot loader running.
internal enum _bralania_state
{
  BRALANIA_STATE_ROM,
  BRALANIA_STATE_BLD,
}

public enum _boot_type_t
{
  BOOT_TYPE_BLD,
  BOOT_TYPE_FWPROG,
  BOOT_TYPE_KERNEL,
}

public enum dusb_state_t
{
  DUSB_STATE_IDLE,
  DUSB_STATE_OK,
  DUSB_STATE_FAIL,
  DUSB_STATE_WAIT,
}

// A [define] entry of board.ini: the name at byte 0, the value at byte 52, next at byte 56.
internal unsafe struct def_s
{
  public fixed sbyte name[52];
  public uint value;
  public def_s* next;
}

// A [board] section of board.ini, next at byte 60. A DRAM set is its frequency and 18 values
// (ARCH, PLL, then the 16 controller words); a core set is its frequency and a PLL value.
[StructLayout(LayoutKind.Explicit)]
internal unsafe struct struct_s
{
  public const int MAX_SETS = 8;
  public const int DRAM_WORDS = 19;
  [FieldOffset(0)] public fixed sbyte name[52];
  [FieldOffset(52)] public uint dram_count;
  [FieldOffset(56)] public uint pll_count;
  [FieldOffset(60)] public struct_s* next;
  [FieldOffset(68)] public uint arch;
  [FieldOffset(72)] public _bralania_chip_t chip;
  [FieldOffset(128)] public fixed uint dram[MAX_SETS * DRAM_WORDS];
  [FieldOffset(736)] public fixed uint pll[MAX_SETS * 2];
}

// Words: [2] DRAM base, [3] DRAM end, [4] boot loader, [5] pre-download block, [6] kernel,
// [7] kernel entry.
internal unsafe struct bralania_memory_map_s
{
  public fixed uint word[8];
}

internal unsafe struct _bralania_chip_t
{
  public struct_s* board;
  public uint dram_size;
  public uint dram_set;
  public uint pll_set;
  public bralania_memory_map_s memory;
}

// The twin of Form_main that nothing starts: ints [21] DRAM frequency, [23] boot type, [24..25]
// options, [26] state, [27..58] device states, [70..74] memory test, [75..76] target address
// and data, [441..444] threads, bytes 1780 program name and 2040 program path.
[StructLayout(LayoutKind.Sequential, Size = 2300)]
internal struct bralania_main { }

// Ints: [0] boot type, [1] flash flags, [2] device slot, [3] result, [4] bralania_main.
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct download_param_s { }

internal struct dusb_tab_map_s { }

// An open ELF file: [0] FILE, [1] header, [2] program headers, [3] section headers, [4] the
// section-name section, each a pointer slot.
internal unsafe struct bralania_elf_s
{
  public _iobuf* file;
  public elf32_header_s* header;
  public elf32_program_header_s* program_headers;
  public elf32_section_header_s* section_headers;
  public bralania_elf_section_s* names;
}

// A section read into memory: [0] its size, [1] its data.
internal unsafe struct bralania_elf_section_s
{
  public nint size;
  public sbyte* data;
}

[StructLayout(LayoutKind.Explicit, Size = 52)]
internal struct elf32_header_s
{
  [FieldOffset(24)] public uint e_entry;
  [FieldOffset(28)] public uint e_phoff;
  [FieldOffset(32)] public uint e_shoff;
  [FieldOffset(42)] public ushort e_phentsize;
  [FieldOffset(44)] public ushort e_phnum;
  [FieldOffset(46)] public ushort e_shentsize;
  [FieldOffset(48)] public ushort e_shnum;
  [FieldOffset(50)] public ushort e_shstrndx;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct elf32_program_header_s
{
  [FieldOffset(0)] public uint p_type;
  [FieldOffset(4)] public uint p_offset;
  [FieldOffset(12)] public uint p_paddr;
  [FieldOffset(16)] public uint p_filesz;
}

[StructLayout(LayoutKind.Explicit, Size = 40)]
internal struct elf32_section_header_s
{
  [FieldOffset(16)] public uint sh_offset;
  [FieldOffset(20)] public uint sh_size;
}
