/* win32.c - stand-in for the Windows system DLLs (msvcrt, kernel32, user32,
 * shell32, version) that Mono on Linux lacks.  It holds only the functions the
 * program calls at run time; plain libc names (strstr, malloc, ...) are found
 * through this library's libc dependency. The build makes it win32.so beside the program. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

/* ---- msvcrt ---- */
int _cprintf(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    int n = vprintf(fmt, ap);
    va_end(ap);
    return fflush(stdout), n;
}
int64_t _time64(int64_t *t) { int64_t now = time(NULL); if (t) *t = now; return now; }

/* fopen accepting Windows paths ("dir\\file"); mode "rb"/"wb" passes through. */
FILE *fopen(const char *path, const char *mode)
{
    static FILE *(*real)(const char *, const char *);
    if (!real) real = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, "fopen");
    if (!real || !path) { errno = EINVAL; return NULL; }
    char *p = strdup(path);
    if (!p) return NULL;
    for (char *q = p; *q; q++) if (*q == '\\') *q = '/';
    FILE *f = real(p, mode);
    free(p);
    return f;
}

/* ---- kernel32: module file name ---- */
uint32_t GetModuleFileNameA(void *module, char *buf, uint32_t size)
{
    char cmd[8192], full[PATH_MAX];
    if (module || !buf || !size) return 0;
    FILE *f = fopen("/proc/self/cmdline", "rb");
    if (!f) return 0;
    size_t n = fread(cmd, 1, sizeof cmd - 1, f);
    cmd[n] = 0;
    fclose(f);
    for (char *a = cmd; a < cmd + n; a += strlen(a) + 1) {
        size_t l = strlen(a);
        if (l < 4 || strcasecmp(a + l - 4, ".exe")) continue;
        char cwd[PATH_MAX + 1];  /* realpath fails for a missing file: then just prefix the cwd */
        if (!realpath(a, full))
            snprintf(full, sizeof full, "%s%s", *a == '/' || !getcwd(cwd, PATH_MAX) ? "" : strcat(cwd, "/"), a);
        uint32_t i;
        for (i = 0; full[i] && i < size - 1; i++) buf[i] = full[i] == '/' ? '\\' : full[i];
        buf[i] = 0;
        return i;
    }
    return 0;
}

/* ---- kernel32: INI files (UTF-16 API, UTF-8 file) ---- */
/* UTF-16 (BMP) -> malloc'd UTF-8; for a path, '\\' becomes '/'. */
static char *to_utf8(const uint16_t *w, int path)
{
    size_t n = 0;
    while (w && w[n]) n++;
    char *s = w ? malloc(n * 3 + 1) : NULL, *p = s;
    if (!s) return NULL;
    for (size_t i = 0; i < n; i++) {
        unsigned c = w[i] == '\\' && path ? '/' : w[i];
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = (char)(0xC0 | c >> 6); *p++ = (char)(0x80 | (c & 0x3F)); }
        else { *p++ = (char)(0xE0 | c >> 12); *p++ = (char)(0x80 | ((c >> 6) & 0x3F)); *p++ = (char)(0x80 | (c & 0x3F)); }
    }
    *p = 0;
    return s;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Parses a line in place: 1 for "[name]", 2 for "name=val", 0 otherwise. */
static int ini_line(char *line, char **name, char **val)
{
    char *s = trim(line), *e;
    if (*s == '[' && (e = strchr(s, ']'))) { *e = 0; *name = trim(s + 1); return 1; }
    if (*s != ';' && (e = strchr(s, '='))) { *e = 0; *name = trim(s); *val = trim(e + 1); return 2; }
    return 0;
}

uint32_t GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *deflt,
                                  uint16_t *buf, uint32_t size, const uint16_t *file)
{
    char *sec = to_utf8(section, 0), *k = to_utf8(key, 0), *path = to_utf8(file, 1);
    char *line = NULL, *name, *val, *found = NULL;
    size_t cap = 0;
    uint32_t n = 0;
    FILE *f = (sec && k && path) ? fopen(path, "rb") : NULL;
    if (f) {
        int in = 0;
        while (!found && getline(&line, &cap, f) >= 0) {
            int t = ini_line(line, &name, &val);
            if (t == 1) in = !strcasecmp(name, sec);
            else if (t == 2 && in && !strcasecmp(name, k)) found = strdup(val);
        }
        fclose(f);
    }
    if (buf && size) {
        if (found) {  /* UTF-8 -> UTF-16 (BMP) */
            for (const unsigned char *p = (const unsigned char *)found; *p && n < size - 1; n++) {
                unsigned c = *p++;
                if (c >= 0xE0 && p[0] && p[1]) { c = (c & 0x0F) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F); p += 2; }
                else if (c >= 0xC0 && p[0]) { c = (c & 0x1F) << 6 | (p[0] & 0x3F); p++; }
                buf[n] = (uint16_t)c;
            }
        } else if (deflt) {
            for (; deflt[n] && n < size - 1; n++) buf[n] = deflt[n];
        }
        buf[n] = 0;
    }
    free(found); free(line); free(sec); free(k); free(path);
    return n;
}

int WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *value,
                               const uint16_t *file)
{
    char *sec = to_utf8(section, 0), *k = to_utf8(key, 0), *v = to_utf8(value, 0), *path = to_utf8(file, 1);
    char *line = NULL, *out = NULL, *copy, *name, *val;
    size_t cap = 0, outlen = 0;
    int ok = 0;
    if (!sec || !path || (key && !k) || (value && !v)) goto done;
    FILE *o = open_memstream(&out, &outlen), *f = fopen(path, "rb");
    if (!o) { if (f) fclose(f); goto done; }
    int in = 0, did = 0, blanks = 0;
    while (f && getline(&line, &cap, f) >= 0) {
        line[strcspn(line, "\r\n")] = 0;
        if (!(copy = strdup(line))) break;
        int t = ini_line(copy, &name, &val);
        if (t == 1) {
            if (in && k && v && !did) { fprintf(o, "%s=%s\n", k, v); did = 1; }
            in = !strcasecmp(name, sec);
        }
        if (in && !k) { free(copy); continue; }             /* deleting the section */
        if (in && t == 2 && !strcasecmp(name, k) && !did) {  /* replace or delete key */
            did = 1;
            if (v) { for (; blanks; blanks--) fputc('\n', o); fprintf(o, "%s=%s\n", k, v); }
        } else if (in && !*trim(copy)) {
            blanks++;  /* hold blank lines so a new key goes right after the section's last line */
        } else {
            for (; blanks; blanks--) fputc('\n', o);
            fprintf(o, "%s\n", line);
        }
        free(copy);
    }
    if (f) fclose(f);
    if (in && k && v && !did) { fprintf(o, "%s=%s\n", k, v); did = 1; }
    for (; blanks; blanks--) fputc('\n', o);
    if (k && v && !did) fprintf(o, "[%s]\n%s=%s\n", sec, k, v);
    fclose(o);
    if ((f = fopen(path, "wb"))) ok = (fwrite(out, 1, outlen, f) == outlen) & (fclose(f) == 0);
done:
    free(out); free(line); free(sec); free(k); free(v); free(path);
    return ok;
}

/* ---- kernel32: mutexes, events, threads ---- */
uint32_t GetCurrentThreadId(void) { return (uint32_t)syscall(SYS_gettid); }

typedef struct obj {
    struct obj *next;
    int is_mutex, manual, state;   /* event: state = signaled */
    uint32_t owner, count;         /* mutex: owning thread id and recursion count */
    pthread_mutex_t m;
    pthread_cond_t c;
} obj;
static obj *objs;
static pthread_mutex_t objs_lock = PTHREAD_MUTEX_INITIALIZER;

static obj *new_obj(int is_mutex)
{
    obj *o = calloc(1, sizeof *o);
    if (!o) return NULL;
    pthread_condattr_t a;  /* timed waits use the monotonic clock */
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(&o->c, &a);
    pthread_condattr_destroy(&a);
    pthread_mutex_init(&o->m, NULL);
    o->is_mutex = is_mutex;
    pthread_mutex_lock(&objs_lock);
    o->next = objs, objs = o;
    pthread_mutex_unlock(&objs_lock);
    return o;
}

static obj *find_obj(void *h, int unlink)
{
    pthread_mutex_lock(&objs_lock);
    obj **pp = &objs;
    while (*pp && *pp != h) pp = &(*pp)->next;
    obj *o = *pp;
    if (o && unlink) *pp = o->next;
    pthread_mutex_unlock(&objs_lock);
    return o;
}

void *CreateMutexW(void *sa, int initialOwner, const uint16_t *name)
{
    obj *o = new_obj(1);
    (void)sa; (void)name;
    if (o && initialOwner) { o->owner = GetCurrentThreadId(); o->count = 1; }
    return o;
}

void *CreateEventW(void *sa, int manualReset, int initialState, const uint16_t *name)
{
    obj *o = new_obj(0);
    (void)sa; (void)name;
    if (o) { o->manual = manualReset; o->state = !!initialState; }
    return o;
}

int ReleaseMutex(void *h)
{
    obj *o = find_obj(h, 0);
    if (!o || !o->is_mutex) return 0;
    pthread_mutex_lock(&o->m);
    int ok = o->count && o->owner == GetCurrentThreadId();
    if (ok && !--o->count) { o->owner = 0; pthread_cond_broadcast(&o->c); }
    pthread_mutex_unlock(&o->m);
    return ok;
}

int SetEvent(void *h)
{
    obj *o = find_obj(h, 0);
    if (!o || o->is_mutex) return 0;
    pthread_mutex_lock(&o->m);
    o->state = 1;
    pthread_cond_broadcast(&o->c);
    pthread_mutex_unlock(&o->m);
    return 1;
}

uint32_t WaitForSingleObject(void *h, uint32_t ms)
{
    obj *o = find_obj(h, 0);
    if (!o) return 0xFFFFFFFFu;
    uint32_t me = GetCurrentThreadId(), r = 258;  /* WAIT_TIMEOUT */
    struct timespec end;
    clock_gettime(CLOCK_MONOTONIC, &end);
    long long ns = end.tv_nsec + (ms % 1000) * 1000000LL;
    end.tv_sec += ms / 1000 + ns / 1000000000, end.tv_nsec = ns % 1000000000;
    pthread_mutex_lock(&o->m);
    for (;;) {
        if (o->is_mutex && (!o->count || o->owner == me)) { o->owner = me; o->count++; r = 0; break; }
        if (!o->is_mutex && o->state) { if (!o->manual) o->state = 0; r = 0; break; }
        if (ms == 0xFFFFFFFFu) pthread_cond_wait(&o->c, &o->m);
        else if (pthread_cond_timedwait(&o->c, &o->m, &end) == ETIMEDOUT) break;
    }
    pthread_mutex_unlock(&o->m);
    return r;
}

int CloseHandle(void *h)
{
    obj *o = h ? find_obj(h, 1) : NULL;
    if (o) { pthread_cond_destroy(&o->c); pthread_mutex_destroy(&o->m); free(o); }
    return h != NULL;
}

int CancelIo(void *h) { (void)h; return 0; }

/* ---- user32: Mono's X11 windows have no system menu ---- */
void *GetSystemMenu(void *hwnd, int revert) { (void)hwnd; (void)revert; static int dummy; return &dummy; }
int AppendMenuW(void *menu, uint32_t flags, uintptr_t id, const uint16_t *text)
{ (void)menu; (void)flags; (void)id; (void)text; return 1; }
