/*
 * Reads a package's tizen-manifest.xml with a forward-only XmlReader. It takes the api-version
 * attribute of the tv-info element and the text content of the infolink and description elements.
 * Flags set on an element's start tag and cleared on its end tag decide which field receives each
 * text node. Any read or parse failure is logged and swallowed, and each value not found by then
 * is returned as "-".
 */
using System;
using System.Xml;
using Tizen;
using Tizen.Applications;

namespace AppInfoViewer
{
    class XmlUtils
    {
        static readonly string TIZEN_MANIFEST_FILE_NAME = "tizen-manifest.xml";

        public static void ParseXmlApiInfo(Package package, out string apiVersion, out string infolinkVersion, out string description)
        {
            // The manifest is expected directly under the package root.
            string manifestPath = package.RootPath + "/" + TIZEN_MANIFEST_FILE_NAME;
            string api = null;
            string infolink = null;
            string desc = null;
            bool infolinkFlag = false;
            bool descriptionFlag = false;

            try
            {
                XmlReader xmlReader = XmlReader.Create(manifestPath);

                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name.Equals("tv-info"))
                        {
                            api = xmlReader.GetAttribute("api-version");
                        }
                        else if (xmlReader.Name.Equals("infolink"))
                        {
                            infolinkFlag = true;
                        }
                        else if (xmlReader.Name.Equals("description"))
                        {
                            descriptionFlag = true;
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.Text)
                    {
                        // When both flags are set, infolink takes the text. A later element of the
                        // same name overwrites the earlier value, so the last one wins.
                        if (infolinkFlag)
                        {
                            infolink = xmlReader.Value;
                        }
                        else if (descriptionFlag)
                        {
                            desc = xmlReader.Value;
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (xmlReader.Name.Equals("infolink"))
                        {
                            infolinkFlag = false;
                        }
                        else if (xmlReader.Name.Equals("description"))
                        {
                            descriptionFlag = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Info(ComDef.LOGTAG, e.Message + " " + e.GetType().ToString());
            }

            // The out values are assigned after the try block, so they are always set. After a
            // failure partway through, values already read are kept and the rest become "-".
            apiVersion = api ?? "-";
            infolinkVersion = infolink ?? "-";
            description = desc ?? "-";
        }
    }
}
