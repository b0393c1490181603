// Stand-in for the TV's PISA IPC client (Tizen.TV.Service.Pisa.IPC): a message's named string parameters.
using System.Collections.Generic;

namespace Tizen.TV.Service.Pisa.IPC
{
    public class PisaIPCBundle
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public void SetParamString(string key, string value)
        {
            parameters[key] = value;
        }

        public bool GetParamString(string key, out string value)
        {
            return parameters.TryGetValue(key, out value);
        }
    }
}
