/*
 * Builds, from board.ini, a list of board records and a list of named defines, then serves lookups
 * over the boards by index. Each board record embeds its chip, and the chip's board field points
 * back at the record, so code that holds only bralania_chip_current can still reach the board's
 * DRAM and core sets. BRALANIA_Chip_Init must run first. It rebuilds both lists, makes each board
 * current while its address map is set up, and leaves the first board current. Set selections and
 * the PLL scaler lookup all act on the current chip.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
  internal static def_s* root_def;
  internal static struct_s* root_struct;
  /// <summary>
  /// Null until BRALANIA_Chip_Init finds at least one board section. While it is null, the
  /// current-chip functions below return -1, 0 or null.
  /// </summary>
  internal static _bralania_chip_t* bralania_chip_current;
  /// <summary>
  /// Allocated once, on the first match in BRALANIA_Get_PLL_Scaler, and then reused, so each
  /// successful call overwrites the record that the previous call returned.
  /// </summary>
  internal static uint* bralania_pll_scaler;

  // Reads board.ini beside the program: a [define] section of "NAME value" lines, then one
  // section per board with arch, base, size, "dram MHz" + 18 values and "core MHz" + PLL lines.
  internal static int BRALANIA_Chip_Init()
  {
    freeRoot();
    // Stays null when the file has no board section, because the final return then takes its -1
    // branch instead of setting a chip.
    bralania_chip_current = null;
    // fopen does not keep the path, so the ANSI copy can be freed straight after the call.
    var path = (sbyte*)Marshal.StringToHGlobalAnsi(new string(BRALANIA_Get_Program_Path()) + "\\board.ini");
    var mode = stackalloc sbyte[] { (sbyte)'r', 0 };
    var pf = fopen(path, mode);
    Marshal.FreeHGlobal((IntPtr)path);
    if (pf == null)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, "board.ini not found");
      return -1;
    }

    var line = stackalloc sbyte[1024];
    // Space, tab, '=', ',' and CR all split tokens, so "arch = 2" and "arch 2" parse alike, and a
    // CR left by a CRLF line never ends up in a value.
    var delim = (sbyte*)Marshal.StringToHGlobalAnsi(" \t=,\r");
    var defines = false;
    def_s* last_def = null;
    struct_s* board = null;
    while (readline(line, pf) >= 0)
    {
      if (is_end(*line) != 0 || is_newline(*line) != 0)
      {
        continue;
      }

      if (is_section_begin(*line) != 0)
      {
        var end = line + 1;
        // Cuts the header at the first character that is_section_end accepts, or at the line end,
        // so the section name is the text after the first character. Only the exact name define
        // switches to define mode.
        while (is_end(*end) == 0 && is_section_end(*end) == 0)
        {
          end++;
        }

        *end = 0;
        defines = new string(line + 1) == "define";
        if (!defines)
        {
          // Every other section name starts a new board. It is zeroed, so its counts, its next
          // link and any value the section never sets begin at 0, and it is appended at the tail,
          // so board indexes follow file order.
          var next = (struct_s*)malloc((uint)sizeof(struct_s));
          *next = default;
          strncpy(next->name, line + 1, 51);
          // The back-pointer lets code that holds only the chip reach the board's sets and counts,
          // as BRALANIA_Set_DRAMSet does.
          next->chip.board = next;
          if (board == null)
          {
            root_struct = next;
          }
          else
          {
            board->next = next;
          }

          board = next;
        }

        continue;
      }

      // strtok keeps its position, so the strtok(null, ...) calls below continue on this same line
      // and read the values after the key.
      var key = strtok(line, delim);
      if (key == null)
      {
        continue;
      }

      var name = new string(key);
      if (defines)
      {
        var value = strtok(null, delim);
        var def = (def_s*)malloc((uint)sizeof(def_s));
        *def = default;
        strncpy(def->name, key, 51);
        // A define with no value gets 0. Defines are chained in file order.
        def->value = value != null ? getval(value) : 0;
        if (last_def == null)
        {
          root_def = def;
        }
        else
        {
          last_def->next = def;
        }

        last_def = def;
      }
      else if (board != null)
      {
        uint* dest = null;
        var count = 1;
        // An unknown key leaves dest null, so the value loop below reads nothing.
        switch (name)
        {
        case "arch":
          dest = &board->arch;
          break;
        case "base":
          // The base address lands in word 2 of the chip's memory map, which
          // bralania_usb_init_dram uses as the DRAM test address.
          dest = &board->chip.memory.word[2];
          break;
        case "size":
          dest = &board->chip.dram_size;
          break;
        case "dram":
          if (board->dram_count < struct_s.MAX_SETS)
          {
            // Each DRAM set takes DRAM_WORDS consecutive words, with word 0 holding the MHz, so
            // the second dram line fills from index DRAM_WORDS. Lines beyond MAX_SETS are ignored.
            dest = &board->dram[board->dram_count++ * struct_s.DRAM_WORDS];
            count = struct_s.DRAM_WORDS;
          }

          break;
        case "core":
          if (board->pll_count < struct_s.MAX_SETS)
          {
            // Core sets are pairs of [MHz, PLL value], so the third core line fills pll[4] and
            // pll[5].
            dest = &board->pll[board->pll_count++ * 2];
            count = 2;
          }

          break;
        }

        for (var i = 0; dest != null && i < count; i++)
        {
          var value = strtok(null, delim);
          // Values missing from the line are stored as 0, and a short line still counts as a set.
          dest[i] = value != null ? getval(value) : 0;
        }
      }
    }

    Marshal.FreeHGlobal((IntPtr)delim);
    fclose(pf);
    // Each board is made current in turn before its memory map is set up. The return then makes
    // the first board current again.
    for (var b = root_struct; b != null; b = b->next)
    {
      BRALANIA_Chip_Set_Current(&b->chip);
      BRALANIA_Chip_Setup_Address(&b->chip.memory);
    }

    return root_struct != null ? BRALANIA_Chip_Set_Current(&root_struct->chip) : -1;
  }

  internal static struct_s* bralania_chip_board(uint board_idx)
  {
    var board = root_struct;
    // An index past the last board walks off the list and yields null, which every lookup below
    // turns into its empty result.
    for (; board != null && board_idx != 0; board_idx--)
    {
      board = board->next;
    }

    return board;
  }

  internal static _bralania_chip_t* BRALANIA_Chip_Get(uint board_idx)
  {
    var board = bralania_chip_board(board_idx);
    return board != null ? &board->chip : null;
  }

  internal static int BRALANIA_Get_Board_Count()
  {
    var count = 0;
    for (var board = root_struct; board != null; board = board->next)
    {
      count++;
    }

    return count;
  }

  internal static sbyte* BRALANIA_Get_Board_Name(uint board_idx)
  {
    var board = bralania_chip_board(board_idx);
    return board != null ? board->name : null;
  }

  internal static int BRALANIA_Get_DRAMSet_Count(uint board_idx)
  {
    var board = bralania_chip_board(board_idx);
    return board != null ? (int)board->dram_count : 0;
  }

  // The 18 values of a DRAM set, after its frequency: read and stored in place.
  internal static uint* BRALANIA_Get_DRAMSet_Values(uint board_idx, uint set_idx)
  {
    var board = bralania_chip_board(board_idx);
    if (board == null || set_idx >= board->dram_count)
    {
      return null;
    }

    // Skips the frequency word, so values[-1] is the MHz. For example, set 1 starts at
    // dram[DRAM_WORDS + 1].
    return &board->dram[set_idx * struct_s.DRAM_WORDS + 1];
  }

  internal static int BRALANIA_Get_DRAMSet_Frequency(uint board_idx, uint set_idx)
  {
    var values = BRALANIA_Get_DRAMSet_Values(board_idx, set_idx);
    return values != null ? (int)values[-1] : 0;
  }

  internal static int BRALANIA_Get_PLLSet_Count(uint board_idx)
  {
    var board = bralania_chip_board(board_idx);
    return board != null ? (int)board->pll_count : 0;
  }

  internal static int BRALANIA_Get_PLLSet_Frequency(uint board_idx, uint set_idx)
  {
    var board = bralania_chip_board(board_idx);
    if (board == null || set_idx >= board->pll_count)
    {
      return 0;
    }

    return (int)board->pll[set_idx * 2];
  }

  internal static int BRALANIA_Set_DRAMSet(uint set_idx)
  {
    var chip = bralania_chip_current;
    // Only checks the index against the current board's count. The choice is read later by
    // bralania_usb_init_dram.
    if (chip == null || set_idx >= chip->board->dram_count)
    {
      return -1;
    }

    chip->dram_set = set_idx;
    return 0;
  }

  internal static int BRALANIA_Set_PLLSet(uint set_idx)
  {
    var chip = bralania_chip_current;
    if (chip == null || set_idx >= chip->board->pll_count)
    {
      return -1;
    }

    chip->pll_set = set_idx;
    return 0;
  }

  internal static uint BRALANIA_Get_DRAM_SIZE()
  {
    return bralania_chip_current != null ? bralania_chip_current->dram_size : 0;
  }

  // The record of the current board for this arch and these core and DRAM frequencies: [0] arch,
  // [1] core MHz, [2] DRAM MHz, [3] the core set's PLL value, [4] the post scaler (core / DRAM).
  internal static uint* BRALANIA_Get_PLL_Scaler(uint arch_ver, uint core_freq, uint dram_freq)
  {
    var chip = bralania_chip_current;
    // A different arch, no current chip, or a zero DRAM frequency (which would divide by zero
    // below) gives null.
    if (chip == null || chip->board->arch != arch_ver || dram_freq == 0)
    {
      return null;
    }

    var board = chip->board;
    for (uint i = 0; i < board->pll_count; i++)
    {
      // Only the first core set whose MHz equals core_freq is used.
      if (board->pll[i * 2] == core_freq)
      {
        if (bralania_pll_scaler == null)
        {
          // The 20 bytes hold the five uint words of the record.
          bralania_pll_scaler = BRALANIA_Memory_Alloc(20);
        }

        bralania_pll_scaler[0] = arch_ver;
        bralania_pll_scaler[1] = core_freq;
        bralania_pll_scaler[2] = dram_freq;
        bralania_pll_scaler[3] = board->pll[i * 2 + 1];
        // Integer division: core 400 and DRAM 150 give 2.
        bralania_pll_scaler[4] = core_freq / dram_freq;
        return bralania_pll_scaler;
      }
    }

    return null;
  }
}
