/*
 * Stand-in for the Windows kernel32 functions that 003_SqliteDatabase calls through P/Invoke
 * (HeapAlloc, HeapFree, GetProcessHeap, lstrlen, WritePrivateProfileString), for Mono on Linux,
 * where kernel32 does not exist. SqliteDatabase.dll.config maps "kernel32" to this library; the
 * SqliteDatabase build compiles it with gcc next to the assembly.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define HEAP_ZERO_MEMORY 0x8

/* One heap: the C library's. Any non-null handle stands for it. */
void *GetProcessHeap(void) { return (void *)1; }

void *HeapAlloc(void *heap, unsigned int flags, unsigned int bytes)
{
    return (flags & HEAP_ZERO_MEMORY) ? calloc(1, bytes ? bytes : 1) : malloc(bytes ? bytes : 1);
}

int HeapFree(void *heap, unsigned int flags, void *block)
{
    free(block);
    return 1;
}

/* The ANSI form: counts bytes up to the terminating zero. */
int lstrlen(const char *str) { return str ? (int)strlen(str) : 0; }

/* True when line (not zero-terminated, len bytes) is "[section]" with surrounding blanks. */
static int is_section(const char *line, size_t len, const char *section)
{
    while (len && (*line == ' ' || *line == '\t')) { line++; len--; }
    while (len && (line[len - 1] == ' ' || line[len - 1] == '\t' || line[len - 1] == '\r')) len--;
    return len == strlen(section) + 2 && line[0] == '[' && line[len - 1] == ']' &&
           strncasecmp(line + 1, section, len - 2) == 0;
}

static int is_key(const char *line, size_t len, const char *key)
{
    const char *eq = memchr(line, '=', len);
    size_t klen;
    if (!eq) return 0;
    while (line < eq && (*line == ' ' || *line == '\t')) line++;
    klen = (size_t)(eq - line);
    while (klen && (line[klen - 1] == ' ' || line[klen - 1] == '\t')) klen--;
    return klen == strlen(key) && strncasecmp(line, key, klen) == 0;
}

/*
 * Sets key=value in [section] of the INI file, adding the section or key when missing; a null
 * value removes the key. Backslashes in the path are taken as separators. Returns 0 on failure.
 */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    char *path, *text = NULL, *p;
    size_t size = 0, i;
    FILE *f;
    int in_section = 0, done = 0, seen_section = 0;

    if (!section || !key || !file || !*file) return 0;
    path = strdup(file);
    for (p = path; *p; p++) if (*p == '\\') *p = '/';

    if ((f = fopen(path, "rb")) != NULL) {
        fseek(f, 0, SEEK_END);
        size = (size_t)ftell(f);
        fseek(f, 0, SEEK_SET);
        text = malloc(size + 1);
        size = fread(text, 1, size, f);
        text[size] = 0;
        fclose(f);
    }
    if ((f = fopen(path, "wb")) == NULL) { free(path); free(text); return 0; }

    for (i = 0; i < size;) {
        size_t end = i, len;
        while (end < size && text[end] != '\n') end++;
        len = end - i;
        if (!done && in_section && len && text[i] == '[') {
            if (value) fprintf(f, "%s=%s\r\n", key, value);
            done = 1;
        }
        if (len && memchr(text + i, '[', len) && is_section(text + i, len, section)) {
            in_section = seen_section = 1;
        } else if (len && text[i] == '[') {
            in_section = 0;
        }
        if (!done && in_section && is_key(text + i, len, key)) {
            if (value) fprintf(f, "%s=%s\r\n", key, value);
            done = 1;
        } else {
            fwrite(text + i, 1, len, f);
            fputc('\n', f);
        }
        i = end + 1;
    }
    if (!done && value) {
        if (!seen_section) fprintf(f, "[%s]\r\n", section);
        fprintf(f, "%s=%s\r\n", key, value);
    }
    fclose(f);
    free(path);
    free(text);
    return 1;
}
