/*
 * Tests a word range of a board's memory over USB. One method fills a host buffer with a counting
 * pattern and writes it to the device chunk by chunk. It then rebuilds the same values, compares
 * them with what it reads back, reports progress to the callback form and logs the outcome.
 */
using System;

internal unsafe partial class Module1
{
  // Makes count passes over [start, end): each fills the words with pattern, pattern + increment
  // and so on by bulk transfer, then reads them back. Returns 0 only when everything matched.
  internal static int BRALANIA_Test_Memory(int dev_idx, uint start, uint end, uint count, uint pattern, uint increment)
  {
    var handle = BRALANIA_USB_Dev_Get_Handle(dev_idx);
    var form = bralania_callback_form;
    // Rounds the span down to whole words. Start 0x80000000 and end 0x80000006 give 4 bytes. An
    // end at or below start gives 0, which skips every transfer and still logs a pass.
    var length = end > start ? (end - start) & ~3u : 0u;
    var chunks = (length + BRALANIA_TRANSFER_SIZE - 1) / BRALANIA_TRANSFER_SIZE;
    var expected = (uint*)malloc(BRALANIA_TRANSFER_SIZE);
    var read = (uint*)malloc(BRALANIA_TRANSFER_SIZE);
    var result = 0;
    var step = 0;
    if (form != null)
    {
      // Each chunk is visited twice per pass, once to write and once to read, so the bar has count
      // × chunks × 2 steps.
      form_set_progress_range(form, 0, (int)(count * chunks * 2));
    }

    for (uint pass = 0; pass < count && result == 0; pass++)
    {
      for (var reading = 0; reading < 2 && result == 0; reading++)
      {
        // Restarting at pattern for each phase lets the read phase regenerate exactly the values
        // the write phase sent, and every pass writes the same values.
        var value = pattern;
        for (uint offset = 0; offset < length && result == 0; offset += BRALANIA_TRANSFER_SIZE)
        {
          var size = Math.Min(BRALANIA_TRANSFER_SIZE, length - offset);
          for (uint i = 0; i < size / 4; i++, value += increment)
          {
            expected[i] = value;
          }

          result = reading == 0 ? BRALANIA_USB_Bulk_Write(handle, start + offset, (sbyte*)expected, size)
                                : BRALANIA_USB_Bulk_Read(handle, start + offset, (sbyte*)read, size);
          // Comparison runs only in the read phase. It ends at the first mismatch because result
          // becomes -1, so at most one mismatch is logged.
          for (uint i = 0; reading != 0 && result == 0 && i < size / 4; i++)
          {
            if (read[i] != expected[i])
            {
              BRALANIA_Log(BRALANIA_LOG_ERROR, $"Mismatch at 0x{start + offset + i * 4:X8}: 0x{expected[i]:X8} expected, 0x{read[i]:X8} read");
              result = -1;
            }
          }

          if (form != null)
          {
            form_set_progress_pos(form, ++step);
          }
        }
      }
    }

    free(expected);
    free(read);
    BRALANIA_Log(result == 0 ? BRALANIA_LOG_INFO : BRALANIA_LOG_ERROR,
      $"Memory test {(result == 0 ? "passed" : "failed")}: {count} passes over 0x{start:X8}-0x{end:X8}");
    return result;
  }
}
