/*
 * Keeps a marker file named db_ready in the shared trusted directory, and converts between
 * underscore-joined strings and integer lists. CreateDBReadyFile and DeleteDBReadyFile check
 * IsDBReadyFileExists first, so creating a marker that already exists, or deleting one that is
 * missing, only logs and returns. The list helpers round-trip values such as [3, 0, 7] and
 * "3_0_7". The prefix checks compare such lists element by element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using System.Linq;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    class CommonUtil
    {
        static string dbReadyPath = DB.PATH_SHARED_TRUSTED + "/db_ready";
        /// <summary>
        /// The getter queries the disk on every read and overwrites the cached field with the
        /// result. A value assigned through the setter therefore lasts only until the next read.
        /// </summary>
        static public bool IsDBReadyFileExists
        {
            get
            {
                isDBReadyFileExists = File.Exists(dbReadyPath);
                return (bool)isDBReadyFileExists;
            }
            set => isDBReadyFileExists = value;
        }
        static bool? isDBReadyFileExists = null;

        /// <summary>
        /// Create db_ready in the shared trusted directory
        /// </summary>
        public static void CreateDBReadyFile()
        {
            try
            {        
                if (IsDBReadyFileExists)
                {
                    FSLogger.InfoC("DB Ready File already exists !");
                    return;
                }      
                // Dispose closes the handle that File.Create opens and leaves an empty file
                // behind. Any exception in this method is caught and logged rather than thrown.
                File.Create(dbReadyPath).Dispose();
                IsDBReadyFileExists = true;
                FSLogger.InfoC("%s1 is created", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, dbReadyPath);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Delete db_ready in the shared trusted directory
        /// </summary>
        public static void DeleteDBReadyFile()
        {
            try
            {
                if (!IsDBReadyFileExists)
                {
                    FSLogger.InfoC("DB Ready File doesn't exists !");
                    return;
                }
                File.Delete(dbReadyPath);
                IsDBReadyFileExists = false;
                FSLogger.InfoC("%s1 is deleted", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, dbReadyPath);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        public static List<int> StringToList(string childListStr)
        {
            List<int> intList;
            try
            {
                if (string.IsNullOrEmpty(childListStr))
                {
                    intList = new List<int>();
                    return intList;
                }
                // Each underscore-separated piece is parsed with the invariant culture, so
                // "4_12_-1" gives [4, 12, -1]. One bad piece, such as the empty one in "4__1",
                // sends the whole call to the catch, which returns an empty list.
                intList = childListStr.Split("_").ToList().ConvertAll(x => int.Parse(x, NumberStyles.Any, CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Fail to transfer : [%s1]", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, childListStr);
                FSLogger.Exception(e);
                intList = new List<int>();
            }
            return intList;
        }

        /// <summary>
        /// Joins with underscores and by default drops every -1, so [2, -1, 5] becomes "2_5", or
        /// "2_-1_5" when ignoreMinusOne is false. Null or empty input gives an empty string.
        /// </summary>
        public static string ListToString(List<int> ints, bool ignoreMinusOne = true)
        {
            if (ints == null || ints.Count == 0)
            {
                return String.Empty;
            }

            List<int> realChildList = new List<int>();

            for (int i = 0; i < ints.Count; i++)
            {
                if ((ignoreMinusOne == false) || (ints[i] != -1))
                {
                    realChildList.Add(ints[i]);
                }
            }

            return String.Join("_", realChildList);
        }

        /// <summary>
        /// True when listB is a prefix of listA, compared element by element. An empty listB always
        /// matches, and null on either side gives false.
        /// </summary>
        public static bool IsListAStartWithListB(List<int> listA, List<int> listB)
        {
            if (listA == null || listB == null)
                return false;
            if (listB.Count > listA.Count)
                return false;

            for (int i = 0; i < listB.Count; i++)
            {
                if (listA[i] != listB[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// StringToList never returns null, so an empty or unparseable strListB becomes an empty
        /// list and matches anything. For example, "1_2_3" checked against "1_2" or "" is true.
        /// </summary>
        public static bool IsStrListAStartWithStrListB(string strListA, string strListB)
        {
            List<int> listA = CommonUtil.StringToList(strListA);
            List<int> listB = CommonUtil.StringToList(strListB);
            return IsListAStartWithListB(listA, listB);
        }
    }
}
