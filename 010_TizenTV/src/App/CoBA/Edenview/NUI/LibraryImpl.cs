/*
 * Supplies the library's timer: each GetTimer call builds a new Library.CSTimerImpl for the given
 * milliseconds.
 */
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using Tizen.TV.Service.CoBA.BPI.Library;

    public class LibraryImpl : LibraryBase
    {

        public override CSTimer GetTimer(uint ms)
        {
            return new Library.CSTimerImpl(ms);
        }

    }
}
