/* Stand-in for the Windows kernel32 INI functions (GetPrivateProfileString,
   WritePrivateProfileString) and GetModuleHandle, for running ClonerMetro
   under Mono on Linux. */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Open a file by a path that may use Windows '\\' separators. */
static FILE *open_path(const char *path, const char *mode)
{
    char p[4096], *c;
    snprintf(p, sizeof p, "%s", path);
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return fopen(p, mode);
}

/* Whole file, NUL-terminated, or NULL if it cannot be read. */
static char *read_file(const char *path, long *len)
{
    FILE *f = path && *path ? open_path(path, "rb") : NULL;
    char *buf;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(*len + 1);
    if (buf) *len = fread(buf, 1, *len, f), buf[*len] = 0;
    fclose(f);
    return buf;
}

static int is_sp(char c) { return c == ' ' || c == '\t' || c == '\r'; }

static void trim(const char **s, const char **e)
{
    while (*s < *e && is_sp(**s)) (*s)++;
    while (*e > *s && is_sp((*e)[-1])) (*e)--;
}

/* Range [s,e) equals str, ignoring case. */
static int same(const char *s, const char *e, const char *str)
{
    return (size_t)(e - s) == strlen(str) && strncasecmp(s, str, e - s) == 0;
}

/* Where a section and a key sit in an INI text (offsets, -1 when absent). */
struct hit {
    long sec, sec_last;           /* header start, end of last non-blank line */
    long key, key_end;            /* key line start, and end including its line break */
    const char *val, *val_end;
};

static void scan(const char *buf, long len, const char *section, const char *key, struct hit *h)
{
    long pos = (len >= 3 && !memcmp(buf, "\xEF\xBB\xBF", 3)) ? 3 : 0;
    int in = 0;
    h->sec = h->key = -1;
    while (pos < len) {
        const char *s = buf + pos, *nl = memchr(s, '\n', len - pos);
        const char *e = nl ? nl : buf + len, *q;
        long next = nl ? nl + 1 - buf : len;
        trim(&s, &e);
        if (s < e && *s == '[') {
            if (in) break;
            q = memchr(s, ']', e - s);
            if (q) {
                const char *ns = s + 1, *ne = q;
                trim(&ns, &ne);
                if (section && same(ns, ne, section)) {
                    in = 1;
                    h->sec = pos;
                    h->sec_last = next;
                }
            }
        } else if (in && s < e) {
            h->sec_last = next;
            q = memchr(s, '=', e - s);
            if (*s != ';' && q && key && h->key < 0) {
                const char *ks = s, *ke = q;
                trim(&ks, &ke);
                if (same(ks, ke, key)) {
                    h->key = pos;
                    h->key_end = next;
                    h->val = q + 1;
                    h->val_end = e;
                    trim(&h->val, &h->val_end);
                }
            }
        }
        pos = next;
    }
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    long len = 0;
    char *buf;
    struct hit h;
    const char *v = def ? def : "", *ve = v + strlen(v);
    int n;
    if (!ret || size <= 0) return 0;
    buf = read_file(file, &len);
    if (buf && section && key) {
        scan(buf, len, section, key, &h);
        if (h.key >= 0) {
            v = h.val, ve = h.val_end;
            if (ve - v >= 2 && (*v == '"' || *v == '\'') && ve[-1] == *v) v++, ve--;
        }
    }
    n = ve - v < size - 1 ? (int)(ve - v) : size - 1;
    if (n < ve - v) while (n > 0 && (v[n] & 0xC0) == 0x80) n--; /* do not cut a UTF-8 character */
    memcpy(ret, v, n);
    ret[n] = 0;
    free(buf);
    return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    long len = 0, cut, resume; /* keep buf[0,cut), put the new text, keep buf[resume,len) */
    char *buf, *add = NULL;
    const char *eol;
    struct hit h;
    FILE *f;
    int ok;
    if (!section || !key || !value || !file || !*file) return 0;
    buf = read_file(file, &len);
    if (!buf) buf = calloc(1, 1), len = 0;
    if (!buf) return 0;
    eol = strchr(buf, '\n') && !strstr(buf, "\r\n") ? "\n" : "\r\n";
    scan(buf, len, section, key, &h);
    cut = resume = len;
    add = malloc(strlen(section) + strlen(key) + strlen(value) + 16);
    if (!add) { free(buf); return 0; }
    if (h.key >= 0) cut = h.key, resume = h.key_end;
    else if (h.sec >= 0) cut = resume = h.sec_last;
    if (h.sec >= 0)
        sprintf(add, "%s=%s%s", key, value, eol);
    else
        sprintf(add, "[%s]%s%s=%s%s", section, eol, key, value, eol);
    f = open_path(file, "wb");
    ok = f != NULL;
    if (f) {
        fwrite(buf, 1, cut, f);
        if (cut > 0 && buf[cut - 1] != '\n') fputs(eol, f);
        fputs(add, f);
        fwrite(buf + resume, 1, len - resume, f);
        ok = fclose(f) == 0;
    }
    free(add);
    free(buf);
    return ok;
}

void *GetModuleHandle(const char *name)
{
    (void)name;
    return dlopen(NULL, RTLD_LAZY);
}
