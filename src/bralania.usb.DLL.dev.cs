/*
 * Finds boards on the USB bus by vendor and product ID, keeps up to 32 of them in numbered slots,
 * and talks to them through vendor control requests and bulk transfers. A slot counts as open
 * while its handle is non-null, and its index is the dev_idx passed everywhere else. When a board
 * is opened in its boot ROM, its PLL and DRAM controller are programmed from the current chip's
 * selected sets. A thread can be bound to one slot so that its log lines name that slot. A scan
 * event lets a rescan loop wait briefly between passes.
 */
using System;

internal unsafe partial class Module1
{
  internal const ushort BRALANIA_USB_VENDOR_ID = 0x5AB1;
  internal const ushort BRALANIA_USB_PRODUCT_ID = 0x0D05;
  internal const byte BRALANIA_USB_GET_STATE = 0;
  internal const byte BRALANIA_USB_SET_ADDRESS = 1;
  internal const byte BRALANIA_USB_WRITE_WORD = 2;
  internal const byte BRALANIA_USB_READ_WORD = 3;
  internal const byte BRALANIA_USB_GO = 4;
  internal const uint BRALANIA_PLL_ADDRESS = 0xB0000000;
  internal const uint BRALANIA_DRAMC_ADDRESS = 0xB3010000;
  internal const uint BRALANIA_MAC_ADDRESS = 0xB3020000;
  internal const uint BRALANIA_DRAM_TEST_WORD = 0x5AA5C33C;

  internal struct bralania_usb_dev_s
  {
    public usb_device* dev;
    public usb_dev_handle* handle;
    public int init_dram;
  }

  /// <summary>
  /// Slot i is board dev_idx i. BRALANIA_USB_Dev_Valid treats a slot as open only while its handle
  /// is set.
  /// </summary>
  internal static readonly bralania_usb_dev_s[] bralania_usb_dev = new bralania_usb_dev_s[32];
  /// <summary>
  /// Holds the task ID bound to each slot, with 0 for none. One task is bound to at most one slot.
  /// </summary>
  internal static readonly uint[] bralania_usb_dev_task = new uint[32];
  internal static void* bralania_usb_scan_event;
  /// <summary>
  /// Entry i names the controller word at BRALANIA_DRAMC_ADDRESS + i * 4.
  /// </summary>
  internal static readonly string[] bralania_dramc_names =
  {
    "CFG", "EXT", "MODE", "TIM1", "TIM2", "REF", "DLL0", "DLL1", "DLL2", "DLL3", "EXT0", "EXT1", "EXT2", "EXT3", "DLLC", "DLLO",
  };

  // Opens every board on the bus and sets up the DRAM of those in the boot ROM. Returns the count.
  internal static int BRALANIA_USB_Init()
  {
    // Closes and clears every slot first, so the new boards fill slots from 0 with no gaps.
    BRALANIA_USB_Dev_Deinit();
    usb_init();
    usb_find_busses();
    usb_find_devices();
    var count = 0;
    for (var bus = usb_get_busses(); bus != null; bus = bus->next)
    {
      for (var dev = bus->devices; dev != null && count < 32; dev = dev->next)
      {
        // A matching board that fails to open does not take a slot, so the next matching board
        // reuses the same index.
        if (dev->descriptor.idVendor == BRALANIA_USB_VENDOR_ID && dev->descriptor.idProduct == BRALANIA_USB_PRODUCT_ID &&
            bralania_usb_dev_open(count, dev) == 0)
        {
          count++;
        }
      }
    }

    if (count == 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, "No board found");
    }

    return count;
  }

  internal static int bralania_usb_dev_open(int dev_idx, usb_device* dev)
  {
    var handle = usb_open(dev);
    if (handle == null)
    {
      return -1;
    }

    // On failure the handle is closed and the slot is left empty.
    if (usb_set_configuration(handle, 1) < 0 || usb_claim_interface(handle, 0) < 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Board {dev_idx}: {new string(usb_strerror())}");
      usb_close(handle);
      return -1;
    }

    // The slot must hold the handle before the state query, because the query reaches the board
    // through BRALANIA_USB_Dev_Get_Handle.
    bralania_usb_dev[dev_idx].dev = dev;
    bralania_usb_dev[dev_idx].handle = handle;
    var state = BRALANIA_USB_Dev_Get_State(dev_idx);
    // Only a board still in its boot ROM gets DRAM set-up. Any other answer, including no answer,
    // stores 0 and is logged as boot loader.
    bralania_usb_dev[dev_idx].init_dram = state == _bralania_state.BRALANIA_STATE_ROM ? bralania_usb_init_dram(dev_idx, handle) : 0;
    BRALANIA_Log(BRALANIA_LOG_INFO, $"Board {dev_idx}: {(state == _bralania_state.BRALANIA_STATE_ROM ? "boot ROM" : "boot loader")}");
    return 0;
  }

  // Writes the PLL of the selected core set and the controller words of the selected DRAM set,
  // then writes and reads back a DRAM word.
  internal static int bralania_usb_init_dram(int dev_idx, void* handle)
  {
    var chip = bralania_chip_current;
    // Needs a current chip whose selected DRAM and core sets are both in range.
    if (chip == null || chip->dram_set >= chip->board->dram_count || chip->pll_set >= chip->board->pll_count)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Board {dev_idx}: no DRAM or core set");
      return -1;
    }

    // Points past the set's frequency word, so values[-1] is its MHz for the messages.
    var values = &chip->board->dram[chip->dram_set * struct_s.DRAM_WORDS + 1];
    var result = BRALANIA_USB_Boot_Write(handle, 0, BRALANIA_PLL_ADDRESS, chip->board->pll[chip->pll_set * 2 + 1]);
    // The 16 controller words, at 4-byte steps, take values[2] through values[17]. The loop stops
    // at the first failed write.
    for (uint i = 0; i < 16 && result == 0; i++)
    {
      result = BRALANIA_USB_Boot_Write(handle, 0, BRALANIA_DRAMC_ADDRESS + i * 4, values[2 + i]);
    }

    uint data = 0;
    // This is the board's base address from board.ini; the test word is written there and read
    // back. If the read never runs, data stays 0 and the compare fails.
    var dram = chip->memory.word[2];
    if (result == 0 && BRALANIA_USB_Boot_Write(handle, 0, dram, BRALANIA_DRAM_TEST_WORD) == 0)
    {
      result = BRALANIA_USB_Simple_Memory_Read(handle, dram, &data);
    }

    if (result != 0 || data != BRALANIA_DRAM_TEST_WORD)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Board {dev_idx}: DRAM set-up at {values[-1]}MHz failed");
      return -1;
    }

    BRALANIA_Log(BRALANIA_LOG_DEBUG, $"Board {dev_idx}: DRAM set up at {values[-1]}MHz");
    return 0;
  }

  internal static void BRALANIA_USB_Dev_Deinit()
  {
    // Also drops thread bindings, so no thread keeps a slot prefix after a new scan.
    for (var i = 0; i < 32; i++)
    {
      BRALANIA_USB_Deconfigure(bralania_usb_dev[i].handle);
      bralania_usb_dev[i] = default;
      bralania_usb_dev_task[i] = 0;
    }
  }

  internal static int BRALANIA_USB_Dev_Valid(int dev_idx)
  {
    // The range check comes first, so an out-of-range index never touches the array.
    return dev_idx >= 0 && dev_idx < 32 && bralania_usb_dev[dev_idx].handle != null ? 1 : 0;
  }

  internal static void* BRALANIA_USB_Dev_Get_Handle(int dev_idx)
  {
    return BRALANIA_USB_Dev_Valid(dev_idx) != 0 ? bralania_usb_dev[dev_idx].handle : null;
  }

  internal static int BRALANIA_USB_Dev_Get_InitDram(int dev_idx)
  {
    return BRALANIA_USB_Dev_Valid(dev_idx) != 0 ? bralania_usb_dev[dev_idx].init_dram : -1;
  }

  // The slot bound to the calling thread when it is valid, else the first valid slot.
  internal static int BRALANIA_USB_Dev_Get_First_Index()
  {
    var bound = BRALANIA_USB_Dev_Get_Task_Index();
    if (BRALANIA_USB_Dev_Valid(bound) != 0)
    {
      return bound;
    }

    // Falls back to the lowest open slot, or returns -1 when none is open.
    for (var i = 0; i < 32; i++)
    {
      if (BRALANIA_USB_Dev_Valid(i) != 0)
      {
        return i;
      }
    }

    return -1;
  }

  // The board's state as it reports it now, or -1 when it does not answer.
  internal static _bralania_state BRALANIA_USB_Dev_Get_State(int dev_idx)
  {
    uint state;
    // Passes flag 1, as the read requests do, and the board answers with a 4-byte state word.
    if (BRALANIA_USB_Vendor_Request(BRALANIA_USB_Dev_Get_Handle(dev_idx), 1, BRALANIA_USB_GET_STATE, 0, 0, &state, 4u) != 0)
    {
      return (_bralania_state)(-1);
    }

    return (_bralania_state)state;
  }

  // Ties the calling thread to slot dev_idx, so its messages start with the slot.
  internal static int BRALANIA_USB_Dev_Bind_Task(int dev_idx)
  {
    if (dev_idx < 0 || dev_idx >= 32)
    {
      return -1;
    }

    var task = BRALANIA_OS_Get_Task_ID();
    // Clears this task from any other slot, so BRALANIA_USB_Dev_Get_Task_Index finds only the new
    // binding. The slot does not need to be open.
    for (var i = 0; i < 32; i++)
    {
      if (bralania_usb_dev_task[i] == task)
      {
        bralania_usb_dev_task[i] = 0;
      }
    }

    bralania_usb_dev_task[dev_idx] = task;
    return 0;
  }

  internal static int BRALANIA_USB_Dev_Get_Task_Index()
  {
    // Array.IndexOf gives -1 for an unbound thread, which the log code takes to mean no prefix.
    return Array.IndexOf(bralania_usb_dev_task, BRALANIA_OS_Get_Task_ID());
  }

  // The boot ROM takes a word as the boot loader does.
  internal static int BRALANIA_USB_Boot_Write(void* handle, int reserved, uint address, uint data)
  {
    return BRALANIA_USB_Simple_Memory_Write(handle, address, data);
  }

  internal static int BRALANIA_USB_Simple_Memory_Write(void* handle, uint address, uint data)
  {
    // The address is split into value and index halves, so 0xB3010004 goes as 0xB301 and 0x0004.
    // The 4 data bytes carry the word.
    var result = BRALANIA_USB_Vendor_Request(handle, 0, BRALANIA_USB_WRITE_WORD, (ushort)(address >> 16), (ushort)address, &data, 4u);
    if (result != 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Write 0x{address:X8} failed");
    }

    return result;
  }

  internal static int BRALANIA_USB_Simple_Memory_Read(void* handle, uint address, uint* data)
  {
    var result = BRALANIA_USB_Vendor_Request(handle, 1, BRALANIA_USB_READ_WORD, (ushort)(address >> 16), (ushort)address, data, 4u);
    if (result != 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Read 0x{address:X8} failed");
    }

    return result;
  }

  // Bulk transfers from address on: write on EP 0x01, read on EP 0x81.
  internal static int BRALANIA_USB_Bulk_Write(void* handle, uint address, sbyte* data, uint length)
  {
    // SET_ADDRESS carries the start address with no data, then the bulk transfer runs with a 5000
    // ms timeout. A short transfer counts as failure.
    if (BRALANIA_USB_Vendor_Request(handle, 0, BRALANIA_USB_SET_ADDRESS, (ushort)(address >> 16), (ushort)address, null, 0u) != 0 ||
        usb_bulk_write((usb_dev_handle*)handle, 0x01, data, (int)length, 5000) != (int)length)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Write of {length} bytes at 0x{address:X8} failed");
      return -1;
    }

    return 0;
  }

  internal static int BRALANIA_USB_Bulk_Read(void* handle, uint address, sbyte* data, uint length)
  {
    if (BRALANIA_USB_Vendor_Request(handle, 0, BRALANIA_USB_SET_ADDRESS, (ushort)(address >> 16), (ushort)address, null, 0u) != 0 ||
        usb_bulk_read((usb_dev_handle*)handle, 0x81, data, (int)length, 5000) != (int)length)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Read of {length} bytes at 0x{address:X8} failed");
      return -1;
    }

    return 0;
  }

  // Lists the board's PLL register and DRAM controller words.
  internal static int BRALANIA_Display_Device_DRAM(int dev_idx)
  {
    var handle = BRALANIA_USB_Dev_Get_Handle(dev_idx);
    uint data;
    // Binding the thread first makes every line logged below start with the slot.
    BRALANIA_USB_Dev_Bind_Task(dev_idx);
    if (BRALANIA_USB_Simple_Memory_Read(handle, BRALANIA_PLL_ADDRESS, &data) != 0)
    {
      return -1;
    }

    BRALANIA_Log(BRALANIA_LOG_INFO, $"PLL: 0x{data:X8}");
    for (uint i = 0; i < 16; i++)
    {
      if (BRALANIA_USB_Simple_Memory_Read(handle, BRALANIA_DRAMC_ADDRESS + i * 4, &data) != 0)
      {
        return -1;
      }

      BRALANIA_Log(BRALANIA_LOG_INFO, $"{bralania_dramc_names[i]}: 0x{data:X8}");
    }

    return 0;
  }

  // This board has no GPIO block.
  internal static int gpio_config(int dev_idx, ushort gpio_id)
  {
    return -1;
  }

  internal static int gpio_query_line(int dev_idx, ushort gpio_id, byte* state)
  {
    return -1;
  }

  // Opens the boards on the bus that are not open yet, then waits up to 100 ms for the scan event.
  internal static int BRALANIA_USB_Dev_Try_Scan()
  {
    usb_find_busses();
    usb_find_devices();
    var opened = 0;
    for (var bus = usb_get_busses(); bus != null; bus = bus->next)
    {
      for (var dev = bus->devices; dev != null; dev = dev->next)
      {
        // Both searches run again for each device, so a slot filled earlier in this pass is
        // already seen as taken and an open device is never opened twice.
        var slot = Array.FindIndex(bralania_usb_dev, open => open.dev == dev);
        var free = Array.FindIndex(bralania_usb_dev, open => open.handle == null);
        if (dev->descriptor.idVendor == BRALANIA_USB_VENDOR_ID && dev->descriptor.idProduct == BRALANIA_USB_PRODUCT_ID &&
            slot < 0 && free >= 0 && bralania_usb_dev_open(free, dev) == 0)
        {
          opened++;
        }
      }
    }

    var scan_event = bralania_scan_event();
    // The event is auto-reset, so a single BRALANIA_USB_Dev_Signal_Scan ends at most one wait
    // early.
    BRALANIA_OS_Wait_Event(&scan_event, 100u);
    return opened;
  }

  internal static int BRALANIA_USB_Dev_Signal_Scan()
  {
    var scan_event = bralania_scan_event();
    return BRALANIA_OS_Set_Event(&scan_event);
  }

  internal static void* bralania_scan_event()
  {
    if (bralania_usb_scan_event == null)
    {
      // Created on first use, auto-reset and unsignaled, and shared by the scan and signal calls.
      bralania_usb_scan_event = CreateEventW(null, 0, 0, null);
    }

    return bralania_usb_scan_event;
  }
}
