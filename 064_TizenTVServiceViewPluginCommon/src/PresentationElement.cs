/*
 * Plain data shapes for a presentation tree. Node records carry a componentID of the form
 * class@instance, parent and own UIDs, and a list of elements; there are also row and tile text
 * tables and a menu item built from a table entry.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json;


namespace Tizen.TV.Service.ViewPlugin.Common
{

    public class PresentationElement
    {
        public string UIJson { get; set; } = null;
        public List<PresentationMenuItem> Menu { get; set; } = null;
        public bool IsCurrentElement { get; set; } = false;
    }
    public class PresentationDataBase
    {
        public string componentID { get; set; } = null;
        private static readonly char[] separatorWord = { '@' };

        /// <summary>
        /// Split with a count of 2 cuts only at the first '@': "Tile@a@1" gives class "Tile" and
        /// instance "a@1". With no '@', the class is the whole string and the instance is null. A
        /// null componentID throws.
        /// </summary>
        public string GetClassID()
        {
            var words = componentID.Split(separatorWord, 2);

            return words.Length > 0 ? words[0] : null;
        }

        public string GetInstanceID()
        {
            var words = componentID.Split(separatorWord, 2);

            return words.Length > 1 ? words[1] : null;
        }
        public int parentUID { get; set; }
        public int UID { get; set; }

        public string childEntityList
        {
            get; 
            set;
        }

        public bool Visible
        {
            get;
            set;
        } = false;
        
        public string childElementList { get; set; }
        public List<PresentationElement> Elements = new List<PresentationElement>();
    }

    public class RootData : PresentationDataBase
    {        
    }
    
    public class CategoryData : PresentationDataBase
    {
    }

    public class RowData : PresentationDataBase
    {
    }

    public class SectionData : PresentationDataBase
    {
    }

    public class TileData : PresentationDataBase
    {
    }

    public class RowTable
    {
        public string title { get; set; }
        public string subtitle { get; set; }
    }

    public class TileTable : RowTable
    {
        public string type { get; set; } // template name
        public string focused_icon { get; set; }
        public ContentsDetailTable content_detail { get; set; }

    }

    public class ContentsDetailTable
    {
        public string content_title { get; set; }

    }
    /// <summary>
    /// Copies ID, title data, enable, visible and voice type from the table item. componentID is
    /// not set here and stays null until assigned.
    /// </summary>
    public class PresentationMenuItem : MenuItem
    {
        public string componentID { get; set; } = null;
        public PresentationMenuItem(TableMenuItem menuItem)
        {
            ID = menuItem.menuItemID;
            TitleType = menuItem.TitleType;
            Title = menuItem.Title;
            TitleImage = menuItem.TitleImage;
            Enable = menuItem.enable;
            Visible = menuItem.visible;
            VoiceType = menuItem.VoiceType;

        }
        public override void Update()
        {
        }
    }
}
