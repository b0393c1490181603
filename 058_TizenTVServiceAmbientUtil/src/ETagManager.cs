/*
 * Keeps a disk cache of HTTP response bodies, so a request can send a stored ETag and reuse the
 * saved body when the server reports no change. Each entry is one JSON file holding the URL, ETag,
 * body and a SHA-256 hex digest of the body. GetETag and LoadContent both compare the stored URL
 * with the requested one, and LoadContent also checks the ETag and digest. An entry that fails a
 * check on load, or fails to save, is deleted, so the next request goes out without a cached ETag.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Tizen.Applications;

using Tizen.TV.Service.Ambient.Util;

namespace Tizen.TV.Service.Ambient.Util
{
    // etag related class
    internal sealed class ETagManager
    {
        /// <summary>
        /// Built once, on first use; the constructor creates the cache directory under the
        /// application's data directory.
        /// </summary>
        public static ETagManager Instance { get; } = new ETagManager();
        private readonly string eTagDataPath;
        private ETagManager()
        {
            // Without a current application eTagDataPath stays null, and later paths are the
            // sanitised URL path alone.
            if (Tizen.Applications.Application.Current != null)
            {
                eTagDataPath = Tizen.Applications.Application.Current.DirectoryInfo?.Data + "ETAG/";
                if (!Directory.Exists(eTagDataPath))
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "create dir");
                    Directory.CreateDirectory(eTagDataPath);
                }
            }
            else
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "Application.Current return null");
            }
        }

        // get etag value from local storage
        public string GetETag(string url)
        {
            try
            {
                string dataFile = GetStoredDataPath(url);
                if (!File.Exists(dataFile))
                {
                    // A missing file means no ETag is sent, so the server must return a full body.
                    Log.Info(DEFINE.COMMON.LOG_TAG, "no etag cache file for " + url);
                    return null;
                }
                string resultContent = File.ReadAllText(dataFile);


                ContentInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject<ContentInfo>(resultContent);
                // Files are named by URL path only, so URLs that differ in host or query share one
                // file; this check turns such a clash into a miss instead of another URL's ETag.
                if (info.Url != url)
                {
                    throw new Exception("unmatched url " + info.Url);
                }
                return info.ETag;
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
                // Any failure, including unreadable JSON, is reported as no ETag rather than
                // thrown.
                return null;
            }
        }

        // load content from ETag
        public string LoadContent(string url, string etag)
        {
            try
            {
                string dataFile = GetStoredDataPath(url);
                string resultContent = File.ReadAllText(dataFile);


                ContentInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject<ContentInfo>(resultContent);
                if (info.Url != url) throw new Exception("invalid url : " + info.Url);
                if (info.ETag != etag) throw new Exception("invalid etag : " + info.ETag);
                // The digest is recomputed over the stored body and must equal the saved string
                // exactly, so a body changed on disk after SaveContent is rejected.
                if (GenerateHash(info.Content) != info.Hash) 
                {
                    throw new Exception("diff hash : " + info.Content.GetHashCode().ToString() + " != "+ info.Hash);
                }
                

                return info.Content;
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
                // A rejected entry is deleted before rethrowing, so the next request carries no
                // If-None-Match header and gets a full body.
                RemoveContent(url);
                throw;
            }
        }

        // save content
        public void SaveContent(string url, string etag, string content)
        {
            try
            {
                string dataFile = GetStoredDataPath(url);

                string jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(new ContentInfo()
                {
                    Url = url,
                    ETag = etag,
                    Content = content,
                    Hash = GenerateHash(content)
                });
                Log.Error(DEFINE.COMMON.LOG_TAG, "ser : " + jsonData);
                // Overwrites any earlier entry for the same path.
                File.WriteAllText(dataFile, jsonData);
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "failed to save " + e.ToString());
                // A null content makes GenerateHash throw, so it lands here and any older entry
                // for the URL is removed instead of being left with a stale ETag.
                RemoveContent(url);
            }
        }

        // remove cached content
        private void RemoveContent(string url)
        {
            try
            {
                string dataFile = GetStoredDataPath(url);
                if (File.Exists(dataFile))
                {
                    File.Delete(dataFile);
                }
            }
            catch (Exception e)
            {
                Log.Info(DEFINE.COMMON.LOG_TAG, e.ToString());
            }
        }
        private string GetStoredDataPath(string url)
        {
            Uri uri = new Uri(url);
            // Every character outside ASCII letters and digits becomes an underscore: a URL with
            // path /a/b-1.json is stored as _a_b_1_json; a relative URL makes new Uri throw, which
            // the callers' catch blocks handle.
            string dataFile = eTagDataPath + global::System.Text.RegularExpressions.Regex.Replace(uri.AbsolutePath, "[^a-zA-Z0-9]", "_");
            Log.Error(DEFINE.COMMON.LOG_TAG, dataFile);
            return dataFile;
        }


        // generate hash code for saved content
        private string GenerateHash(string cont)
        {
            string hashResult = "";
            using (SHA256 sha256Hash = new SHA256CryptoServiceProvider())
            {
                // Each of the 32 digest bytes becomes two uppercase hex digits, 0x0A giving "0A",
                // so the result is always 64 characters.
                byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(cont));
                foreach (byte x in bytes)
                {
                    hashResult += x.ToString("X2");  // hex string
                }
            }
            return hashResult;
        }

        /// <summary>
        /// Serialised by Newtonsoft under these property names, so renaming a property makes files
        /// written earlier load with that field null.
        /// </summary>
        private struct ContentInfo
        {
            public string Url { get; set; }
            public string ETag { get; set; }
            public string Content { get; set; }
            public string Hash { get; set; } //for safety of data
        }
    }
}
