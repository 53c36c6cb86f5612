/*
 * Holds the program folder path and reaches the Form_main behind a window handle for the download
 * code. It gives bralania_main the same connect, state and settings operations by writing int
 * fields at fixed offsets in the struct. Connecting sets one state per slot and an overall state.
 * Settings go to setting.ini in the program folder.
 */
using System;

internal unsafe partial class Module1
{
  internal static bool auto_download;
  internal static sbyte* auto_download_path;
  internal static sbyte* bralania_program_path;

  internal static int BRALANIA_Set_Program_Path(sbyte* path)
  {
    if (bralania_program_path == null)
    {
      // Allocated once and reused. After at most 259 bytes are copied, the last byte is forced to
      // 0.
      bralania_program_path = (sbyte*)malloc(260u);
    }

    strncpy(bralania_program_path, path, 259u);
    bralania_program_path[259] = 0;
    return 0;
  }

  internal static sbyte* BRALANIA_Get_Program_Path()
  {
    return bralania_program_path;
  }

  internal static usbtool.Form_main form_find(void* pHandle)
  {
    // pHandle must be the window handle of a Form_main; the cast fails for any other control.
    return (usbtool.Form_main)System.Windows.Forms.Control.FromHandle(new IntPtr(pHandle));
  }

  internal static bool form_get_pre_download(void* pHandle)
  {
    return form_find(pHandle).GetPreDownload();
  }

  internal static int form_get_pre_download_data(void* pHandle, uint** data, uint* count)
  {
    form_find(pHandle).GetPreDownloadData(data, count);
    return 0;
  }

  internal static int form_get_load_hal(void* pHandle)
  {
    return form_find(pHandle).GetLoadHAL();
  }

  internal static int form_get_ram_info(void* pHandle, uint* addr, uint* size)
  {
    form_find(pHandle).GetRAMInfo(addr, size);
    return 0;
  }

  internal static int form_get_file_info(void* pHandle, sbyte* code, sbyte* memd, sbyte* sub1, sbyte* data, uint buf_size)
  {
    form_find(pHandle).GetFileInfo(code, memd, sub1, data, buf_size);
    return 0;
  }

  // The twins of Form_main's methods for bralania_main, on its own fields.
  internal static void bralania_main_set_state(bralania_main* main, int state)
  {
    *((int*)main + 26) = state;
  }

  internal static void bralania_main_show_time(bralania_main* main, int seconds)
  {
    BRALANIA_Log(BRALANIA_LOG_INFO, $"Time: {seconds / 60:D2}:{seconds % 60:D2}");
  }

  internal static void bralania_main_show_msg(bralania_main* main, sbyte* msg)
  {
    BRALANIA_Log(BRALANIA_LOG_INFO, new string(msg));
  }

  /// <summary>
  /// Slot states are consecutive ints from index 27, so slots 0 to 31 cover ints 27 to 58.
  /// </summary>
  internal static void bralania_main_set_dev_state(bralania_main* main, int dev_idx, int state)
  {
    *((int*)main + 27 + dev_idx) = state;
  }

  // Its configuration is the struct's own fields, so there is nothing to read in.
  internal static void bralania_main_update_config(bralania_main* main)
  {
  }

  // Nothing waits for the end of its memory test but the state that MemTestProcess sets.
  internal static void bralania_main_end_memtest(bralania_main* main)
  {
  }

  internal static int bralania_main_do_connect(bralania_main* main)
  {
    // Finding no board gives -1 and leaves the states as they were.
    if (BRALANIA_USB_Init() <= 0)
    {
      return -1;
    }

    // The overall state is 1 unless some open board's DRAM set-up failed, which makes it 2. A
    // board opened in the boot loader counts as 1.
    var state = 1;
    for (var i = 0; i < 32; i++)
    {
      if (BRALANIA_USB_Dev_Valid(i) != 0)
      {
        var dev_state = BRALANIA_USB_Dev_Get_InitDram(i) < 0 ? 2 : 1;
        bralania_main_set_dev_state(main, i, dev_state);
        state = dev_state == 2 ? 2 : state;
      }
    }

    bralania_main_set_state(main, state);
    return 0;
  }

  internal static void bralania_main_disconnect(bralania_main* main)
  {
    BRALANIA_USB_Deinit();
    for (var i = 0; i < 32; i++)
    {
      bralania_main_set_dev_state(main, i, 0);
    }

    bralania_main_set_state(main, 0);
  }

  // Saves or restores the boot type, options, memory test and target fields in setting.ini.
  internal static int bralania_main_update_registry(bralania_main* main, int isSave)
  {
    var buffer = stackalloc char[16];
    fixed (char* app = "Main", file = new string(bralania_main_get_program_path(main)) + "\\setting.ini")
    {
      // Each listed int index is saved under the key FieldN as an unsigned decimal.
      foreach (var field in new[] { 23, 24, 25, 66, 70, 71, 72, 73, 74, 75, 76 })
      {
        // When loading, the current value serves as the default, so a missing key keeps it. A -1
        // saved as 4294967295 reads back as -1 through the unchecked cast.
        fixed (char* key = "Field" + field, val = ((uint)*((int*)main + field)).ToString())
        {
          if (isSave != 0)
          {
            WritePrivateProfileStringW(app, key, val, file);
          }
          else if (GetPrivateProfileStringW(app, key, val, buffer, 16u, file) != 0)
          {
            *((int*)main + field) = (int)uint.Parse(new string(buffer));
          }
        }
      }
    }

    return 0;
  }
}
