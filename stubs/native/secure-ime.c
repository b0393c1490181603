/* Stand-in for the secure IME (libsecureime): a session made with a public key (modulus then exponent), the input's
 * length limits and the caller's private data takes remote keys: a key named by one character is typed (up to the
 * maximum length), BackSpace erases the last one, Return asks to close once the minimum length is reached. The data
 * handed out is a fresh session key sealed with the public key, and the private data followed by the input under that
 * session key; decrypting with the key pair gives the input back (the private data's length is dropped from the
 * front). No real cipher is used: sealing and encryption are byte masks. Results are 0; a call without a session, or
 * a bad argument, gives -1 (no file gives the library's error codes). */
#include "stub.h"

#define SESSION_KEY_LEN 16

static int open_session, min_len, max_len, input_len;
static unsigned char *public_key, *private_data;
static int public_key_len, private_data_len;
static char input[4096];

static void reset(void)
{
    free(public_key);
    free(private_data);
    public_key = private_data = NULL;
    public_key_len = private_data_len = input_len = open_session = 0;
}

int CsapiSIMEcreate(int type, int method, int min, int max, const unsigned char *key, int n_len, int e_len,
                    const unsigned char *data, int data_len)
{
    if (!key || n_len <= 0 || e_len < 0 || min < 0 || max < min || data_len < 0)
        return -1;
    reset();
    public_key_len = n_len + e_len;
    public_key = malloc(public_key_len);
    memcpy(public_key, key, public_key_len);
    private_data_len = data ? data_len : 0;
    private_data = malloc(private_data_len ? private_data_len : 1);
    if (private_data_len)
        memcpy(private_data, data, private_data_len);
    min_len = min;
    max_len = max < (int)sizeof input ? max : (int)sizeof input - 1;
    open_session = 1;
    return 0;
}

int CsapiSIMEevent(const char *keyname, int *raw_input_len, int *close_needed)
{
    if (!open_session || !keyname || !raw_input_len || !close_needed)
        return -1;
    *close_needed = 0;
    if (strlen(keyname) == 1) {
        if (input_len < max_len)
            input[input_len++] = keyname[0];
    } else if (strcmp(keyname, "BackSpace") == 0) {
        if (input_len > 0)
            input_len--;
    } else if (strcmp(keyname, "Return") == 0) {
        *close_needed = input_len >= min_len;
    }
    *raw_input_len = input_len;
    return 0;
}

/* Masks data in place with the bytes of key, cycled. */
static void mask(unsigned char *data, int len, const unsigned char *key, int key_len)
{
    int i;
    for (i = 0; i < len && key_len > 0; i++)
        data[i] ^= key[i % key_len];
}

int CsapiSIMEgetdata(unsigned char **enc_key, int *enc_key_len, unsigned char **enc_data, int *enc_data_len,
                     int *raw_input_len)
{
    unsigned char session[SESSION_KEY_LEN];
    FILE *random = fopen("/dev/urandom", "rb");
    int i, ok = open_session && random && fread(session, 1, sizeof session, random) == sizeof session;
    if (random)
        fclose(random);
    /* The caller looks at the result first: a failure hands out no buffers. */
    *enc_key = *enc_data = NULL;
    *enc_key_len = *enc_data_len = *raw_input_len = 0;
    if (!ok)
        return -1;
    *enc_key = malloc(SESSION_KEY_LEN);
    *enc_data = malloc(private_data_len + input_len + 1);
    for (i = 0; i < SESSION_KEY_LEN; i++)
        (*enc_key)[i] = session[i];
    mask(*enc_key, SESSION_KEY_LEN, public_key, public_key_len);
    memcpy(*enc_data, private_data, private_data_len);
    memcpy(*enc_data + private_data_len, input, input_len);
    mask(*enc_data, private_data_len + input_len, session, SESSION_KEY_LEN);
    *enc_key_len = SESSION_KEY_LEN;
    *enc_data_len = private_data_len + input_len;
    *raw_input_len = input_len;
    return 0;
}

int CsapiSIMEdecryptWithRSAKeyPair(const unsigned char *pub_key, int pub_key_len, const unsigned char *priv_key,
                                   int priv_key_len, int priv_data_len, const unsigned char *enc_key, int enc_key_len,
                                   const unsigned char *enc_data, int enc_data_len, unsigned char **plain,
                                   int *plain_len)
{
    unsigned char session[SESSION_KEY_LEN], *data;
    *plain = NULL;
    *plain_len = 0;
    if (!pub_key || pub_key_len <= 0 || !priv_key || priv_key_len <= 0 || enc_key_len != SESSION_KEY_LEN ||
        priv_data_len < 0 || enc_data_len < priv_data_len)
        return -1;
    memcpy(session, enc_key, SESSION_KEY_LEN);
    mask(session, SESSION_KEY_LEN, pub_key, pub_key_len);
    data = malloc(enc_data_len + 1);
    memcpy(data, enc_data, enc_data_len);
    mask(data, enc_data_len, session, SESSION_KEY_LEN);
    *plain = malloc(enc_data_len - priv_data_len + 1);
    memcpy(*plain, data + priv_data_len, enc_data_len - priv_data_len);
    *plain_len = enc_data_len - priv_data_len;
    free(data);
    return 0;
}

int CsapiSIMEclose(void)
{
    if (!open_session)
        return -1;
    reset();
    return 0;
}

int CsapiSIMEfreemem(unsigned char *buffer)
{
    free(buffer);
    return 0;
}
