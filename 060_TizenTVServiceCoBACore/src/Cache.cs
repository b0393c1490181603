using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Base of the core's file caches (the layer caches): Load reads a whole file, "" when there is none and null
    /// when it can't be read.
    /// </summary>
    internal abstract class Cache
    {
        protected string Load(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return "";
                }
                return File.ReadAllText(path);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't read %s1: %s2", s1: path, s2: e.Message);
                return null;
            }
        }
    }
}
