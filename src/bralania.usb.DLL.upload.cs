using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
  internal const int BRALANIA_PTB_SIZE = 512;

  internal static sbyte* bralania_version_msg;
  internal static sbyte* bralania_version_type;

  // The version text of the last PTB upload, empty when it had none.
  internal static sbyte* Get_Version_Msg()
  {
    if (bralania_version_msg == null)
    {
      bralania_version_msg = (sbyte*)malloc(BRALANIA_PTB_SIZE + 1);
      *bralania_version_msg = 0;
    }

    return bralania_version_msg;
  }

  internal static sbyte* BRALANIA_Get_Version_Type()
  {
    if (bralania_version_type == null)
    {
      bralania_version_type = (sbyte*)Marshal.StringToHGlobalAnsi("PTB Version");
    }

    return bralania_version_type;
  }

  // Writes the first 512 bytes of flash to ptb.bin in the program folder. Printable text at their
  // start becomes the version message.
  internal static int BRALANIA_Save_PTB(int dev_idx)
  {
    var ptb = stackalloc sbyte[BRALANIA_PTB_SIZE];
    var path = (sbyte*)Marshal.StringToHGlobalAnsi(new string(BRALANIA_Get_Program_Path()) + "\\ptb.bin");
    var result = bralania_usb_save(dev_idx, path, ptb, BRALANIA_PTB_SIZE);
    Marshal.FreeHGlobal((System.IntPtr)path);
    var msg = Get_Version_Msg();
    var i = 0;
    for (; result == 0 && i < BRALANIA_PTB_SIZE && ptb[i] >= 0x20 && ptb[i] < 0x7F; i++)
    {
      msg[i] = ptb[i];
    }

    msg[i] = 0;
    return result;
  }

  // Writes the flash, up to its last byte that is not 0xFF, to the firmware saving file.
  internal static int BRALANIA_Save_Kernel(int dev_idx)
  {
    var path = bralania_file[4];
    var flash = (sbyte*)malloc(BRALANIA_FLASH_SIZE);
    var result = path != null && flash != null ? bralania_usb_save(dev_idx, path, flash, BRALANIA_FLASH_SIZE) : -1;
    free(flash);
    return result;
  }

  // Reads size bytes of flash into buffer and writes them, without the trailing 0xFF bytes of a
  // whole flash, to the file at path.
  internal static int bralania_usb_save(int dev_idx, sbyte* path, sbyte* buffer, uint size)
  {
    var limit = BRALANIA_FLASH_ADDRESS + BRALANIA_FLASH_SIZE;
    if (bralania_usb_transfer(dev_idx, BRALANIA_FLASH_ADDRESS, buffer, size, limit, 2) != 0)
    {
      return -1;
    }

    var length = size;
    while (size == BRALANIA_FLASH_SIZE && length > 0 && buffer[length - 1] == -1)
    {
      length--;
    }

    var mode = stackalloc sbyte[] { (sbyte)'w', (sbyte)'b', 0 };
    var pf = fopen(path, mode);
    if (pf == null || fwrite(buffer, 1u, length, pf) != length)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Cannot write {new string(path)}");
      if (pf != null)
      {
        fclose(pf);
      }

      return -1;
    }

    fclose(pf);
    BRALANIA_Log(BRALANIA_LOG_INFO, $"Saved {length} bytes of flash to {new string(path)}");
    return 0;
  }
}
