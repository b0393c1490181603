/*
 * Checks that ResourceTts.Text picks each spoken phrase by the menu language stored in vconf. A
 * language without its resources falls back to the neutral phrase, and an unknown kind gives null.
 */
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using Tizen.TV.System;
using Xunit;

namespace FrontEnd.Tests.ResourceCSFS
{
    /// <summary>The home's spoken texts, read in the menu language (vconf db/menu_widget/language).</summary>
    public class ResourceTtsTests
    {
        [Fact]
        public void TextOfAKindIsTheMenuLanguagesPhrase()
        {
            Vconf.SetString("db/menu_widget/language", "en_US.utf8");

            Assert.Equal("Close", ResourceTts.Text(ResourceTts.TextType.Close));
            // The MixItems phrase is a format string with one placeholder, so 3 fills it as "3
            // items".
            Assert.Equal("3 items", string.Format(ResourceTts.Text(ResourceTts.TextType.MixItems), 3));
        }

        [Fact]
        public void ALanguageWithoutItsResourcesFallsBackToTheNeutralPhrase()
        {
            Vconf.SetString("db/menu_widget/language", "fr_FR.utf8");

            Assert.Equal("Move completed", ResourceTts.Text(ResourceTts.TextType.MoveCompleted));
        }

        [Fact]
        public void AKindWithoutAPhraseGivesNull()
        {
            Assert.Null(ResourceTts.Text((ResourceTts.TextType)999));
        }
    }
}
