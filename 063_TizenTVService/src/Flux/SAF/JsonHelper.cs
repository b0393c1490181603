/*
 * Wraps LitJson's JsonMapper to turn objects into JSON text and to parse JSON text into a typed
 * object or a generic JsonData tree. ConvertJsonObject is the guarded parse path. It logs and
 * returns null for null, empty or unparsable input, and it maps the literal "csf_fail" to a
 * JsonData whose return_ecode is 1.
 */
using System;
using LitJson;


namespace Tizen.TV.Service.Flux.SAF
{
    public static class JsonHelper
    {

        public static string Convert2Json<T>(T t)
        {
            string jsonString = string.Empty;
            jsonString = JsonMapper.ToJson(t);
            return jsonString;
        }

        public static string Convert2Json(object t)
        {
            string jsonString = string.Empty;
            jsonString = JsonMapper.ToJson(t);
            return jsonString;
        }

        public static  T ParseJson<T>(string jsonStr)
        {
            return JsonMapper.ToObject<T>(jsonStr);
        }

        public static JsonData ParseJson(string jsonStr)
        {
            return JsonMapper.ToObject(jsonStr);

        }

        internal static JsonData ConvertJsonObject(string InJson)
        {
            if (String.IsNullOrEmpty(InJson))
            {
                SAFLogger.E("InJson empty");
                return null;
            }
            else
            {
                try
                {
                    JsonData retObj;
                    // This sentinel text is never handed to the parser; callers get an object
                    // holding return_ecode 1, read the same way as a parsed reply.
                    if (InJson == "csf_fail")
                    {
                         JsonData ret = new JsonData();
                         ret["return_ecode"]= 1;
                         return ret;
                    }
                    else
                    {
                         
                        retObj = JsonMapper.ToObject(InJson);
                        return retObj;
                    }   
                }
                catch (Exception e)
                {
                    #region debug
                    // Any exception thrown while parsing is caught here, not only format errors,
                    // and it is logged in full before null is returned.
                    SAFLogger.E("JsonHelper parse failed. " + "\n" + e);
                    #endregion
                    return null;
                }
            }
        }
    }
}
