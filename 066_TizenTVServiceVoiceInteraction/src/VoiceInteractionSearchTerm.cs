using Tizen.Applications;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// An string key type searched directly on the app through vif service
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <privilege>
    /// http://tizen.org/privilege/edit.web.service.voiceinteraction
    /// </privilege>
    public class VoiceInteractionSearchTerm
    {
        /// <summary>
        /// Bundle data of SearchTerms return corresponding value 
        /// </summary>
        /// <param name="st">Bundle data Key Name : com.quavilor.tv.vif.intent.extra.KEY_SEARCH_TERMS (SearchTerm type)</param>
        /// <param name="field">Search term fields.</param>
        /// <returns>value of the search term</returns>
        /// <since_tizen> 6 </since_tizen>
        public static string GetStringDataFromSearchTerm(Bundle st, VoiceSearchTermField field) 
        {
            // Throws ArgumentNullException for a null bundle. A field that is missing from the
            // bundle gives back whatever TryGetItem left in the out value.
            PrivilegeChecker.CheckVoiceInteractionPrivilege();
            string data = string.Empty;
            if (st == null)
            {
                throw new global::System.ArgumentNullException("Bundle is null or invalid");
            }
            st.TryGetItem(SearchTermDictionary.GetFieldString(field), out data);
            return data;
        }
    }
}
