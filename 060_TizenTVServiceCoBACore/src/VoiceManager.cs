/*
 * Keeps the voice commands in two maps, both keyed by the spoken name and the action together: one
 * leads to the component that handles the command, the other to a data message. Both maps share
 * one lock, so register, unregister, list replacement and Finish never interleave. Names that are
 * null or empty are never stored.
 */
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

		private readonly Dictionary<KeyValuePair<string, VCAction>, string> dataCommands = new Dictionary<KeyValuePair<string, VCAction>, string>();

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
				// Registering the same name and action again replaces its component; the same name
				// with another action is a separate command.
				commands[new KeyValuePair<string, VCAction>(name, action)] = component;
			}
		}

		/// <summary>The same with the caller's flag, which nothing here reads.</summary>
		public void RegisterVoiceCommand(string name, VCAction action, Component component, bool flag)
		{
			RegisterVoiceCommand(name, action, component);
		}

		/// <summary>
		/// The flag is ignored here too.
		/// </summary>
		public void UnregisterVoiceCommand(string name, VCAction action, Component component, bool flag)
		{
			UnregisterVoiceCommand(name, action, component);
		}

		/// <summary>A command that answers with a message (its data) rather than a component's action.</summary>
		public void RegisterVoiceCommand(string name, VCAction action, string data, bool flag)
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			lock (commands)
			{
				dataCommands[new KeyValuePair<string, VCAction>(name, action)] = data;
			}
		}

		public void UnregisterVoiceCommand(string name, VCAction action, string data, bool flag)
		{
			lock (commands)
			{
				// A null name becomes empty, which matches nothing because empty names are never
				// stored.
				dataCommands.Remove(new KeyValuePair<string, VCAction>(name ?? "", action));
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
				// Removes the command only while this component still owns it, so a component that
				// took the name later keeps it.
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
					// The keys are copied first because a Dictionary cannot change while it is
					// enumerated; only component commands of this action are removed, and data
					// commands stay.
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
				// A null component gives a null name, and RegisterVoiceCommand skips it.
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
				dataCommands.Clear();
			}
		}
	}
}
