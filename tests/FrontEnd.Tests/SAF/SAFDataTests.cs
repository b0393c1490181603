/*
 * Exercises the SAF helpers on files in the system temp folder. LocalStorage loads a JSON object
 * that must end with the SAFEND mark and rewrites its file on each SetItem. MultiLang loads
 * per-language JSON files from a folder and looks up texts by key. RouterBase keeps a page history
 * per router id, which RouterController counts. EventMediator passes one trigger to every handler
 * registered under a name.
 */
using System;
using System.IO;
using Tizen.TV.Service.Flux.SAF;
using Xunit;

namespace FrontEnd.Tests.SAF
{
    /// <summary>
    /// The SAF's JSON files (local storage, language texts), its router history and its event mediator.
    /// </summary>
    public class SAFDataTests
    {
        /// <summary>
        /// A new GUID in every name keeps tests and earlier runs from reading each other's files.
        /// </summary>
        static string TempPath(string name) =>
            Path.Combine(Path.GetTempPath(), "saf-" + Guid.NewGuid().ToString("N") + "-" + name);

        [Fact]
        public void LocalStorageReadsItsFileAndWritesEachChange()
        {
            string path = TempPath("storage");
            // The SAFEND mark after the JSON is what makes the file count as complete; the next
            // test writes a file without it.
            File.WriteAllText(path, "{\"theme\":\"dark\"}SAFEND\n");
            var storage = new LocalStorage();
            storage.Init(path);

            storage.SetItem("lang", "en");

            Assert.Equal("dark", storage.GetItem("theme"));
            // SetItem rewrote the file at once. The new key follows the existing one, and the mark
            // ends the same first line.
            Assert.Equal("{\"theme\":\"dark\",\"lang\":\"en\"}SAFEND", File.ReadAllLines(path)[0]);
        }

        [Fact]
        public void LocalStorageFileWithoutItsEndMarkIsTakenAsEmpty()
        {
            string path = TempPath("storage");
            File.WriteAllText(path, "{\"theme\":\"dark\"}\n");
            var storage = new LocalStorage();
            storage.Init(path);

            // Without the mark the stored content is ignored, and a missing key reads as an empty
            // string, not null.
            Assert.Equal("", storage.GetItem("theme"));
        }

        [Fact]
        public void MultiLangReadsTheLanguageFilesOfItsFolder()
        {
            string dir = TempPath("lang");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "en_GB.json"), "{\"SID_OK\":\"OK\"}");
            File.WriteAllText(Path.Combine(dir, "ko_KR.json"), "{\"SID_OK\":\"Hwagin\"}");

            // Init returns 0 on success. "en_GB.UTF-8" selects en_GB.json just as "fr_FR" selects
            // fr_FR.json below, so the encoding suffix plays no part. GetText with a second locale
            // reads another file in the same folder.
            Assert.Equal(0, MultiLang.Instance.Init("en_GB.UTF-8", dir));
            Assert.Equal("OK", MultiLang.Instance.GetText("SID_OK"));
            Assert.Equal("Hwagin", MultiLang.Instance.GetText("SID_OK", "ko_KR.UTF-8"));
        }

        [Fact]
        public void MultiLangTextMissingFromTheLanguageFileIsEmpty()
        {
            string dir = TempPath("lang");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "fr_FR.json"), "{\"SID_OK\":\"OK\"}");

            Assert.Equal(0, MultiLang.Instance.Init("fr_FR", dir));
            // A key absent from the language file gives an empty string.
            Assert.Equal("", MultiLang.Instance.GetText("SID_CANCEL"));
        }

        [Fact]
        public void MenuLanguageBecomesADotnetLocale()
        {
            Tizen.TV.System.Vconf.SetString("db/menu_widget/language", "sr_RS.UTF-8");
            // Only the language part of the vconf value is kept, so "sr_RS.UTF-8" becomes "sr".
            Assert.Equal("sr", MultiLang.Instance.TizenToDotnetLocale());
        }

        /// <summary>
        /// An empty view type that the router creates from its full name.
        /// </summary>
        public class PageView : IBaseView { }

        [Fact]
        public void RouterGoesBackNoFurtherThanItsFirstPage()
        {
            // A unique router id keeps this history apart from the other histories held by the
            // shared RouterController.
            var router = new RouterBase("saf-test-" + Guid.NewGuid().ToString("N"));
            router.Navigate(typeof(PageView).FullName);
            router.Navigate(typeof(PageView).FullName);
            Assert.IsType<PageView>(router.Navigate(typeof(PageView).FullName));

            // Going back nine pages from a history of three stops at the first page, which leaves
            // a count of one.
            router.Back(9);

            Assert.Equal(1, RouterController.GetInstance().GetListCount(router.ID));
        }

        [Fact]
        public void EventMediatorCallsEveryHandlerEvenAfterOneThrows()
        {
            object seen = null;
            // The first handler throws, and Trigger must still reach the second.
            EventMediator.On("saf-test", p => throw new InvalidOperationException());
            EventMediator.On("saf-test", p => seen = p);

            EventMediator.Trigger("saf-test", 7);
            // Removing the name keeps these handlers out of triggers fired by later tests.
            EventMediator.Remove("saf-test");

            Assert.Equal(7, seen);
        }
    }
}
