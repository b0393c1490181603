/*
 * Builds JSON command messages for the "EBHelper" module, sends them synchronously through
 * PISAClient and returns the raw reply text. Each public call creates a fresh CommandObject, sets
 * the module and the function, adds parameters, and serializes the result into an object with
 * "module", "func" and "params" keys. EBJsonHelper turns a reply string into LitJson data. It maps
 * empty or unparsable text to null and the "csf_fail" marker to an object whose return_ecode is 1.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;

namespace Tizen.TV.Service.Flux.SAF
{
    public class SAFAPIEBHelper
    {
        private static string targetClassName = "EBHelper";
        private static int TVYear = 0;

        private static List<CallbackDelegate> CWCallbackList = new List<CallbackDelegate>();
        public delegate void CallbackDelegate(LitJson.JsonData InValue);

        /// <summary>
        /// The numeric value, not the name, is what goes over the wire as the "field" parameter:
        /// NONE is -1, CONTINUE_WATCHING 0, SEARCH_ALL 1, MY_CONTENT 2 and ETC 10.
        /// </summary>
        public enum EBFieldType
        {
            NONE = -1,
            CONTINUE_WATCHING,
            SEARCH_ALL,
            MY_CONTENT,
            ETC = 10,
        };

        /***************************************************************************/
        /***       Content Library Functions                                     ***/
        /***************************************************************************/
        public static string GetEBItems()
        {
            SAFLogger.D("SAFAPIEBHelper - Get All EBItems");
            CommandObject Cmd = new CommandObject();
            Cmd.SetModule(targetClassName);
            Cmd.SetFunction("GetItems");
            string Msg = SendSyncData(Cmd.GetCommand());
            // A null or empty reply is reported as null rather than as an empty string, so callers
            // only need to test for null.
            if (string.IsNullOrEmpty(Msg))
            {
                return null;
            }
            else
            {
                SAFLogger.D("SAFAPIEBHelper - GetItems = " + Msg);
                // Returns the reply string as received, so callers can parse the JSON themselves.
                return Msg;
            }
        }


        /// <summary>
        /// Sends one DeleteItem request for the given field and app whose content_id is the literal
        /// "ALL", and returns the reply without checking it.
        /// </summary>
        public static string DeleteEBItemsAll(EBFieldType eType, string appId)
        {
            SAFLogger.D("SAFAPIEBHelper - DeleteEBItemsAll");
            CommandObject Cmd = new CommandObject();
            Cmd.SetModule(targetClassName);
            Cmd.SetFunction("DeleteItem");
            Cmd.AddParameters("field", ((int)eType));
            // The string appId reaches the JsonData overload through LitJson's implicit conversion
            // from string.
            Cmd.AddParameters("app_id", appId);
            Cmd.AddParameters("content_id", "ALL");
            var Msg = SendSyncData(Cmd.GetCommand());
            SAFLogger.D("SAFAPIEBHelper - DeleteEBItemsAll = " + Msg);
            return Msg;
        }

        private static string SendSyncData(string sendMsg)
        {
            return PISAClient.SendSync(targetClassName, sendMsg.ToString());
        }

    }

    /// <summary>
    /// Keeps two separate JSON objects: Cmd gets module and func, Prms collects the parameters, and
    /// the two are joined only when GetCommand runs.
    /// </summary>
    class CommandObject
    {
        private LitJson.JsonData Cmd;
        private LitJson.JsonData Prms;
        public CommandObject()
        {
            Cmd = new LitJson.JsonData();
            Prms = new LitJson.JsonData();
            // Makes Prms a JSON object even when no parameter is ever added.
            Prms.SetJsonType(LitJson.JsonType.Object);
        }
        public void SetModule(string InModule)
        {
            Cmd["module"] = InModule;
        }
        public void SetFunction(string InFunc)
        {
            Cmd["func"] = InFunc;
        }
        public void AddParameters(string InKey, int InValue)
        {
            ((global::System.Collections.IDictionary)Prms).Add(InKey, InValue);
        }
        public void AddParameters(string InKey, LitJson.JsonData InValue)
        {
            ((global::System.Collections.IDictionary)Prms).Add(InKey, InValue);
        }
        /// <summary>
        /// Attaches Prms under "params" and serializes. Because the attach happens here, GetCommand
        /// belongs after all parameters are added. Any exception from the attach is logged and the
        /// command is serialized as it stands.
        /// </summary>
        public string GetCommand()
        {
            try
            {
                ((global::System.Collections.IDictionary)Cmd).Add("params", Prms);
                return Cmd.ToString();
            }
            catch (Exception err)
            {
                SAFLogger.Log("JsonHelper GetCommand failed = " + err);
                return Cmd.ToString();
            }
        }
    }

    
    public class EBJsonHelper
    {
        /***************************************************************************/
        /***       Convert the shared result of Content Library functions        ***/
        /***************************************************************************/
        public static LitJson.JsonData ConvertJsonObject(string InJson)
        {
            // Null or empty input never reaches the parser; it is logged as an error and yields
            // null.
            if (String.IsNullOrEmpty(InJson))
            {
                SAFLogger.E("InJson empty");
                return null;
            }
            try
            {
                LitJson.JsonData resultJsonData;
                if (InJson == "csf_fail") // comm failure between ebhelper and PISA server
                {
                    LitJson.JsonData jsonData = new LitJson.JsonData();
                    jsonData["return_ecode"] = 1;
                    return jsonData;
                }
                // Text that is not valid JSON throws here and ends in the catch, which also yields
                // null.
                resultJsonData = LitJson.JsonMapper.ToObject(InJson);
                return resultJsonData;
            }
            catch (Exception err)
            {
                SAFLogger.E("JsonHelper parse failed. \n" + err);
                return null;
            }
        }
    }


}
