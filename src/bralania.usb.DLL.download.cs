using System;

internal unsafe partial class Module1
{
  internal static uint serial_number;
  internal static uint initial_serial_number;
  internal static uint serial_increase_step = 1;

  // Set by the window in UUID mode; null in customized mode.
  internal static sbyte* serial_uuid;
  internal static sbyte* bralania_serial_text;

  // The serial text that firmware programming writes: the UUID, or serial_number in decimal.
  internal static sbyte* BRALANIA_Get_FWPROG_SerNum()
  {
    if (serial_uuid != null)
    {
      return serial_uuid;
    }

    if (bralania_serial_text == null)
    {
      bralania_serial_text = (sbyte*)malloc(16u);
    }

    var text = serial_number.ToString();
    for (var i = 0; i <= text.Length; i++)
    {
      bralania_serial_text[i] = i < text.Length ? (sbyte)text[i] : (sbyte)0;
    }

    return bralania_serial_text;
  }

  internal static int BRALANIA_USB_Download(int dev_idx, _boot_type_t type, uint flash_flag) => throw new NotImplementedException("issue 4");
  internal static int BRALANIA_USB_BLD_First(int dev_idx) => throw new NotImplementedException("issue 4");
  internal static int BRALANIA_USB_Check_FWPROG(int dev_idx) => throw new NotImplementedException("issue 4");
  internal static sbyte* BRALANIA_Get_FWPROG_Result_String() => throw new NotImplementedException("issue 4");
  internal static int bralania_elf_load_section(bralania_elf_s* elf, ushort index, bralania_elf_section_s** section) => throw new NotImplementedException("issue 4");
  internal static int BRALANIA_Test_Memory(int dev_idx, uint start, uint end, uint count, uint pattern, uint increment) => throw new NotImplementedException("issue 5");
  internal static sbyte* Get_Version_Msg() => throw new NotImplementedException("issue 6");
  internal static sbyte* BRALANIA_Get_Version_Type() => throw new NotImplementedException("issue 6");
  internal static int BRALANIA_Save_PTB(int dev_idx) => throw new NotImplementedException("issue 6");
  internal static int BRALANIA_Save_Kernel(int dev_idx) => throw new NotImplementedException("issue 6");
}
