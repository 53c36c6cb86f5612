using System;

internal unsafe partial class Module1
{
  internal static readonly uint[] bralania_usb_dev_task = new uint[32];

  internal static int BRALANIA_USB_Init() => throw new NotImplementedException("issue 3");
  internal static void BRALANIA_USB_Dev_Deinit() => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Dev_Valid(int dev_idx) => throw new NotImplementedException("issue 3");
  internal static _bralania_state BRALANIA_USB_Dev_Get_State(int dev_idx) => throw new NotImplementedException("issue 3");
  internal static void* BRALANIA_USB_Dev_Get_Handle(int dev_idx) => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Dev_Get_InitDram(int dev_idx) => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Dev_Get_First_Index() => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Boot_Write(void* handle, int boot, uint address, uint data) => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Simple_Memory_Write(void* handle, uint address, uint data) => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_Display_Device_DRAM(int dev_idx) => throw new NotImplementedException("issue 3");
  internal static int gpio_config(int dev_idx, ushort gpio_id) => throw new NotImplementedException("issue 3");
  internal static int gpio_query_line(int dev_idx, ushort gpio_id, byte* state) => throw new NotImplementedException("issue 3");
  internal static int BRALANIA_USB_Dev_Try_Scan() => throw new NotImplementedException("issue 6");
  internal static int BRALANIA_USB_Dev_Signal_Scan() => throw new NotImplementedException("issue 6");

  // Ties the calling thread to slot dev_idx, so its messages start with the slot.
  internal static int BRALANIA_USB_Dev_Bind_Task(int dev_idx)
  {
    if (dev_idx < 0 || dev_idx >= 32)
    {
      return -1;
    }

    var task = BRALANIA_OS_Get_Task_ID();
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
    var task = BRALANIA_OS_Get_Task_ID();
    return Array.IndexOf(bralania_usb_dev_task, task);
  }
}
