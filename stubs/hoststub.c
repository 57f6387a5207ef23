/* Stand-in for the host's native SDK (memory and wide strings) and for Windows' kernel32 profile
   functions, which are not here: only what ExplorerManagement calls. Strings are UTF-16, as .NET's
   char; the INI file is written one byte a character, '?' for what does not fit, as an ANSI file. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <stdint.h>

typedef uint16_t wchar16;
typedef struct { wchar16 *data; } WStr;

void *AllocateNative(uint64_t size) { return malloc(size); }
void FreeNative(void *block) { free(block); }
wchar16 *GetWStrData(WStr *string) { return string->data; }
void DestroyWStr(WStr *string) { free(string->data); string->data = NULL; }

WStr *ConstructWStr(WStr *string)
{
  string->data = calloc(1, sizeof(wchar16));
  return string;
}

WStr *AssignWStr(WStr *string, const wchar16 *text)
{
  size_t length = 0;
  while (text[length]) length++;
  free(string->data);
  string->data = malloc((length + 1) * sizeof(wchar16));
  memcpy(string->data, text, (length + 1) * sizeof(wchar16));
  return string;
}

static char *narrow(const wchar16 *text)
{
  size_t length = 0, i;
  while (text[length]) length++;
  char *result = malloc(length + 1);
  for (i = 0; i <= length; i++) result[i] = text[i] < 256 ? (char) text[i] : '?';
  return result;
}

/* The whole file as text, empty when it is missing. */
static char *read_file(const char *path)
{
  FILE *file = fopen(path, "rb");
  long size = 0;
  if (file) { fseek(file, 0, SEEK_END); size = ftell(file); rewind(file); }
  char *text = calloc(size + 1, 1);
  if (file) { size = fread(text, 1, size, file); fclose(file); }
  return text;
}

/* The next line, cut out of the text in place (no line end); NULL at its end. */
static char *next_line(char **cursor)
{
  char *line = *cursor, *end;
  if (!*line) return NULL;
  end = line + strcspn(line, "\n");
  *cursor = *end ? end + 1 : end;
  *end = 0;
  if (end > line && end[-1] == '\r') end[-1] = 0;
  return line;
}

/* 1 for the header of this section, 0 for another header, -1 for any other line. */
static int header(const char *line, const char *section)
{
  const char *close = strchr(line, ']');
  if (line[0] != '[' || !close) return -1;
  return (size_t) (close - line - 1) == strlen(section) && !strncasecmp(line + 1, section, strlen(section));
}

/* A line "key=value" whose key is this one. */
static int is_key(const char *line, const char *key)
{
  size_t length = strlen(key);
  return !strncasecmp(line, key, length) && line[length] == '=';
}

int WritePrivateProfileStringW(const wchar16 *app, const wchar16 *key, const wchar16 *value, const wchar16 *file_name)
{
  char *section = narrow(app), *name = narrow(key), *text = narrow(value), *path = narrow(file_name);
  char *old = read_file(path), *cursor = old, *line;
  int found = 0, inside = 0, done = 0, ok;
  FILE *file = fopen(path, "wb");
  if (file)
  {
    while ((line = next_line(&cursor)))
    {
      int kind = header(line, section);
      if (kind >= 0)
      {
        if (inside && !done) done = fprintf(file, "%s=%s\n", name, text);
        inside = kind;
        found |= kind;
      }
      else if (inside && !done && is_key(line, name))
      {
        done = fprintf(file, "%s=%s\n", name, text);
        continue;
      }
      fprintf(file, "%s\n", line);
    }
    if (!done && !found) fprintf(file, "[%s]\n", section);
    if (!done) fprintf(file, "%s=%s\n", name, text);
  }
  ok = file && !ferror(file);
  if (file && fclose(file)) ok = 0;
  free(section); free(name); free(text); free(path); free(old);
  return ok;
}

uint32_t GetPrivateProfileSectionW(const wchar16 *app, wchar16 *buffer, uint32_t size, const wchar16 *file_name)
{
  char *section = narrow(app), *path = narrow(file_name);
  char *text = read_file(path), *cursor = text, *line;
  uint32_t count = 0;
  int inside = 0;
  while (size >= 2 && (line = next_line(&cursor)))
  {
    int kind = header(line, section);
    if (kind >= 0) { inside = kind; continue; }
    if (!inside || !*line) continue;
    size_t length = strlen(line), i;
    for (i = 0; i <= length && count < size - 2; i++) buffer[count++] = (unsigned char) line[i];
    if (i <= length) break;
  }
  if (size >= 2) buffer[count] = buffer[count + 1] = 0;
  free(section); free(path); free(text);
  return count;
}
