/* Stand-in for the secure storage client (libsecurestorage-client): data written under a name is kept in a file
 * of its owner's folder and read back, across processes. The owner is the credentials' module id and a/b values
 * (ss_init_credential fills them in); the folders are under the folder SECURE_STORAGE_DIR names, else
 * /tmp/tv-securestorage. Nothing is encrypted. Results are 0 (done); a name never written, a missing certificate or
 * signature file, or a failed file access gives -1 (no file gives the library's error codes). */
#include <errno.h>
#include <sys/stat.h>
#include <unistd.h>
#include "stub.h"

typedef struct {
    unsigned module_id;
    unsigned long long a, b;
    unsigned major_ver, minor_ver;
} ss_credential;

/* The file of a name for an owner; with make, its folder is made. */
static int data_file(const char *name, const ss_credential *creds, int make, char *path, size_t size)
{
    const char *dir = getenv("SECURE_STORAGE_DIR");
    char owner[4096];
    size_t i, len;
    if (!name || !*name || !creds)
        return -1;
    snprintf(owner, sizeof owner, "%s/%u-%llx-%llx", dir && *dir ? dir : "/tmp/tv-securestorage", creds->module_id,
             creds->a, creds->b);
    if (make) {
        mkdir(dir && *dir ? dir : "/tmp/tv-securestorage", 0700);
        if (mkdir(owner, 0700) != 0 && errno != EEXIST)
            return -1;
    }
    len = (size_t)snprintf(path, size, "%s/", owner);
    /* A name is one file: a '/' in it is kept as '_'. */
    for (i = 0; name[i] && len + 1 < size; i++)
        path[len++] = name[i] == '/' ? '_' : name[i];
    path[len] = 0;
    return 0;
}

int ss_init_credential(ss_credential *creds, unsigned module_id, unsigned long long a, unsigned long long b,
                       unsigned major_ver, unsigned minor_ver)
{
    if (!creds)
        return -1;
    creds->module_id = module_id;
    creds->a = a;
    creds->b = b;
    creds->major_ver = major_ver;
    creds->minor_ver = minor_ver;
    return 0;
}

int ss_write(const unsigned char *data, unsigned size, unsigned offset, const char *base_path, const char *name,
             const ss_credential *creds, unsigned options)
{
    char path[4096];
    FILE *file;
    int ok;
    if (!data || data_file(name, creds, 1, path, sizeof path) != 0)
        return -1;
    /* At offset 0 the data replaces what was kept; past it, it is written over the kept data from there. */
    file = fopen(path, offset ? "r+b" : "wb");
    if (!file && offset)
        file = fopen(path, "wb");
    if (!file)
        return -1;
    ok = fseek(file, offset, SEEK_SET) == 0 && fwrite(data, 1, size, file) == size;
    return fclose(file) == 0 && ok ? 0 : -1;
}

int ss_read(unsigned char **result, unsigned *size, unsigned offset, const char *base_path, const char *name,
            const ss_credential *creds, unsigned options)
{
    char path[4096];
    FILE *file;
    long length;
    if (!result || !size || data_file(name, creds, 0, path, sizeof path) != 0 || !(file = fopen(path, "rb")))
        return -1;
    fseek(file, 0, SEEK_END);
    length = ftell(file) - (long)offset;
    if (length < 0 || fseek(file, offset, SEEK_SET) != 0) {
        fclose(file);
        return -1;
    }
    *result = malloc(length ? length : 1);
    *size = (unsigned)fread(*result, 1, length, file);
    fclose(file);
    return 0;
}

int ss_delete(const char *base_path, const char *name, const ss_credential *creds, unsigned options)
{
    char path[4096];
    if (data_file(name, creds, 0, path, sizeof path) != 0)
        return -1;
    return unlink(path) == 0 ? 0 : -1;
}

int ss_free_buffer(unsigned char *buffer)
{
    free(buffer);
    return 0;
}

/* The certificate and its signature must be files that can be read; the credentials stay as they are. */
int ss_set_security_param(const char *cert_file, const char *sign_file, ss_credential *creds)
{
    if (!creds || !cert_file || !sign_file || access(cert_file, R_OK) != 0 || access(sign_file, R_OK) != 0)
        return -1;
    return 0;
}

/* A name is valid for an owner while the owner has data under it. */
int ss_validate(const char *base_path, const char *name, const ss_credential *creds, unsigned options)
{
    char path[4096];
    if (data_file(name, creds, 0, path, sizeof path) != 0)
        return -1;
    return access(path, R_OK) == 0 ? 0 : -1;
}
