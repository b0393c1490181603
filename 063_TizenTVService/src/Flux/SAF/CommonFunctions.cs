/*
 * Provides two static helpers. One turns the TV's menu language, read from vconf, into a
 * .NET-style culture name. The other copies values from a LitJson object onto an object's public
 * properties, matching property names to JSON keys.
 */
using System;
using System.Reflection;
using LitJson;
using Tizen.TV.System;

namespace Tizen.TV.Service.Flux.SAF;

public class CommonFunctions
{
    public static string TizenToDotnetLocale()
    {
        String curLocale = Vconf.GetString("db/menu_widget/language");
        SAFLogger.Log("menuLang = " + curLocale);
        // Drops any encoding suffix, so "en_US.UTF-8" becomes "en_US"; a value without '.' is kept
        // whole.
        if(curLocale.Contains("."))
        {
            curLocale = curLocale.Split('.')[0];
        }
        SAFLogger.Log("locale.split(.)[0] = " + curLocale);
        // Only these codes are renamed outright; any other code, such as "en_US", only has '_'
        // turned into '-' below, giving "en-US".
        switch(curLocale)
        {
            case "az_AZ":
                curLocale = "az-AZ";
                break;
            case "bs_BA":
                curLocale = "bs";
                break;
            case "sr_RS":
                curLocale = "sr";
                break;
            case "uz_UZ":
            case "uz_UZ@cyrillic":
                curLocale = "uz-Cyrl-UZ";
                break;
            case "pa_PK":
                curLocale = "pa-IN";
                break;
        }
        string locale = curLocale.Replace('_', '-'); //nui locale is seperated with '-', but tizen is '_'
        SAFLogger.Log("TizenToDotnetLocale() = " + locale);

        return locale;
    }

    public static void DeserializeObjectFromJson(object model, JsonData jObj)
    {
        try
        {
            if(model != null)
            {
                Type t = model.GetType();
                global::System.Reflection.PropertyInfo[] propertys = t.GetProperties();
                foreach(PropertyInfo p in propertys)
                {
                    String name = p.Name;
                    Object value = p.GetValue(model, null);
                    string newValue = "";
                    // Each matching non-null key is written as its ToString() text, so a property
                    // whose type is not string makes SetValue throw, and the catch below then ends
                    // the loop for every remaining property.
                    if(jObj.ContainsKey(name) && jObj[name] != null)
                    {
                        newValue = jObj[name].ToString();
                        p.SetValue(model, newValue);
                    }
                }
            } 
        }catch(Exception e)
        {
            SAFLogger.Log("e = " + e.Message);
        }
    }
}
