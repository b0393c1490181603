/* Shared helpers of the device-library stand-ins: a log line on standard error, as the TV's loggers do. */
#ifndef STUB_H
#define STUB_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define STUB_LOG(tag, ...) do { fprintf(stderr, "I/%s: ", tag); fprintf(stderr, __VA_ARGS__); fputc('\n', stderr); } while (0)

#endif
