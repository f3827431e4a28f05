/*
 * Stand-in for winmm.dll's MCI waveaudio device, for machines that have neither winmm nor a
 * sound card. It answers the string commands that mciRecordingSystem sends, holding each open
 * element by alias as PCM samples in memory. There is no microphone and no speaker: recording
 * adds silence at the pace of the clock, and playing only moves the position with the clock.
 * Positions and lengths are milliseconds. Like winmm, which answers in the display language, the
 * error texts are German when LANG begins with "de", else English. Built by gcc as
 * libwinmm.dll.so into the output folder of the programs that run the class, where .NET finds
 * [DllImport("winmm.dll")].
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

/* The codes of the MCIERR enum in src/mciRecordingSystem.cs that this device returns. */
#define MCIERR_BASE 256
#define MCIERR_UNRECOGNIZED_KEYWORD (MCIERR_BASE + 3)
#define MCIERR_UNRECOGNIZED_COMMAND (MCIERR_BASE + 5)
#define MCIERR_INVALID_DEVICE_NAME (MCIERR_BASE + 7)
#define MCIERR_OUT_OF_MEMORY (MCIERR_BASE + 8)
#define MCIERR_BAD_INTEGER (MCIERR_BASE + 14)
#define MCIERR_MISSING_PARAMETER (MCIERR_BASE + 17)
#define MCIERR_FILE_NOT_FOUND (MCIERR_BASE + 19)
#define MCIERR_OUTOFRANGE (MCIERR_BASE + 26)
#define MCIERR_DUPLICATE_ALIAS (MCIERR_BASE + 33)
#define MCIERR_INVALID_FILE (MCIERR_BASE + 40)
#define MCIERR_FILE_WRITE (MCIERR_BASE + 93)

static const struct { int code; const char *text, *german; } messages[] = {
    {0, "The specified command was carried out.", "Der angegebene Befehl wurde ausgeführt."},
    {MCIERR_UNRECOGNIZED_KEYWORD, "The command holds a word that the device does not know.", "Der Befehl enthält ein Wort, das das Gerät nicht kennt."},
    {MCIERR_UNRECOGNIZED_COMMAND, "The device does not know this command.", "Das Gerät kennt diesen Befehl nicht."},
    {MCIERR_INVALID_DEVICE_NAME, "No device is open under this name.", "Unter diesem Namen ist kein Gerät geöffnet."},
    {MCIERR_OUT_OF_MEMORY, "The device has no memory left.", "Das Gerät hat keinen Speicher mehr."},
    {MCIERR_BAD_INTEGER, "The command holds a word where a number was expected.", "Der Befehl enthält ein Wort, wo eine Zahl erwartet wurde."},
    {MCIERR_MISSING_PARAMETER, "The command lacks a value.", "Dem Befehl fehlt ein Wert."},
    {MCIERR_FILE_NOT_FOUND, "The file cannot be found.", "Die Datei wurde nicht gefunden."},
    {MCIERR_OUTOFRANGE, "The value is out of range.", "Der Wert liegt außerhalb des Bereichs."},
    {MCIERR_DUPLICATE_ALIAS, "The alias is already open.", "Der Alias ist bereits geöffnet."},
    {MCIERR_INVALID_FILE, "The file is not a PCM wave file.", "Die Datei ist keine PCM-Wave-Datei."},
    {MCIERR_FILE_WRITE, "The file cannot be written.", "Die Datei kann nicht geschrieben werden."},
};

enum mode { STOPPED, PLAYING, RECORDING };

typedef struct {
    char alias[64];
    int open, bits, channels, rate;
    unsigned char *data;
    size_t bytes, cap, pos;   /* pos in frames */
    enum mode mode;
    int overwrite;            /* recording replaces instead of inserting */
    long long since;          /* clock when play or record began, in microseconds */
    size_t since_pos, done;   /* position when play began; frames recorded so far */
} element;

static element elements[32];

static long long now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000000LL + t.tv_nsec / 1000;
}

static size_t align_of(element *e) { return (size_t)e->channels * e->bits / 8; }
static size_t frames_of(element *e) { return e->bytes / align_of(e); }
static long to_ms(element *e, size_t frames) { return (long)(frames * 1000 / e->rate); }

/* A position in ms as frames, rounded up so that it reads back as the same ms; the length in ms
   stands for the very end. */
static size_t to_frames(element *e, long ms)
{
    return ms >= to_ms(e, frames_of(e)) ? frames_of(e) : ((size_t)ms * e->rate + 999) / 1000;
}

static int valid_format(element *e)
{
    return e->bits > 0 && e->bits % 8 == 0 && e->channels > 0 && e->rate > 0;
}

static element *find(const char *alias)
{
    for (int i = 0; i < 32; i++)
        if (elements[i].open && !strcasecmp(elements[i].alias, alias))
            return &elements[i];
    return NULL;
}

/* Brings play and record up to the clock: the position moves, and recording adds silence. */
static int sync(element *e)
{
    if (e->mode == STOPPED)
        return 0;
    size_t due = (size_t)((now() - e->since) * e->rate / 1000000);
    if (e->mode == PLAYING) {
        e->pos = e->since_pos + due;
        if (e->pos >= frames_of(e)) {
            e->pos = frames_of(e);
            e->mode = STOPPED;
        }
        return 0;
    }
    size_t a = align_of(e), at = e->pos * a, len = (due - e->done) * a;
    size_t tail = e->overwrite ? 0 : e->bytes - at;
    size_t bytes = e->overwrite ? (at + len > e->bytes ? at + len : e->bytes) : e->bytes + len;
    if (bytes > e->cap) {
        unsigned char *grown = realloc(e->data, bytes * 2);
        if (!grown)
            return MCIERR_OUT_OF_MEMORY;
        e->data = grown;
        e->cap = bytes * 2;
    }
    memmove(e->data + at + len, e->data + at, tail);
    memset(e->data + at, 0, len);
    e->bytes = bytes;
    e->pos += due - e->done;
    e->done = due;
    return 0;
}

static unsigned long get_le(const unsigned char *p, int n)
{
    unsigned long v = 0;
    while (n--)
        v = v << 8 | p[n];
    return v;
}

static void put_le(unsigned char *p, unsigned long v, int n)
{
    for (int i = 0; i < n; i++, v >>= 8)
        p[i] = (unsigned char)v;
}

static int read_wave(element *e, const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return MCIERR_FILE_NOT_FOUND;
    unsigned char h[16];
    int err = MCIERR_INVALID_FILE, fmt = 0;
    if (fread(h, 1, 12, f) == 12 && !memcmp(h, "RIFF", 4) && !memcmp(h + 8, "WAVE", 4)) {
        while (fread(h, 1, 8, f) == 8) {
            unsigned long size = get_le(h + 4, 4);
            if (!memcmp(h, "fmt ", 4) && size >= 16) {
                if (fread(h, 1, 16, f) != 16 || get_le(h, 2) != 1)
                    break;
                e->channels = (int)get_le(h + 2, 2);
                e->rate = (int)get_le(h + 4, 4);
                e->bits = (int)get_le(h + 14, 2);
                fmt = valid_format(e);
                fseek(f, (long)(size - 16 + (size & 1)), SEEK_CUR);
            } else if (!memcmp(h, "data", 4) && fmt) {
                e->data = malloc(size + 1);
                if (e->data && fread(e->data, 1, size, f) == size) {
                    e->bytes = e->cap = size;
                    err = 0;
                }
                break;
            } else {
                fseek(f, (long)(size + (size & 1)), SEEK_CUR);
            }
        }
    }
    fclose(f);
    return err;
}

static int write_wave(element *e, const char *path)
{
    size_t a = align_of(e), n = frames_of(e) * a;
    unsigned char h[44];
    memcpy(h, "RIFF", 4);
    put_le(h + 4, 36 + n + (n & 1), 4);
    memcpy(h + 8, "WAVEfmt ", 8);
    put_le(h + 16, 16, 4);
    put_le(h + 20, 1, 2);
    put_le(h + 22, e->channels, 2);
    put_le(h + 24, e->rate, 4);
    put_le(h + 28, e->rate * a, 4);
    put_le(h + 32, a, 2);
    put_le(h + 34, e->bits, 2);
    memcpy(h + 36, "data", 4);
    put_le(h + 40, n, 4);
    FILE *f = fopen(path, "wb");
    int ok = f && fwrite(h, 1, 44, f) == 44 && fwrite(e->data, 1, n, f) == n
             && fwrite("", 1, n & 1, f) == (n & 1);
    if (f && fclose(f))
        ok = 0;
    return ok ? 0 : MCIERR_FILE_WRITE;
}

static int number(const char *s, long *v)
{
    char *end;
    if (!s)
        return MCIERR_MISSING_PARAMETER;
    *v = strtol(s, &end, 10);
    return *s && !*end ? 0 : MCIERR_BAD_INTEGER;
}

/* Splits a command into words; a word in double quotes may hold spaces. */
static int split(char *s, char **argv, int max)
{
    int n = 0;
    while (*s) {
        while (*s == ' ' || *s == '\t')
            s++;
        if (!*s)
            break;
        if (n == max)
            return -1;
        if (*s == '"') {
            argv[n++] = ++s;
            if (!(s = strchr(s, '"')))
                return -1;
        } else {
            argv[n++] = s;
            s += strcspn(s, " \t");
        }
        if (*s)
            *s++ = 0;
    }
    argv[n] = NULL;
    return n;
}

static int is(const char *word, const char *keyword) { return word && !strcasecmp(word, keyword); }

static int open_element(char **argv, int argc)
{
    const char *alias = NULL;
    for (int i = 2; i < argc; i += 2) {
        if (!argv[i + 1])
            return MCIERR_MISSING_PARAMETER;
        if (is(argv[i], "alias"))
            alias = argv[i + 1];
        else if (is(argv[i], "type")) {
            if (!is(argv[i + 1], "waveaudio"))
                return MCIERR_INVALID_DEVICE_NAME;
        } else if (!is(argv[i], "buffer"))
            return MCIERR_UNRECOGNIZED_KEYWORD;
    }
    if (!alias || strlen(alias) >= sizeof elements[0].alias)
        return MCIERR_MISSING_PARAMETER;
    if (find(alias))
        return MCIERR_DUPLICATE_ALIAS;
    element *e = elements;
    while (e < elements + 32 && e->open)
        e++;
    if (e == elements + 32)
        return MCIERR_OUT_OF_MEMORY;
    memset(e, 0, sizeof *e);
    if (is(argv[1], "new")) {
        e->bits = 16;
        e->channels = 1;
        e->rate = 11025;
    } else {
        int err = read_wave(e, argv[1]);
        if (err) {
            free(e->data);
            return err;
        }
    }
    strcpy(e->alias, alias);
    e->open = 1;
    return 0;
}

static int set(element *e, char **argv, int argc)
{
    if (argc == 5 && is(argv[2], "time") && is(argv[3], "format") && is(argv[4], "ms"))
        return 0;
    element format = *e;
    for (int i = 2; i < argc; i += 2) {
        long v;
        int err = number(argv[i + 1], &v);
        if (err)
            return err;
        if (is(argv[i], "bitspersample"))
            format.bits = (int)v;
        else if (is(argv[i], "channels"))
            format.channels = (int)v;
        else if (is(argv[i], "samplespersec"))
            format.rate = (int)v;
        else if (!is(argv[i], "alignment") && !is(argv[i], "bytespersec"))
            return MCIERR_UNRECOGNIZED_KEYWORD;
    }
    if (!valid_format(&format))
        return MCIERR_OUTOFRANGE;
    *e = format;
    return 0;
}

static int status(element *e, char **argv, int argc, char *reply, int size)
{
    static const char *modes[] = {"stopped", "playing", "recording"};
    char text[32];
    const char *item = argv[2];
    if (argc == 4 && is(item, "format") && is(argv[3], "tag"))
        strcpy(text, "pcm");
    else if (argc != 3)
        return argc < 3 ? MCIERR_MISSING_PARAMETER : MCIERR_UNRECOGNIZED_KEYWORD;
    else if (is(item, "length"))
        sprintf(text, "%ld", to_ms(e, frames_of(e)));
    else if (is(item, "position"))
        sprintf(text, "%ld", to_ms(e, e->pos));
    else if (is(item, "mode"))
        strcpy(text, modes[e->mode]);
    else if (is(item, "bitspersample"))
        sprintf(text, "%d", e->bits);
    else if (is(item, "samplespersec"))
        sprintf(text, "%d", e->rate);
    else if (is(item, "channels"))
        sprintf(text, "%d", e->channels);
    else
        return MCIERR_UNRECOGNIZED_KEYWORD;
    if (reply && size > 0)
        snprintf(reply, (size_t)size, "%s", text);
    return 0;
}

static int run(char **argv, int argc, char *reply, int size)
{
    if (argc < 2)
        return argc ? MCIERR_MISSING_PARAMETER : MCIERR_UNRECOGNIZED_COMMAND;
    if (is(argv[0], "open"))
        return open_element(argv, argc);
    element *e = find(argv[1]);
    if (!e)
        return MCIERR_INVALID_DEVICE_NAME;
    int err = sync(e);
    if (err)
        return err;
    long from, to;
    if (is(argv[0], "close") && argc == 2) {
        free(e->data);
        e->open = 0;
    } else if (is(argv[0], "set")) {
        return set(e, argv, argc);
    } else if (is(argv[0], "status")) {
        return status(e, argv, argc, reply, size);
    } else if (is(argv[0], "record") && (argc == 2 || (argc == 3 && is(argv[2], "overwrite")))) {
        e->mode = RECORDING;
        e->overwrite = argc == 3;
        e->since = now();
        e->done = 0;
    } else if (is(argv[0], "play") && argc == 2) {
        e->mode = PLAYING;
        e->since = now();
        e->since_pos = e->pos;
    } else if (is(argv[0], "stop") && argc == 2) {
        e->mode = STOPPED;
    } else if (is(argv[0], "seek") && is(argv[2], "to") && (argc == 4 || (argc == 5 && is(argv[4], "wait")))) {
        if ((err = number(argv[3], &to)))
            return err;
        if (to < 0 || to > to_ms(e, frames_of(e)))
            return MCIERR_OUTOFRANGE;
        e->mode = STOPPED;
        e->pos = to_frames(e, to);
    } else if (is(argv[0], "delete") && argc == 6 && is(argv[2], "from") && is(argv[4], "to")) {
        if ((err = number(argv[3], &from)) || (err = number(argv[5], &to)))
            return err;
        if (from < 0 || to > to_ms(e, frames_of(e)) || from > to)
            return MCIERR_OUTOFRANGE;
        size_t x = to_frames(e, from), y = to_frames(e, to), a = align_of(e);
        memmove(e->data + x * a, e->data + y * a, e->bytes - y * a);
        e->bytes -= (y - x) * a;
        e->pos = e->pos > y ? e->pos - (y - x) : e->pos > x ? x : e->pos;
    } else if (is(argv[0], "save") && argc == 3) {
        return write_wave(e, argv[2]);
    } else if (is(argv[0], "close") || is(argv[0], "record") || is(argv[0], "play")
               || is(argv[0], "stop") || is(argv[0], "seek") || is(argv[0], "delete")
               || is(argv[0], "save")) {
        return MCIERR_UNRECOGNIZED_KEYWORD;
    } else {
        return MCIERR_UNRECOGNIZED_COMMAND;
    }
    return 0;
}

long mciSendString(const char *command, char *reply, int replyLength, void *callback)
{
    (void)callback;
    char *copy = strdup(command ? command : ""), *argv[17];
    if (!copy)
        return MCIERR_OUT_OF_MEMORY;
    if (reply && replyLength > 0)
        reply[0] = 0;
    int argc = split(copy, argv, 16);
    long err = argc < 0 ? MCIERR_UNRECOGNIZED_KEYWORD : run(argv, argc, reply, replyLength);
    free(copy);
    return err;
}

long mciGetErrorString(int error, char *text, int size)
{
    for (size_t i = 0; i < sizeof messages / sizeof messages[0]; i++) {
        if (messages[i].code == error) {
            const char *lang = getenv("LANG");
            if (text && size > 0)
                snprintf(text, (size_t)size, "%s", lang && !strncmp(lang, "de", 2) ? messages[i].german : messages[i].text);
            return 1;
        }
    }
    if (text && size > 0)
        text[0] = 0;
    return 0;
}
