/* Stand-in for the secure data package installer (libsdp): an install keeps the package's bytes in the install
 * folder that SDP_INSTALL_DIR names, else /tmp/tv-sdp: a package file under its file name, a package handed over in
 * a buffer under "package-" and a hash of its bytes. Nothing is decrypted (the key options are logged only).
 * Results are 0 (installed); a missing or unreadable file, an empty buffer or a failed write gives -1 (no file gives
 * the library's error codes). */
#include <libgen.h>
#include <sys/stat.h>
#include "stub.h"

static int keep(const unsigned char *data, size_t size, const char *name)
{
    const char *env = getenv("SDP_INSTALL_DIR");
    const char *dir = env && *env ? env : "/tmp/tv-sdp";
    char path[4096];
    FILE *file;
    int ok;
    mkdir(dir, 0755);
    snprintf(path, sizeof path, "%s/%s", dir, name);
    if (!(file = fopen(path, "wb")))
        return -1;
    ok = fwrite(data, 1, size, file) == size;
    if (fclose(file) != 0 || !ok)
        return -1;
    STUB_LOG("sdp", "installed %s", path);
    return 0;
}

int sdp_install_from_file(const char *package_path, unsigned options, const void *key)
{
    char name[4096];
    unsigned char *data;
    long size;
    int result;
    FILE *file = package_path ? fopen(package_path, "rb") : NULL;
    if (!file)
        return -1;
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    fseek(file, 0, SEEK_SET);
    data = malloc(size > 0 ? size : 1);
    result = size >= 0 && fread(data, 1, size, file) == (size_t)size ? 0 : -1;
    fclose(file);
    STUB_LOG("sdp", "install %s (options 0x%x)", package_path, options);
    snprintf(name, sizeof name, "%s", package_path);
    if (result == 0)
        result = keep(data, size, basename(name));
    free(data);
    return result;
}

int sdp_install_from_buffer(const unsigned char *buffer, unsigned size, unsigned options, const void *key)
{
    char name[32];
    unsigned hash = 2166136261u, i;
    if (!buffer || !size)
        return -1;
    for (i = 0; i < size; i++)
        hash = (hash ^ buffer[i]) * 16777619u;
    snprintf(name, sizeof name, "package-%08x", hash);
    STUB_LOG("sdp", "install %u bytes (options 0x%x)", size, options);
    return keep(buffer, size, name);
}
