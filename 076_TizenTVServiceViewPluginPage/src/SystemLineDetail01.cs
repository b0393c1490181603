using Tizen.TV.FLUX.Data;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Layer UI detail for setting
    /// </summary>
    public class SystemLineDetail01 : SystemEditLineDetail01
    {
        /// <summary>
        /// SystemLineDetail01 : Default Constructor
        /// </summary>
        public SystemLineDetail01()
        {
            /// Layer style identification value
            this.layer_style = "systemlist01";
        }
    }
}
