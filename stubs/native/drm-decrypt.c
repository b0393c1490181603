/* Stand-in for the DRM decrypt library (libdrmdecrypt): 027 names its path (DrmDecrypt.Library) but no part calls
 * any of its functions, so it has none. */
