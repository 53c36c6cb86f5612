internal unsafe partial class Module1
{
  /// <summary>
  /// Program-header type of a loadable segment; only such segments that also have file bytes are
  /// transferred.
  /// </summary>
  internal const uint BRALANIA_ELF_PT_LOAD = 1;

  // Reads section index of the loaded section headers into memory.
  internal static int bralania_elf_load_section(bralania_elf_s* elf, ushort index, bralania_elf_section_s** section)
  {
    var header = &elf->section_headers[index];
    var loaded = (bralania_elf_section_s*)malloc((uint)sizeof(bralania_elf_section_s));
    if (loaded == null)
    {
      return -1;
    }

    loaded->size = (nint)header->sh_size;
    loaded->data = (sbyte*)malloc(header->sh_size + 1u);
    if (loaded->data == null || fseek(elf->file, (int)header->sh_offset, 0) != 0 ||
        fread(loaded->data, 1u, header->sh_size, elf->file) != header->sh_size)
    {
      // On any failure the partly built section is released and *section is left unchanged.
      bralania_elf_unload_section(loaded);
      return -1;
    }

    *section = loaded;
    return 0;
  }

  // Writes, or with verify compares, every loadable segment of an ELF file at its physical
  // address, below limit. Gives the entry point and the end of the highest segment.
  internal static int bralania_elf_load(int dev_idx, sbyte* path, uint limit, uint* entry, uint* end, int verify)
  {
    var mode = stackalloc sbyte[] { (sbyte)'r', (sbyte)'b', 0 };
    bralania_elf_s elf = default;
    elf.file = fopen(path, mode);
    // A failure to open the file or read either header table logs once and closes the partly
    // filled elf before returning.
    if (elf.file == null || bralania_elf_load_header(&elf) != 0 || bralania_elf_load_program_headers(&elf) != 0)
    {
      BRALANIA_Log(BRALANIA_LOG_ERROR, $"Cannot read ELF file {new string(path)}");
      bralania_elf_close(&elf);
      return -1;
    }

    var result = 0;
    *entry = elf.header->e_entry;
    // The loop stops at the first segment whose read or transfer fails, and that result is
    // returned.
    for (var i = 0; i < elf.header->e_phnum && result == 0; i++)
    {
      // Entries are stepped by e_phentsize, not by the struct size; with 32-byte entries, entry 2
      // starts at byte 64.
      var ph = (elf32_program_header_s*)((sbyte*)elf.program_headers + i * elf.header->e_phentsize);
      if (ph->p_type != BRALANIA_ELF_PT_LOAD || ph->p_filesz == 0)
      {
        continue;
      }

      var data = (sbyte*)malloc(ph->p_filesz);
      result = data != null && fseek(elf.file, (int)ph->p_offset, 0) == 0 && fread(data, 1u, ph->p_filesz, elf.file) == ph->p_filesz
        ? bralania_usb_transfer(dev_idx, ph->p_paddr, data, ph->p_filesz, limit, verify)
        : -1;
      free(data);
      *end = ph->p_paddr + ph->p_filesz > *end ? ph->p_paddr + ph->p_filesz : *end;
      if (result == 0)
      {
        BRALANIA_Log(BRALANIA_LOG_INFO, $"{(verify != 0 ? "Verified" : "Loaded")} {new string(path)}: {ph->p_filesz} bytes at 0x{ph->p_paddr:X8}");
      }
    }

    bralania_elf_close(&elf);
    return result;
  }
}
