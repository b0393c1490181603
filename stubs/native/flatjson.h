/* Shared helper of the device-library stand-ins that keep values inside JSON text: find and replace a member of an
 * object, quote a string. Members are looked up at the object's top level; nested values are skipped whole. */
#ifndef STUB_FLATJSON_H
#define STUB_FLATJSON_H
#include "stub.h"

static inline const char *json_ws(const char *p)
{
    while (*p && strchr(" \t\r\n", *p))
        p++;
    return p;
}

/* The end of the value that starts at p (a string, object, array, number or literal). */
static inline const char *json_skip(const char *p)
{
    int depth = 0;
    if (*p == '"') {
        for (p++; *p && *p != '"'; p++)
            if (*p == '\\' && p[1])
                p++;
        return *p ? p + 1 : p;
    }
    if (*p == '{' || *p == '[') {
        do {
            if (*p == '"') {
                p = json_skip(p);
                continue;
            }
            if (*p == '{' || *p == '[')
                depth++;
            else if (*p == '}' || *p == ']')
                depth--;
            p++;
        } while (*p && depth > 0);
        return p;
    }
    while (*p && !strchr(",}] \t\r\n", *p))
        p++;
    return p;
}

/* The value of member key in the object at obj: 1 with its start and end, else 0. */
static inline int json_find(const char *obj, const char *key, const char **start, const char **end)
{
    const char *p = json_ws(obj);
    size_t len = strlen(key);
    if (*p != '{')
        return 0;
    p = json_ws(p + 1);
    while (*p == '"') {
        const char *name = p + 1, *after = json_skip(p);
        int match = (size_t)(after - 1 - name) == len && strncmp(name, key, len) == 0;
        p = json_ws(after);
        if (*p != ':')
            return 0;
        p = json_ws(p + 1);
        if (match) {
            *start = p;
            *end = json_skip(p);
            return 1;
        }
        p = json_ws(json_skip(p));
        if (*p == ',')
            p = json_ws(p + 1);
    }
    return 0;
}

/* The object text of obj with member key set to the JSON text raw (added last when absent), malloc'd. Text that
 * holds no object gives an object of that one member. */
static inline char *json_set(const char *obj, int obj_len, const char *key, const char *raw)
{
    const char *start, *end, *open, *close = NULL;
    size_t size = obj_len + strlen(key) + strlen(raw) + 8;
    char *text = strndup(obj ? obj : "", obj ? obj_len : 0), *out = malloc(size);
    int i;
    for (i = obj_len - 1; i >= 0 && !close; i--)
        if (text[i] == '}')
            close = text + i;
    open = strchr(text, '{');
    if (open && close && open < close && json_find(open, key, &start, &end) && end <= close)
        snprintf(out, size, "%.*s%s%s", (int)(start - text), text, raw, end);
    else if (open && close && open < close)
        snprintf(out, size, "%.*s%s\"%s\":%s%s", (int)(close - text), text, json_ws(open + 1) == close ? "" : ",", key,
                 raw, close);
    else
        snprintf(out, size, "{\"%s\":%s}", key, raw);
    free(text);
    return out;
}

/* text as a JSON string, malloc'd. */
static inline char *json_quote(const char *text)
{
    char *out = malloc(strlen(text ? text : "") * 6 + 3), *o = out;
    *o++ = '"';
    for (; text && *text; text++) {
        unsigned char c = (unsigned char)*text;
        if (c == '"' || c == '\\') {
            *o++ = '\\';
            *o++ = (char)c;
        } else if (c < 0x20) {
            o += sprintf(o, "\\u%04x", c);
        } else {
            *o++ = (char)c;
        }
    }
    *o++ = '"';
    *o = 0;
    return out;
}
#endif
