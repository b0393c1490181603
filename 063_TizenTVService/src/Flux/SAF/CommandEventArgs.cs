/*
 * Carries a command's key event and an arbitrary parameter. Either may be null. The key event can
 * be replaced after construction, but the parameter is fixed at construction and read through an
 * overridable getter.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.Flux.SAF
{
    public class CommandEventArgs
    {
        private object parameter;
        private View.KeyEventArgs keyEv;
        public CommandEventArgs(View.KeyEventArgs e = null, object para = null)
        {
            parameter = para;
            keyEv = e;
        }

        public CommandEventArgs(object para)
        {
            parameter = para;
            keyEv = null;
        }

        public View.KeyEventArgs KeyEv
        {
            get { return keyEv; }
            set { keyEv = value; }
        }
        public virtual object Parameter
        {
            get { return parameter; }
        }

    }
}
