/*
 * Filters messages by level and sends each one either to the window set by BRALANIA_Set_Callback
 * or to the console, with the sending thread's slot in front. BRALANIA_Log_Init must run first, to
 * create the console mutex and set the level to INFO.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
  internal const uint BRALANIA_LOG_ERROR = 0;
  internal const uint BRALANIA_LOG_INFO = 1;
  internal const uint BRALANIA_LOG_DEBUG = 2;

  internal static uint bralania_debug_level;
  internal static void* bralania_msg_mutex;
  internal static void* bralania_callback_form;

  [DllImport("msvcrt.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
  [SuppressUnmanagedCodeSecurity]
  public static extern int _cprintf(sbyte* p0);

  internal static int BRALANIA_Log_Init()
  {
    // DEBUG messages are dropped until the level is raised.
    bralania_debug_level = BRALANIA_LOG_INFO;
    if (bralania_msg_mutex == null)
    {
      bralania_msg_mutex = CreateMutexW(null, 0, null);
    }

    return bralania_msg_mutex != null ? 0 : -1;
  }

  // The form that form_add_message writes to; a zero enable leaves messages on the console.
  internal static int BRALANIA_Set_Callback(void* form, void* message_func, void* progress_func, int enable)
  {
    // Only form and enable are kept; the two function pointers are ignored.
    bralania_callback_form = enable != 0 ? form : null;
    return 0;
  }

  // Drops messages above the level; a message from a device's thread starts with its slot.
  internal static int BRALANIA_Log(uint level, string msg)
  {
    if (level > bralania_debug_level)
    {
      return 0;
    }

    // A -1 from an unbound thread means the message gets no prefix.
    var slot = BRALANIA_USB_Dev_Get_Task_Index();
    var text = (sbyte*)Marshal.StringToHGlobalAnsi((slot >= 0 ? slot + ": " : "") + msg + "\r\n");
    var form = bralania_callback_form;
    if (form != null)
    {
      form_add_message(form, text);
    }
    else if (BRALANIA_OS_Wait_Mutex(bralania_msg_mutex, uint.MaxValue) == bralania_wait_t.BRALANIA_WAIT_OK)
    {
      // _cprintf takes the text as its format string, so each % is doubled to print as itself. The
      // mutex keeps lines from different threads from interleaving.
      var line = (sbyte*)Marshal.StringToHGlobalAnsi(new string(text).Replace("%", "%%"));
      _cprintf(line);
      Marshal.FreeHGlobal((IntPtr)line);
      BRALANIA_OS_Release_Mutex(bralania_msg_mutex);
    }

    Marshal.FreeHGlobal((IntPtr)text);
    return 0;
  }
}
