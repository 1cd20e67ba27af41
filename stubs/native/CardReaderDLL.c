/* Stand-in for CardReaderDLL.dll, the social-security card reader's Windows library (not the real one).
 * ZJ_Hmac_SM3: outMsg gets 75 characters: the timestamp as 10 digits, ':' and the 64 hex digits of
 *   HMAC-SM3 keyed with secret over key + timestamp + request_body (all NUL-terminated strings).
 * ZJ_ReadCardInfo_NoPin: the card laid on the reader is the file card.json beside this library;
 *   outMsg (3000 bytes) gets its JSON. Without the file: -1 and outMsg untouched. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

typedef struct { uint32_t v[8]; unsigned char buf[64]; size_t used; uint64_t total; } sm3;

static uint32_t rotl(uint32_t x, int n) { n %= 32; return n ? (x << n) | (x >> (32 - n)) : x; }
static uint32_t p0(uint32_t x) { return x ^ rotl(x, 9) ^ rotl(x, 17); }
static uint32_t p1(uint32_t x) { return x ^ rotl(x, 15) ^ rotl(x, 23); }

static void sm3_block(sm3 *s, const unsigned char *b)
{
    uint32_t w[68], r[8], ss1, ss2, tt1, tt2;
    int j;
    for (j = 0; j < 16; j++) w[j] = (uint32_t)b[4 * j] << 24 | b[4 * j + 1] << 16 | b[4 * j + 2] << 8 | b[4 * j + 3];
    for (j = 16; j < 68; j++) w[j] = p1(w[j - 16] ^ w[j - 9] ^ rotl(w[j - 3], 15)) ^ rotl(w[j - 13], 7) ^ w[j - 6];
    memcpy(r, s->v, sizeof r);
    for (j = 0; j < 64; j++) {
        ss1 = rotl(rotl(r[0], 12) + r[4] + rotl(j < 16 ? 0x79cc4519 : 0x7a879d8a, j), 7);
        ss2 = ss1 ^ rotl(r[0], 12);
        tt1 = (j < 16 ? r[0] ^ r[1] ^ r[2] : (r[0] & r[1]) | (r[0] & r[2]) | (r[1] & r[2])) + r[3] + ss2 + (w[j] ^ w[j + 4]);
        tt2 = (j < 16 ? r[4] ^ r[5] ^ r[6] : (r[4] & r[5]) | (~r[4] & r[6])) + r[7] + ss1 + w[j];
        r[3] = r[2]; r[2] = rotl(r[1], 9); r[1] = r[0]; r[0] = tt1;
        r[7] = r[6]; r[6] = rotl(r[5], 19); r[5] = r[4]; r[4] = p0(tt2);
    }
    for (j = 0; j < 8; j++) s->v[j] ^= r[j];
}

static void sm3_init(sm3 *s)
{
    static const uint32_t iv[8] = { 0x7380166f, 0x4914b2b9, 0x172442d7, 0xda8a0600, 0xa96f30bc, 0x163138aa, 0xe38dee4d, 0xb0fb0e4e };
    memcpy(s->v, iv, sizeof iv);
    s->used = 0; s->total = 0;
}

static void sm3_update(sm3 *s, const unsigned char *p, size_t n)
{
    s->total += n;
    while (n--) {
        s->buf[s->used++] = *p++;
        if (s->used == 64) { sm3_block(s, s->buf); s->used = 0; }
    }
}

static void sm3_final(sm3 *s, unsigned char out[32])
{
    uint64_t bits = s->total * 8;
    unsigned char pad = 0x80, len[8];
    int i;
    for (i = 0; i < 8; i++) len[i] = (unsigned char)(bits >> (56 - 8 * i));
    sm3_update(s, &pad, 1);
    pad = 0;
    while (s->used != 56) sm3_update(s, &pad, 1);
    sm3_update(s, len, 8);
    for (i = 0; i < 32; i++) out[i] = (unsigned char)(s->v[i / 4] >> (24 - 8 * (i % 4)));
}

int ZJ_Hmac_SM3(const char *key, const char *secret, const char *unix_timestamp, const char *request_body, char *outMsg)
{
    unsigned char k[64] = { 0 }, pad[64], digest[32];
    size_t n = strlen(secret);
    sm3 s;
    int i;
    if (n > 64) { sm3_init(&s); sm3_update(&s, (const unsigned char *)secret, n); sm3_final(&s, k); }
    else memcpy(k, secret, n);
    for (i = 0; i < 64; i++) pad[i] = k[i] ^ 0x36;
    sm3_init(&s);
    sm3_update(&s, pad, 64);
    sm3_update(&s, (const unsigned char *)key, strlen(key));
    sm3_update(&s, (const unsigned char *)unix_timestamp, strlen(unix_timestamp));
    sm3_update(&s, (const unsigned char *)request_body, strlen(request_body));
    sm3_final(&s, digest);
    for (i = 0; i < 64; i++) pad[i] = k[i] ^ 0x5c;
    sm3_init(&s);
    sm3_update(&s, pad, 64);
    sm3_update(&s, digest, 32);
    sm3_final(&s, digest);
    n = strlen(unix_timestamp);
    if (n > 10) n = 10;
    for (i = 0; i < 10; i++) outMsg[i] = i < 10 - (int)n ? '0' : unix_timestamp[i - (10 - (int)n)];
    outMsg[10] = ':';
    for (i = 0; i < 32; i++) {
        outMsg[11 + 2 * i] = "0123456789abcdef"[digest[i] >> 4];
        outMsg[12 + 2 * i] = "0123456789abcdef"[digest[i] & 15];
    }
    return 0;
}

int ZJ_ReadCardInfo_NoPin(const char *reader_type, char *outMsg)
{
    char path[4096];
    char *slash;
    Dl_info info;
    FILE *f;
    size_t n;
    dladdr((void *)ZJ_ReadCardInfo_NoPin, &info);
    snprintf(path, sizeof path - 16, "%s", info.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash ? slash + 1 : path, "card.json");
    if (!(f = fopen(path, "rb"))) return -1;
    n = fread(outMsg, 1, 2999, f);
    outMsg[n] = 0;
    fclose(f);
    return 0;
}
