/*
 * Holds one flag, show_knox_logo, which stays false unless set.
 */
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class KnoxLogoExtension
    {
        public bool show_knox_logo
        {
            get;
            set;
        } = false;
    }
}
