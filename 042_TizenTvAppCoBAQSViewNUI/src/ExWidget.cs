/*
 * Declares a widget exception that passes its sub-ID and message on to ExWidgetException, and the
 * static state on CobaExten that QSView sets: the registered external widget and the
 * language-popup flag.
 */
using System;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.QSView.NUI.BaseUtils;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    namespace BaseUtils
    {
        public class CobaExtenException : ExWidgetException
        {
            public CobaExtenException(string subId, string message) : base(subId, message)
            {
            }
        }
    }
    public partial class CobaExten : ExternalWidget
    {
        public static ExternalWidget ExWidget{get;set;}
        public static Boolean IsLangPopupVisible{get;set;}
    }
}
