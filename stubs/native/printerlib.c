/* Stand-in for the printer vendor's native library (PrinterLib) used by
   ClonerMetro's NativeMethods, for running ClonerMetro under Mono on Linux:
   XOR file encoding, printer information by SNMP GET, a search over an
   address list from the environment, and sending data to TCP port 9100. */
#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <poll.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define OUTMAX 3000 /* bytes written to a caller's buffer, NUL included */
#define NFIELD 7

/* Open a file by a path that may use Windows '\\' separators. */
static FILE *open_path(const char *path, const char *mode)
{
    char p[4096], *c;
    snprintf(p, sizeof p, "%s", path);
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return fopen(p, mode);
}

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

void DllInit(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    srand(tv.tv_sec ^ tv.tv_usec ^ getpid());
}

/* ---- file encoding: XOR 0xA5, its own inverse ---- */

void DecodeXMLFile(const char *src, const char *dst)
{
    FILE *f = src && dst ? open_path(src, "rb") : NULL;
    unsigned char *buf = NULL;
    size_t n = 0, cap = 0, i, r;
    if (!f) return;
    do {
        if (n == cap) {
            unsigned char *nb = realloc(buf, cap = cap ? cap * 2 : 65536);
            if (!nb) { free(buf); fclose(f); return; }
            buf = nb;
        }
        n += r = fread(buf + n, 1, cap - n, f);
    } while (r > 0);
    fclose(f);
    for (i = 0; i < n; i++) buf[i] ^= 0xA5;
    if ((f = open_path(dst, "wb"))) {
        if (fwrite(buf, 1, n, f) != n) fprintf(stderr, "PrinterLib: write %s failed\n", dst);
        fclose(f);
    }
    free(buf);
}

/* ---- minimal BER ---- */

/* Append tag, length and content at b + *n. */
static void tlv(unsigned char *b, int *n, int tag, const void *v, int len)
{
    b[(*n)++] = tag;
    if (len >= 256) b[(*n)++] = 0x82, b[(*n)++] = len >> 8;
    else if (len >= 128) b[(*n)++] = 0x81;
    b[(*n)++] = len & 255;
    memcpy(b + *n, v, len);
    *n += len;
}

static void put_int(unsigned char *b, int *n, long v)
{
    unsigned char c[8];
    int k = 8, i;
    for (i = 7; i >= 0; i--, v >>= 8) c[i] = v & 255;
    while (k > 1 && ((c[8 - k] == 0 && !(c[9 - k] & 0x80)) || (c[8 - k] == 255 && (c[9 - k] & 0x80)))) k--;
    tlv(b, n, 0x02, c + 8 - k, k);
}

/* Dotted OID to BER content; returns its length. */
static int oid_enc(const char *s, unsigned char *out)
{
    unsigned long a[64];
    int k = 0, n = 0, i, j;
    while (*s && k < 64) {
        a[k++] = strtoul(s, (char **)&s, 10);
        if (*s == '.') s++;
    }
    a[1] += 40 * a[0];
    for (i = 1; i < k; i++) {
        unsigned char t[10];
        for (j = 0; j == 0 || a[i]; a[i] >>= 7) t[j++] = a[i] & 0x7F;
        while (j--) out[n++] = t[j] | (j ? 0x80 : 0);
    }
    return n;
}

static void oid_dec(const unsigned char *v, int len, char *out, int cap)
{
    unsigned long x = 0;
    int i, o = 0;
    *out = 0;
    for (i = 0; i < len && o < cap - 24; i++) {
        x = (x << 7) | (v[i] & 0x7F);
        if (v[i] & 0x80) continue;
        if (o == 0) o = sprintf(out, "%lu.%lu", x < 80 ? x / 40 : 2, x < 80 ? x % 40 : x - 80);
        else o += sprintf(out + o, ".%lu", x);
        x = 0;
    }
}

/* Read one TLV at *p (not beyond end); returns 0 if malformed. */
static int rd(const unsigned char **p, const unsigned char *end, int *tag, const unsigned char **v, int *len)
{
    const unsigned char *q = *p;
    int l, k;
    if (end - q < 2) return 0;
    *tag = *q++;
    l = *q++;
    if (l & 0x80) {
        k = l & 0x7F;
        if (k < 1 || k > 3 || end - q < k) return 0;
        for (l = 0; k--; ) l = (l << 8) | *q++;
    }
    if (end - q < l) return 0;
    *v = q, *len = l, *p = q + l;
    return 1;
}

static long long get_int(const unsigned char *v, int len, int is_signed)
{
    long long x = is_signed && len && (v[0] & 0x80) ? -1 : 0;
    while (len-- > 0) x = (x << 8) | *v++;
    return x;
}

/* ---- SNMP GET ---- */

/* Same order as the output parameters of Printer_GetInfo_From_Address. */
static const char *oids[NFIELD] = {
    "1.3.6.1.2.1.2.2.1.6.1",   /* ifPhysAddress -> mac */
    "1.3.6.1.2.1.1.2.0",       /* sysObjectID */
    "1.3.6.1.2.1.1.1.0",       /* sysDescr */
    "1.3.6.1.2.1.1.5.0",       /* sysName */
    "1.3.6.1.2.1.1.6.0",       /* sysLocation */
    "1.3.6.1.2.1.25.3.2.1.3.1",/* hrDeviceDescr */
    "1.3.6.1.2.1.1.3.0",       /* sysUpTime */
};

static int build_get(unsigned char *msg, const char *community, long reqid)
{
    unsigned char vbl[1024], vb[64], o[64], pdu[1200], body[1500];
    int nvbl = 0, npdu = 0, nbody = 0, n = 0, i, k, clen = strlen(community);
    if (clen > 200) clen = 200;
    for (i = 0; i < NFIELD; i++) {
        k = 0;
        n = oid_enc(oids[i], o);
        tlv(vb, &k, 0x06, o, n);
        vb[k++] = 0x05, vb[k++] = 0x00;
        tlv(vbl, &nvbl, 0x30, vb, k);
    }
    put_int(pdu, &npdu, reqid);
    put_int(pdu, &npdu, 0);
    put_int(pdu, &npdu, 0);
    tlv(pdu, &npdu, 0x30, vbl, nvbl);
    put_int(body, &nbody, 0); /* SNMP v1 */
    tlv(body, &nbody, 0x04, community, clen);
    tlv(body, &nbody, 0xA0, pdu, npdu);
    n = 0;
    tlv(msg, &n, 0x30, body, nbody);
    return n;
}

/* Parse a GetResponse; fill out[] (may hold NULLs). Returns 1 if it is the answer to reqid. */
static int parse_response(const unsigned char *p, int len, long reqid, char **out)
{
    const unsigned char *end = p + len, *v, *q, *vbe;
    int tag, l, i, j;
    char oid[256];
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x30) return 0;
    p = v, end = v + l;
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x02) return 0;           /* version */
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x04) return 0;           /* community */
    if (!rd(&p, end, &tag, &v, &l) || tag != 0xA2) return 0;           /* GetResponse */
    p = v, end = v + l;
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x02 || get_int(v, l, 1) != reqid) return 0;
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x02 || get_int(v, l, 1) != 0) return 0; /* error-status */
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x02) return 0;
    if (!rd(&p, end, &tag, &v, &l) || tag != 0x30) return 0;
    p = v, end = v + l;
    while (p < end) {
        if (!rd(&p, end, &tag, &v, &l) || tag != 0x30) return 0;
        q = v, vbe = v + l;
        if (!rd(&q, vbe, &tag, &v, &l) || tag != 0x06) return 0;
        oid_dec(v, l, oid, sizeof oid);
        if (!rd(&q, vbe, &tag, &v, &l)) return 0;
        for (i = 0; i < NFIELD && strcmp(oid, oids[i]); i++) ;
        if (i == NFIELD || !out[i]) continue;
        out[i][0] = 0;
        if (tag == 0x04 && i == 0)                                     /* MAC as hex */
            for (j = 0; j < l && j * 2 < OUTMAX - 2; j++) sprintf(out[i] + j * 2, "%02X", v[j]);
        else if (tag == 0x04) {
            j = l < OUTMAX - 1 ? l : OUTMAX - 1;
            memcpy(out[i], v, j);
            out[i][j] = 0;
        } else if (tag == 0x06)
            oid_dec(v, l, out[i], OUTMAX);
        else if (tag == 0x02)
            sprintf(out[i], "%lld", get_int(v, l, 1));
        else if (tag >= 0x41 && tag <= 0x46 && tag != 0x44)            /* Counter, Gauge, TimeTicks, Counter64 */
            sprintf(out[i], "%llu", (unsigned long long)get_int(v, l, 0));
    }
    return 1;
}

/* Copy address without [brackets]. */
static void host_of(const char *address, char *host, int cap)
{
    const char *s = address, *e;
    if (*s == '[') s++;
    e = strchr(s, ']');
    if (!e) e = s + strlen(s);
    if (e - s >= cap) e = s + cap - 1;
    memcpy(host, s, e - s);
    host[e - s] = 0;
}

/* Connected socket of the given type to address:port, or -1. TCP connect waits at most ms. */
static int open_socket(const char *address, const char *port, int type, int ms)
{
    struct addrinfo hints = {0}, *ai;
    char host[256];
    int fd, err = 0;
    socklen_t el = sizeof err;
    struct pollfd pf;
    if (!address || !*address) return -1;
    host_of(address, host, sizeof host);
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = type;
    if (getaddrinfo(host, port, &hints, &ai) != 0) return -1;
    fd = socket(ai->ai_family, type, 0);
    if (fd >= 0 && type == SOCK_STREAM) {
        fcntl(fd, F_SETFL, O_NONBLOCK);
        if (connect(fd, ai->ai_addr, ai->ai_addrlen) < 0) {
            pf.fd = fd, pf.events = POLLOUT;
            if (errno != EINPROGRESS || poll(&pf, 1, ms) != 1 ||
                getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &el) < 0 || err)
                close(fd), fd = -1;
        }
        if (fd >= 0) fcntl(fd, F_SETFL, 0);
    } else if (fd >= 0 && connect(fd, ai->ai_addr, ai->ai_addrlen) < 0)
        close(fd), fd = -1;
    freeaddrinfo(ai);
    return fd;
}

static long now_ms(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000L + t.tv_nsec / 1000000;
}

int Printer_GetInfo_From_Address(const char *address, const char *community, char *mac, char *sysOID,
                                 char *sysDescr, char *sysName, char *sysLocation, char *hrDeviceDescr,
                                 char *sysUpTime)
{
    char *out[NFIELD] = {mac, sysOID, sysDescr, sysName, sysLocation, hrDeviceDescr, sysUpTime};
    unsigned char msg[1600], *rx;
    long reqid = (rand() & 0x3FFFFFFF) + 1, deadline;
    int fd, n, i, ok = 0, tries;
    struct pollfd pf;
    for (i = 0; i < NFIELD; i++) if (out[i]) out[i][0] = 0;
    if ((fd = open_socket(address, "161", SOCK_DGRAM, 0)) < 0) return 0;
    if (!(rx = malloc(65536))) { close(fd); return 0; }
    n = build_get(msg, community ? community : "public", reqid);
    for (tries = 0; tries < 2 && !ok; tries++) {
        if (send(fd, msg, n, 0) != n) break;
        deadline = now_ms() + 1500;
        pf.fd = fd, pf.events = POLLIN;
        while (!ok && now_ms() < deadline && poll(&pf, 1, deadline - now_ms()) == 1) {
            int r = recv(fd, rx, 65536, 0);
            if (r < 0) { tries = 2; break; }  /* e.g. port unreachable */
            ok = parse_response(rx, r, reqid, out);
        }
    }
    free(rx);
    close(fd);
    return ok;
}

/* ---- search ---- */

struct result { char *f[8]; }; /* mac, sysOid, sysDescr, sysName, sysLocation, hrDeviceDescr, ipv4, ipv6 */
static struct result *results;
static int nresults, running, started;
static pthread_t search_thread;

/* Trim spaces and a leading '.' in place. */
static char *clean_oid(char *s)
{
    char *e;
    while (*s == ' ' || *s == '\t' || *s == '\r' || *s == '.') s++;
    for (e = s + strlen(s); e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r'); ) *--e = 0;
    return s;
}

static int oid_in_list(char *oid, const char *list)
{
    char *copy = strdup(list), *save, *t;
    int found = 0;
    oid = clean_oid(oid);
    for (t = strtok_r(copy, "\n", &save); t && !found; t = strtok_r(NULL, "\n", &save))
        found = *clean_oid(t) && !strcmp(clean_oid(t), oid);
    free(copy);
    return found;
}

static void *search_main(void *arg)
{
    char *oidlist = arg, *env = getenv("PRINTERLIB_SEARCH_LIST"), *community = getenv("PRINTERLIB_COMMUNITY");
    char *list = strdup(env ? env : ""), *save, *addr, *buf[6];
    int i;
    for (i = 0; i < 6; i++) buf[i] = malloc(OUTMAX);
    for (addr = strtok_r(list, " ,\t\r\n", &save); addr; addr = strtok_r(NULL, " ,\t\r\n", &save)) {
        struct result r, *nr;
        char host[256];
        if (!Printer_GetInfo_From_Address(addr, community ? community : "public",
                                          buf[0], buf[1], buf[2], buf[3], buf[4], buf[5], NULL)
            || !oid_in_list(buf[1], oidlist))
            continue;
        host_of(addr, host, sizeof host);
        for (i = 0; i < 6; i++) r.f[i] = strdup(buf[i]);
        r.f[6] = strdup(strchr(host, ':') ? "" : host);
        r.f[7] = strdup(strchr(host, ':') ? host : "");
        pthread_mutex_lock(&lock);
        nr = realloc(results, (nresults + 1) * sizeof *nr);
        if (nr) results = nr, results[nresults++] = r;
        pthread_mutex_unlock(&lock);
    }
    for (i = 0; i < 6; i++) free(buf[i]);
    free(list);
    free(oidlist);
    pthread_mutex_lock(&lock);
    running = 0;
    pthread_mutex_unlock(&lock);
    return NULL;
}

void PrinterSearch_REQ_Start(const char *sysOIDList)
{
    int i;
    if (started) pthread_join(search_thread, NULL), started = 0;
    pthread_mutex_lock(&lock);
    for (; nresults > 0; nresults--)
        for (i = 0; i < 8; i++) free(results[nresults - 1].f[i]);
    running = 1;
    pthread_mutex_unlock(&lock);
    started = pthread_create(&search_thread, NULL, search_main, strdup(sysOIDList ? sysOIDList : "")) == 0;
    if (!started) running = 0;
}

int PrinterSearch_Is_Running(void)
{
    int r;
    pthread_mutex_lock(&lock);
    r = running;
    pthread_mutex_unlock(&lock);
    return r;
}

int PrinterSearch_Result_GetNum(void)
{
    int n;
    pthread_mutex_lock(&lock);
    n = nresults;
    pthread_mutex_unlock(&lock);
    return n;
}

int PrinterSearch_Result_GetInfo(int index, char *mac, char *sysOid, char *sysDescr, char *sysName,
                                 char *sysLocation, char *hrDeviceDescr, char *ipv4, char *ipv6)
{
    char *out[8] = {mac, sysOid, sysDescr, sysName, sysLocation, hrDeviceDescr, ipv4, ipv6};
    int i, ok;
    pthread_mutex_lock(&lock);
    ok = index >= 0 && index < nresults;
    for (i = 0; i < 8; i++)
        if (out[i]) snprintf(out[i], OUTMAX, "%s", ok ? results[index].f[i] : "");
    pthread_mutex_unlock(&lock);
    return ok;
}

/* ---- raw printing port ---- */

int Printer_SendData_ViaPort9100(const char *address, const char *filePath)
{
    FILE *f = filePath ? open_path(filePath, "rb") : NULL;
    char buf[65536];
    size_t n;
    int fd, ok = 1;
    long deadline;
    struct pollfd pf;
    if (!f) return 0;
    if ((fd = open_socket(address, "9100", SOCK_STREAM, 3000)) < 0) { fclose(f); return 0; }
    while (ok && (n = fread(buf, 1, sizeof buf, f)) > 0) {
        size_t off = 0;
        while (ok && off < n) {
            ssize_t w = send(fd, buf + off, n - off, MSG_NOSIGNAL);
            if (w <= 0) ok = 0;
            else off += w;
        }
    }
    ok = ok && !ferror(f);
    fclose(f);
    shutdown(fd, SHUT_WR);
    deadline = now_ms() + 5000;
    pf.fd = fd, pf.events = POLLIN;
    while (ok && now_ms() < deadline && poll(&pf, 1, deadline - now_ms()) == 1) {
        ssize_t r = recv(fd, buf, sizeof buf, 0);
        if (r <= 0) { ok = r == 0; break; }  /* a reset means the data was not all taken */
    }
    close(fd);
    return ok;
}
