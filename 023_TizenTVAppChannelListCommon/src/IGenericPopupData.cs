/*
 * Describes a generic popup as settable properties: title, message, two button texts with the
 * Event each button raises, a button count, a timeout Event, a name, a button index and extra
 * data.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public interface IGenericPopupData
    {
        string Button0Text { get; set; }
        string Button1Text { get; set; }
        string Title { get; set; }
        string Message { get; set; }
        Event Button0Event { get; set; }
        Event Button1Event { get; set; }
        object AdditionalInformation { get; set; }
        int NumOfButtons { get; set; }
        string Name { get; set; }
        int PopupButtonIndex { get; set; }
        Event TimeoutEvent { get; set; }
    }
}
