using System;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Xunit;

namespace FrontEnd.Tests.FluxComponent
{
    /// <summary>
    /// The components as the apps use them: ComponentEntry.Initialize in the app's create on the headless loop, then
    /// components made from presets by key, put on the window and driven by keys fed through the loop.
    /// </summary>
    [Collection("MainLoop")]
    public class FluxComponentTests
    {
        class App : NUIApplication
        {
            public Action Create;

            protected override void OnCreate()
            {
                base.OnCreate();
                ComponentEntry.Initialize();
                Create();
            }
        }

        static void RunOnLoop(string input, Action create)
        {
            Console.SetIn(new StringReader(input + "exit\n"));
            new App { Create = create }.Run(new string[0]);
        }

        [Fact]
        public void PresetByKeyMakesATextBoxThatKeepsItsText()
        {
            TextBox text = null;
            RunOnLoop("wait 10\n", () =>
            {
                text = new TextBox("C_TextBoxSingleLine_01");
                text.Text = "Channel 7";
                Window.Instance.GetDefaultLayer().Add(text);
            });

            Assert.NotNull(PresetManager.GetPreset("C_TextBoxSingleLine_01"));
            Assert.Equal("Channel 7", text.Text);
        }
    }
}
