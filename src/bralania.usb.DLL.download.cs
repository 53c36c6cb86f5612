/*
 * Loads files chosen in the window into board memory and starts them. Paths are stored per file
 * type. Each load reads a raw file whole or hands an .elf file on, checks that it fits below a
 * limit, and moves it in 64 KiB bulk chunks while updating the window's progress bar.
 * BRALANIA_USB_Download picks load and entry addresses from the current chip's memory map words
 * and finishes with a GO request, except for flash programming, which relies on the boot loader
 * already running. Each slot also has a pre-download block carrying a serial text and a verify
 * result string.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
  /// <summary>
  /// The flash window ends at 0xBC400000, the exclusive limit used for firmware.
  /// </summary>
  internal const uint BRALANIA_FLASH_ADDRESS = 0xBC000000;
  internal const uint BRALANIA_FLASH_SIZE = 0x400000;
  internal const uint BRALANIA_FLAG_DSP = 1;
  /// <summary>
  /// One bulk transfer moves at most 64 KiB.
  /// </summary>
  internal const uint BRALANIA_TRANSFER_SIZE = 0x10000;

  internal static uint serial_number;
  internal static uint initial_serial_number;
  internal static uint serial_increase_step = 1;
  internal static readonly object serial_lock = new object();

  // Set by the window in UUID mode; null in customized mode.
  internal static sbyte* serial_uuid;
  internal static sbyte* bralania_serial_text;

  // The serial text of the board that the calling download thread programs; null elsewhere.
  [ThreadStatic] internal static string bralania_task_serial;

  // The files that the window hands over: 0 boot loader, 1 firmware, 2 kernel, 3 DSP folder,
  // 4 firmware saving target.
  internal static readonly sbyte*[] bralania_file = new sbyte*[5];
  internal static readonly string[] bralania_file_names = { "boot loader file", "firmware file", "kernel file", "DSP folder", "firmware saving file" };
  internal static sbyte* bralania_fwprog_result;

  internal static int BRALANIA_Set_File(int file_type, sbyte* path)
  {
    if (file_type < 0 || file_type >= bralania_file.Length)
    {
      return -1;
    }

    // The 260-byte buffer is allocated once per type and overwritten by later calls. Copying 259
    // bytes and setting the last byte keeps it terminated.
    if (bralania_file[file_type] == null)
    {
      bralania_file[file_type] = (sbyte*)malloc(260u);
    }

    strncpy(bralania_file[file_type], path, 259u);
    bralania_file[file_type][259] = 0;
    return 0;
  }

  // Copies text into a C string of size bytes.
  internal static sbyte* bralania_copy_string(sbyte* target, string text, int size)
  {
    var i = 0;
    // Keeps only the low byte of each char and cuts the text to size - 1, so "12345" with size 4
    // gives "123".
    for (; i < text.Length && i < size - 1; i++)
    {
      target[i] = (sbyte)text[i];
    }

    target[i] = 0;
    return target;
  }

  // The serial text that firmware programming writes: the UUID, or serial_number in decimal.
  internal static sbyte* BRALANIA_Get_FWPROG_SerNum()
  {
    if (serial_uuid != null)
    {
      return serial_uuid;
    }

    // One 16-byte buffer is reused, so each call overwrites the previous text. A uint needs at
    // most 10 digits.
    if (bralania_serial_text == null)
    {
      bralania_serial_text = (sbyte*)malloc(16u);
    }

    return bralania_copy_string(bralania_serial_text, serial_number.ToString(), 16);
  }

  // Types 0 boot loader, 1 firmware into flash, 2 kernel (with DSP images when flag 1 is set).
  internal static int BRALANIA_USB_Download(int dev_idx, _boot_type_t type, uint flash_flag)
  {
    var chip = BRALANIA_Chip_Get_Current();
    if (chip == null || BRALANIA_USB_Dev_Valid(dev_idx) == 0)
    {
      return -1;
    }

    var map = chip->memory.word;
    // Word 3 is taken as the last DRAM byte, so adding 1 gives the exclusive limit for every DRAM
    // load.
    var dram_end = map[3] + 1;
    uint entry = 0;
    uint end = 0;
    int result;
    switch (type)
    {
    case _boot_type_t.BOOT_TYPE_BLD:
      // entry is preset because a raw file leaves it untouched and then runs from its load
      // address.
      entry = map[4];
      result = bralania_usb_load(dev_idx, 0, map[4], dram_end, &entry, &end, 0);
      if (result == 0)
      {
        // The pre-download block goes to map word 5, after the boot loader and before the HAL
        // files.
        result = bralania_usb_write_pre_download(dev_idx, map[5], dram_end);
      }

      if (result == 0)
      {
        result = bralania_usb_load_hal(dev_idx);
      }

      break;
    case _boot_type_t.BOOT_TYPE_FWPROG:
      // Flash writes need the boot loader running, so a board in its boot ROM gets one first.
      result = BRALANIA_USB_BLD_First(dev_idx);
      if (result == 0)
      {
        result = bralania_usb_write_pre_download(dev_idx, map[5], dram_end);
      }

      // Returns without a GO request, so the boot loader that wrote the flash keeps running.
      return result != 0 ? result : bralania_usb_load(dev_idx, 1, BRALANIA_FLASH_ADDRESS, BRALANIA_FLASH_ADDRESS + BRALANIA_FLASH_SIZE, &entry, &end, 0);
    case _boot_type_t.BOOT_TYPE_KERNEL:
      entry = map[7];
      result = bralania_usb_load(dev_idx, 2, map[6], dram_end, &entry, &end, 0);
      if (result == 0 && (flash_flag & BRALANIA_FLAG_DSP) != 0)
      {
        // DSP images follow the kernel, starting where its load ended.
        result = bralania_usb_load_dsp(dev_idx, end, dram_end);
      }

      break;
    default:
      return -1;
    }

    if (result == 0)
    {
      // The entry address goes in value and index halves, as in the word requests.
      result = BRALANIA_USB_Vendor_Request(BRALANIA_USB_Dev_Get_Handle(dev_idx), 0, BRALANIA_USB_GO, (ushort)(entry >> 16), (ushort)entry, null, 0u);
      BRALANIA_Log(result == 0 ? BRALANIA_LOG_INFO : BRALANIA_LOG_ERROR, $"Run from 0x{entry:X8}{(result == 0 ? "" : " failed")}");
    }

    return result;
  }

  // Makes sure that the boot loader runs: a board in its boot ROM gets file 0 first.
  internal static int BRALANIA_USB_BLD_First(int dev_idx)
  {
    // Any other state, including no answer, leads to a boot loader download, which itself ends
    // with GO.
    if (BRALANIA_USB_Dev_Get_State(dev_idx) == _bralania_state.BRALANIA_STATE_BLD)
    {
      return 0;
    }

    return BRALANIA_USB_Download(dev_idx, _boot_type_t.BOOT_TYPE_BLD, 0u);
  }

  // Reads the flash back and compares it with the firmware file.
  internal static int BRALANIA_USB_Check_FWPROG(int dev_idx)
  {
    uint entry = 0;
    uint end = BRALANIA_FLASH_ADDRESS;
    // Mode 1 reads the flash back and compares it byte by byte instead of writing.
    var result = bralania_usb_load(dev_idx, 1, BRALANIA_FLASH_ADDRESS, BRALANIA_FLASH_ADDRESS + BRALANIA_FLASH_SIZE, &entry, &end, 1);
    if (bralania_fwprog_result == null)
    {
      // Holds 32 rows of 64 bytes, one per slot, and is allocated on first use.
      bralania_fwprog_result = (sbyte*)malloc(32u * 64u);
    }

    var text = result == 0 ? $"Firmware verified: {end - BRALANIA_FLASH_ADDRESS} bytes" : "Firmware verify failed";
    // Row dev_idx gets, for example, "3: Firmware verified: 1048576 bytes" when a raw file of that
    // size matches.
    bralania_copy_string(bralania_fwprog_result + dev_idx * 64, $"{dev_idx}: {text}", 64);
    return result;
  }

  // The result of the last check on the calling thread's device.
  internal static sbyte* BRALANIA_Get_FWPROG_Result_String()
  {
    var dev_idx = BRALANIA_USB_Dev_Get_Task_Index();
    // Uses the thread's bound slot, so the caller must have called BRALANIA_USB_Dev_Bind_Task.
    // Returns null when the thread is unbound or before any check.
    return dev_idx >= 0 && bralania_fwprog_result != null ? bralania_fwprog_result + dev_idx * 64 : null;
  }

  internal static int bralania_usb_load(int dev_idx, int file_type, uint address, uint limit, uint* entry, uint* end, int verify)
  {
    var path = bralania_file[file_type];
    // A missing or empty path is logged under the file's name from bralania_file_names.
    if (path == null || *path == 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"No {bralania_file_names[file_type]}");
      return -1;
    }

    return bralania_usb_load_path(dev_idx, path, address, limit, entry, end, verify);
  }

  // An .elf file loads by its program headers, any other file raw at address.
  internal static int bralania_usb_load_path(int dev_idx, sbyte* path, uint address, uint limit, uint* entry, uint* end, int verify)
  {
    var name = new string(path);
    if (name.EndsWith(".elf", StringComparison.OrdinalIgnoreCase))
    {
      return bralania_elf_load(dev_idx, path, limit, entry, end, verify);
    }

    var mode = stackalloc sbyte[] { (sbyte)'r', (sbyte)'b', 0 };
    var pf = fopen(path, mode);
    if (pf == null)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Cannot open {name}");
      return -1;
    }

    // The size comes from seeking to the end (2), reading the position, and seeking back to the
    // start (0).
    fseek(pf, 0, 2);
    var size = (uint)ftell(pf);
    fseek(pf, 0, 0);
    var data = (sbyte*)malloc(size + 1u);
    // Only a complete read is transferred. Either way, end is set to address + size afterward, and
    // chained loads use it as the next start.
    var result = fread(data, 1u, size, pf) == size ? bralania_usb_transfer(dev_idx, address, data, size, limit, verify) : -1;
    free(data);
    fclose(pf);
    *end = address + size;
    if (result == 0)
    {
      BRALANIA_Log(BRALANIA_LOG_INFO, $"{(verify != 0 ? "Verified" : "Loaded")} {name}: {size} bytes at 0x{address:X8}");
    }

    return result;
  }

  // Writes (mode 0), compares (1) or reads (2) length bytes at address by bulk transfer, below limit.
  internal static int bralania_usb_transfer(int dev_idx, uint address, sbyte* data, uint length, uint limit, int mode)
  {
    // The sum is taken in 64 bits so it cannot wrap, and limit is exclusive. For example, 0x20000
    // bytes at 0xBC3F0000 end at 0xBC410000 and are refused below 0xBC400000.
    if ((ulong)address + length > limit)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"{length} bytes at 0x{address:X8} do not fit below 0x{limit:X8}");
      return -1;
    }

    var handle = BRALANIA_USB_Dev_Get_Handle(dev_idx);
    var form = bralania_callback_form;
    // Holds the read-back chunk in compare mode. Read mode writes straight into data instead.
    var buffer = stackalloc sbyte[(int)BRALANIA_TRANSFER_SIZE];
    if (form != null)
    {
      form_set_progress_range(form, 0, (int)length);
    }

    for (uint offset = 0; offset < length; offset += BRALANIA_TRANSFER_SIZE)
    {
      // The last chunk is shorter, so 0x18000 bytes go as 0x10000 then 0x8000. A zero length sends
      // nothing and returns 0.
      var size = Math.Min(BRALANIA_TRANSFER_SIZE, length - offset);
      if (mode == 0 ? BRALANIA_USB_Bulk_Write(handle, address + offset, data + offset, size) != 0
                      : BRALANIA_USB_Bulk_Read(handle, address + offset, mode == 2 ? data + offset : buffer, size) != 0)
      {
        return -1;
      }

      for (uint i = 0; mode == 1 && i < size; i++)
      {
        if (buffer[i] != data[offset + i])
        {
          BRALANIA_Log(BRALANIA_LOG_ERROR, $"Verify failed at 0x{address + offset + i:X8}: 0x{(byte)data[offset + i]:X2} expected, 0x{(byte)buffer[i]:X2} read");
          return -1;
        }
      }

      if (form != null)
      {
        // The bar runs from 0 to length and moves after each chunk.
        form_set_progress_pos(form, (int)(offset + size));
      }
    }

    return 0;
  }

  // The 8 pre-download words and the serial text, when the window enables them.
  internal static int bralania_usb_write_pre_download(int dev_idx, uint address, uint limit)
  {
    var form = bralania_callback_form;
    if (form == null || !form_get_pre_download(form))
    {
      return 0;
    }

    uint* data;
    uint count;
    form_get_pre_download_data(form, &data, &count);
    // A download thread's own serial wins over the global one.
    var serial = bralania_task_serial ?? new string(BRALANIA_Get_FWPROG_SerNum());
    // For example, 8 words and serial "1234" make 32 + 4 + 1 = 37 bytes, counting the terminator.
    var length = count * 4 + (uint)serial.Length + 1;
    var block = (sbyte*)malloc(length);
    Buffer.MemoryCopy(data, block, length, count * 4);
    bralania_copy_string(block + count * 4, serial, serial.Length + 1);
    var result = bralania_usb_transfer(dev_idx, address, block, length, limit, 0);
    free(block);
    if (result == 0)
    {
      BRALANIA_Log(BRALANIA_LOG_INFO, $"Pre-download data with serial {serial} at 0x{address:X8}");
    }

    return result;
  }

  // With HAL on, the Ucode files one after another from RAM Start, within RAM Size.
  internal static int bralania_usb_load_hal(int dev_idx)
  {
    var form = bralania_callback_form;
    if (form == null || form_get_load_hal(form) == 0)
    {
      return 0;
    }

    uint start;
    uint size;
    form_get_ram_info(form, &start, &size);
    var names = stackalloc sbyte[4 * 260];
    form_get_file_info(form, names, names + 260, names + 520, names + 780, 260u);
    var address = start;
    uint entry;
    for (var i = 0; i < 4; i++)
    {
      // Empty names are skipped. Each file's end becomes the next file's address, and start + size
      // is the limit for all four.
      if (names[i * 260] != 0 && bralania_usb_load_path(dev_idx, names + i * 260, address, start + size, &entry, &address, 0) != 0)
      {
        return -1;
      }
    }

    return 0;
  }

  // Every file of the DSP folder, in name order, one after another from address.
  internal static int bralania_usb_load_dsp(int dev_idx, uint address, uint limit)
  {
    // A null folder path becomes the empty string, which Directory.Exists rejects.
    var folder = bralania_file[3] != null ? new string(bralania_file[3]) : "";
    if (!Directory.Exists(folder))
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, "No DSP folder");
      return -1;
    }

    var files = Directory.GetFiles(folder);
    // The ordinal sort gives a fixed load order, whatever order the file system lists them in.
    Array.Sort(files, StringComparer.Ordinal);
    uint entry;
    foreach (var file in files)
    {
      var path = (sbyte*)Marshal.StringToHGlobalAnsi(file);
      // Each file starts at the previous end rounded up to 4, so 0x80001235 becomes 0x80001238.
      var result = bralania_usb_load_path(dev_idx, path, (address + 3u) & ~3u, limit, &entry, &address, 0);
      Marshal.FreeHGlobal((IntPtr)path);
      if (result != 0)
      {
        return result;
      }
    }

    return 0;
  }

}
