/*
 * Checks the setting resource helpers and the tile builders against a setting package installed
 * into a packages folder. That folder is taken from the TV_PACKAGES_DIR environment variable, or
 * else is a tv-packages folder under the temp path. Each test class's constructor reads
 * SettingPackage.Root first. The package is therefore installed once per process, before Prepare,
 * Text or any Data call reads resource paths. The builders return JSON strings, which the tests
 * parse and inspect property by property: titles, subtitles, icon paths and the extension object.
 */
using System;
using System.IO;
using System.Text.Json;
using Tizen.Applications;
using Tizen.Tv.App.CoBA.Components.Setting;
using Xunit;

namespace FrontEnd.Tests.ComponentsSetting
{
    /// <summary>The setting package (com.quavilor.tv.coba.setting) installed in the package-manager stand-in's folder.</summary>
    internal static class SettingPackage
    {
        /// <summary>
        /// Guards the one-time set-up of root when test classes run in parallel.
        /// </summary>
        private static readonly object sync = new object();
        private static string root;

        internal static string Root
        {
            get
            {
                lock (sync)
                {
                    // Only the first call computes the path and installs the package; later calls
                    // return the path already stored.
                    if (root == null)
                    {
                        string dir = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
                        // An empty variable counts as unset, so the temp-folder fallback is used.
                        string folder = string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "tv-packages") : dir;
                        root = Path.Combine(folder, ResourceSettingHelper.PACKAGE_ID);
                        // The package the build made (with the setting components' CompSetting.dll), which the
                        // setting component tests load too.
                        FrontEnd.Tests.HomeComponents.ComponentPackages.Install(ResourceSettingHelper.PACKAGE_ID);
                    }
                    // The same path is returned to every caller, which is what lets the tests
                    // compare expected resource paths against it.
                    return root;
                }
            }
        }

        /// <summary>
        /// Returns only the root element, so tests can read properties directly.
        /// </summary>
        internal static JsonElement Parse(string json)
        {
            return JsonDocument.Parse(json).RootElement;
        }
    }

    public class ResourceSettingHelperTests
    {
        public ResourceSettingHelperTests()
        {
            // The discard assignment exists only to read the property, which installs the package
            // before each test.
            _ = SettingPackage.Root;
        }

        [Fact]
        public void PrepareFindsThePackagesResourceFolder()
        {
            ResourceSettingHelper.Prepare();

            // By these expectations BASE_PATH ends with a slash, and a resource path is that base
            // followed by the file name.
            Assert.Equal(SettingPackage.Root + "/shared/res/", ResourceSettingHelper.BASE_PATH);
            Assert.Equal(SettingPackage.Root + "/shared/res/a.json", ResourceSettingHelper.GetResourcePath("a.json"));
        }

        [Fact]
        public void TextLooksUpTheStringOfASid()
        {
            // The same string must come both from the raw SID and from the sound mode resource's
            // typed text.
            Assert.Equal("Sound mode", ResourceSettingHelper.Text("SID_SOUND_MODE"));
            Assert.Equal("Sound mode", ResourceSoundMode.Text(ResourceSoundMode.TextType.SoundMode));
        }

        [Fact]
        public void TextRefusesAnEmptyOrUnknownSid()
        {
            // Both an empty SID and an unknown one throw a plain Exception; neither returns a
            // value.
            Assert.Throws<Exception>(() => ResourceSettingHelper.Text(""));
            Assert.Throws<Exception>(() => ResourceSettingHelper.Text("NO_SUCH_SID"));
        }

        [Fact]
        public void ProductTextNamesTheTv()
        {
            // The text for the TV's own speaker comes from the sound output resource.
            Assert.Equal("TV speaker", ResourceSoundOutput.Text(ResourceSoundOutput.TextType.TVSpeaker));
        }
    }

    public class ResourceBuilderTests
    {
        public ResourceBuilderTests()
        {
            _ = SettingPackage.Root;
        }

        [Fact]
        public void SoundModeTileShowsTheAiIconWhenAiSoundIsOn()
        {
            // With both flags true, the amplify tile carries the AI sound-mode icon from the quick
            // setting folder and a dim flag in its extension.
            JsonElement tile = SettingPackage.Parse(ResourceSoundMode.Data(ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_AMPLIFY, true, true));

            Assert.Equal("Sound mode", tile.GetProperty("title").GetString());
            Assert.Equal("Amplify", tile.GetProperty("subtitle").GetString());
            Assert.Equal(SettingPackage.Root + "/shared/res/Eden QuickSetting/89_AI_sound mode_amplify.json", tile.GetProperty("focused_icon").GetString());
            Assert.True(tile.GetProperty("extension").GetProperty("dim").GetBoolean());
        }

        [Fact]
        public void SoundOutputTileMarksTheSelectedLoadingDevice()
        {
            // A selected device that is still loading gets both a loading icon and a check icon in
            // the extension.
            var input = new ResourceSoundOutput.InputData { subtitle = "Soundbar", uiType = ResourceSoundOutput.UIType.SoundBar, flagLoading = true, currentSelect = true };
            JsonElement tile = SettingPackage.Parse(ResourceSoundOutput.Data(input, false));

            Assert.Equal("Sound output", tile.GetProperty("title").GetString());
            Assert.Equal("Soundbar", tile.GetProperty("subtitle").GetString());
            JsonElement extension = tile.GetProperty("extension");
            // Only the ends of the icon paths are checked, so the base folder is not pinned.
            Assert.EndsWith("/loading_whites_", extension.GetProperty("loading_icon").GetString());
            Assert.EndsWith("/i_icon_thumbnailinfo_check", extension.GetProperty("check_icon").GetString());
            Assert.EndsWith("/i_icon_device_m_soundbar", tile.GetProperty("focused_icon").GetString());
        }

        [Fact]
        public void DualSoundOutputReplacesTheSubtitleWithQSymphony()
        {
            // A dual TV-and-receiver output shows the QSymphony text in place of the subtitle it
            // was given.
            var input = new ResourceSoundOutput.InputData { subtitle = "Receiver", uiType = ResourceSoundOutput.UIType.TvDualReceiver };
            JsonElement tile = SettingPackage.Parse(ResourceSoundOutput.Data(input, false));

            Assert.Equal(ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QSymphony), tile.GetProperty("subtitle").GetString());
            Assert.EndsWith("/i_icon_device_m_tv+soundbar", tile.GetProperty("focused_icon").GetString());
        }

        [Fact]
        public void RunningSleepTimerShowsTheMinutesLeft()
        {
            // With 75 minutes left, the subtitle states the minutes, and the expected icon index
            // and animation count are 15 and 76.
            JsonElement tile = SettingPackage.Parse(ResourceSleepTimer.Data(75, false));

            Assert.Equal("75 min remaining", tile.GetProperty("subtitle").GetString());
            Assert.Equal(15, tile.GetProperty("extension").GetProperty("unfocused_icon_index").GetInt32());
            Assert.Equal(76, tile.GetProperty("extension").GetProperty("focused_icon_animation_count").GetInt32());
        }

        [Fact]
        public void AudioLanguageSubtitleJoinsLanguageDescriptorAndFormat()
        {
            // languageIndex 1 selects the Secondary1 icon, and the subtitle is joined as name -
            // descriptor (format).
            var input = new ResourceAudioLang.InputData { languageName = "English", descriptor = "AD", formatName = ResourceAudioLang.Text(ResourceAudioLang.TextType.LANG_AUDIO_AC3), languageIndex = 1 };
            JsonElement tile = SettingPackage.Parse(ResourceAudioLang.Data(input, false));

            Assert.Equal("English - AD (Dolby Digital 2.0)", tile.GetProperty("subtitle").GetString());
            Assert.EndsWith("/45_audio language_Secondary1.json", tile.GetProperty("focused_icon").GetString());
        }

        [Fact]
        public void HearingImpairedSubtitleIsMarked()
        {
            // Hearing-impaired mode appends the marker in parentheses, with no space before it.
            var input = new ResourceSubtitle.InputData { subtitleName = "English", subtitleHohMode = true };
            JsonElement tile = SettingPackage.Parse(ResourceSubtitle.Data(ResourceSubtitle.UIType.MultiLanguage, input, false));

            Assert.Equal("English(Hearing impaired)", tile.GetProperty("subtitle").GetString());
        }

        [Fact]
        public void LayersAndLauncherCarryTheirType()
        {
            // Layers and the launcher are told apart by their type property, and the launcher also
            // carries a title.
            Assert.Equal("Layer", SettingPackage.Parse(ResourceSettingLayer.Data()).GetProperty("type").GetString());
            JsonElement launcher = SettingPackage.Parse(ResourceSettingLauncher.Data());
            Assert.Equal("SystemTileView", launcher.GetProperty("type").GetString());
            Assert.Equal("Settings", launcher.GetProperty("title").GetString());
        }

        [Fact]
        public void BluetoothListWaitsOnSelectWhileTheMenuRuns()
        {
            // (Before the menu runs the wait is 0; another test class may already have opened the menu in this process.)
            string folder = Path.GetDirectoryName(SettingPackage.Root);
            // The menu package is written into the same packages folder as the setting package, so
            // the launch request can find it.
            Directory.CreateDirectory(Path.Combine(folder, "org.tizen.menu"));
            File.WriteAllText(Path.Combine(folder, "org.tizen.menu", "package.ini"), "type=tpk\nlabel=menu\n");
            // Once the menu app has been launched, the Bluetooth device list reports a
            // select_loading_time of 20.
            AppControl.SendLaunchRequest(new AppControl { ApplicationId = "org.tizen.menu" });

            Assert.Equal(20, SettingPackage.Parse(ResourceBTDeviceList.Data()).GetProperty("select_loading_time").GetInt32());
        }

        [Fact]
        public void UnknownKindsGiveNoTile()
        {
            // A kind cast from a number and the Off subtitle kind both give an empty string
            // instead of a tile; a text type cast from a number gives empty text.
            Assert.Equal("", ResourceSoundMode.Data((ResourceSoundMode.UIType)99, false, false));
            Assert.Equal("", ResourceSubtitle.Data(ResourceSubtitle.UIType.Off, new ResourceSubtitle.InputData(), false));
            Assert.Equal("", ResourceSoundOutput.Text((ResourceSoundOutput.TextType)99));
        }
    }
}
