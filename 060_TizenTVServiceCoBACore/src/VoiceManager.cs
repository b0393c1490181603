using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>
	/// The voice commands the components register: a spoken name and the action it starts on its component.
	/// </summary>
	public class VoiceManager : Singleton<VoiceManager>
	{
		private readonly Dictionary<KeyValuePair<string, VCAction>, Component> commands = new Dictionary<KeyValuePair<string, VCAction>, Component>();

		private VoiceManager()
		{
		}

		public void RegisterVoiceCommand(string name, VCAction action, Component component)
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			lock (commands)
			{
				commands[new KeyValuePair<string, VCAction>(name, action)] = component;
			}
		}

		public void UnregisterVoiceCommand(string name, VCAction action, Component component)
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			lock (commands)
			{
				var key = new KeyValuePair<string, VCAction>(name, action);
				if (commands.TryGetValue(key, out Component registered) && registered == component)
				{
					commands.Remove(key);
				}
			}
		}

		/// <summary>Registers each component's voice name; without append the action's earlier commands go first.</summary>
		public void RegisterVoiceCommandList(List<Component> components, VCAction action, bool append)
		{
			if (!append)
			{
				lock (commands)
				{
					var keys = new List<KeyValuePair<string, VCAction>>(commands.Keys);
					foreach (var key in keys)
					{
						if (key.Value == action)
						{
							commands.Remove(key);
						}
					}
				}
			}
			foreach (Component component in components ?? new List<Component>())
			{
				RegisterVoiceCommand(component?.VoiceName(), action, component);
			}
		}

		public void UnregisterVoiceCommandList(List<Component> components, VCAction action)
		{
			foreach (Component component in components ?? new List<Component>())
			{
				UnregisterVoiceCommand(component?.VoiceName(), action, component);
			}
		}

		public void Finish()
		{
			lock (commands)
			{
				commands.Clear();
			}
		}
	}
}
