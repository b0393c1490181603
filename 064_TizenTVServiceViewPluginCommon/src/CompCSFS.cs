using System.Linq;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// CSFS dynamic tile component
    /// </summary>
    public class CompCSFS : Component
    {
        /// <summary>
        /// UID of updated tile 
        /// </summary>
        public string UID { get; set; } = null;

        /// <summary>
        /// BPID of updated tile 
        /// </summary>
        public string BPID { get; set; } = null;

        public bool NeedToUpdate { get; set; } = false;

        public CompCSFS(Component parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("Create Component %s1@%s2", s1: classId, s2: instanceId);

            // One element, which is also the current one, exists from construction so
            // Update(string) can run before any tile arrives.
            Elements = new Tizen.TV.Service.CoBA.BPI.Element[1];
            Elements[0] = new CompPoCElement(this);
        
            CurrentElement = Elements[0];
        }

        ~CompCSFS()
        {
        }

        #region TileMessageProtocol_V5.0
        /// <summary>
        /// Update CSFS component data to update UI with new tile data
        /// </summary>
        /// <param name="tileUIJson">UI json string from CSFS</param>
        public void Update(string tileUIJson)
        {
            Elements[0].UIJson = tileUIJson;
            // After a tile update CurrentElement may be a different object from Elements[0], so
            // both are set.
            CurrentElement.UIJson = tileUIJson;
        }
        #endregion

        /**
        * @brief Update Tile Data from CSFS
        * @param [in] tile PresentationDataBase Tile Data From CSFS
        */
        public void Update(PresentationDataBase tile)
        {
            if (this.ID != tile.componentID)
            {
                string instanceID = tile.GetInstanceID();
                FSLogger.InfoC("InstanceID is updated. [%s1] -> [%s2]", s1: InstanceID, s2: instanceID);
                this.InstanceID = instanceID;
            }

            this.Visible = tile.Visible;

            // Elements are rebuilt in the tile's order, and a null source menu stays null.
            this.Elements = new CompPoCElement[tile.Elements.Count];
            int i = 0;

            foreach (PresentationElement element in tile.Elements)
            {
                // [Tentative] _UI_JSON => ui_json
                this.Elements[i] = new CompPoCElement(this)
                {
                    UIJson = element.UIJson, // CSFS style json

                    Menu =
                        element.Menu?.ConvertAll(x => (Tizen.TV.Service.CoBA.BPI.MenuItem)x)
                };

                if (element.IsCurrentElement == true)
                {
                    // Read before the swap so that a new current element with no UI json keeps the
                    // previous one.
                    var prevUIJson = this.CurrentElement.UIJson;
                    this.CurrentElement = this.Elements[i];
                    if (this.CurrentElement.UIJson == null)
                    {
                        this.CurrentElement.UIJson = prevUIJson;
                    }
                }
                i++;
            }

            UID = tile.UID.ToString();

            BPID = GetBPID(CCDB.PATH);

            // Set last, once every field above holds the new tile's data.
            NeedToUpdate = true;
        }

        private string GetBPID(string dbPath)
        {
            // Returns the whole matching path segment, prefix included, or an empty string when no
            // segment matches.
            return dbPath.Split('/').FirstOrDefault(x => x.Contains("com.quavilor.")) ?? "";
        }
    }
}
