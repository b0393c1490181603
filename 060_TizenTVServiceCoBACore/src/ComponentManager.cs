/*
 * Keeps a registry of component agents, each holding a DelegateFork and a version, grouped by
 * component id. Registering under an existing id keeps that id's list sorted from highest to
 * lowest version, so lookups through Data or DataComponentAgent return the highest-version agent.
 * Ids are either a class id alone or Component.ComponentID of a class id and an instance id. All
 * access to the dictionary is serialized by locking on it.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	public class ComponentAgent
	{
		internal string id = null;
		internal string packageId = null;
		internal string path = null;
		public DelegateFork function = null;
		/// <summary>
		/// Used only for ordering within one id; lists are sorted in descending order, so a higher
		/// version takes precedence.
		/// </summary>
		public int version = 0;

		/// <summary>The version of a component whose creation depends on its caller.</summary>
		public const int DEPENDENCY_CALLER = 1;

		// constructor
		public ComponentAgent(DelegateFork function, int version = 0)
		{
			FSPrivilegeUtil.PrivilegeChecker();
			this.function = function;
			this.version = version;
		}
	}

	public class ComponentVersionManager
	{
		/// <summary>
		/// Each list holds every agent registered for one id; Add creates lists with one entry, and
		/// Remove(id, version) drops an id whose list becomes empty.
		/// </summary>
		internal Dictionary<string, List<ComponentAgent>> hashs = new Dictionary<string, List<ComponentAgent>>();

		public ComponentVersionManager()
		{
			FSPrivilegeUtil.PrivilegeChecker();
		}

		public bool Add(string id, ComponentAgent agent)
		{
			lock (hashs)
			{
				agent.id = id;
				if (hashs.ContainsKey(id))
				{
					hashs[id].Add(agent);
					// Descending by version: for versions 0, 1 and 2 the list becomes 2, 1, 0, so
					// index 0 is the newest. Equal versions compare as 0 and List.Sort is not
					// stable, so their relative order is not guaranteed.
					hashs[id].Sort((ComponentAgent a, ComponentAgent b) =>
					{
						if (a.version > b.version)
						{
							return -1;
						}
						else if(a.version < b.version)
						{
							return 1;
						}
						return 0;
					});

					foreach (var item in hashs[id])
					{
						FSLogger.Debug("%s1, %d1, %s2", item.version, item.id, item.packageId);
					}
				}
				else
				{
					//add ComponentAgent
					agent.id = id;
					hashs.Add(id, new List<ComponentAgent>());
					hashs[id].Add(agent);
				}
			}

			return true;
		}

		public bool Add(string classId, string instanceId, ComponentAgent agent)
		{
			// Delegates with the combined id, so this overload and the single-id one reach the
			// same entry.
			return Add(Component.ComponentID(classId, instanceId), agent);
		}

		public void Remove(string id)
		{
			lock (hashs)
			{
				if (hashs.ContainsKey(id))
				{
					hashs.Remove(id);
				}
			}
		}

		public void Remove(string classId, string instanceId)
		{
			Remove(Component.ComponentID(classId, instanceId));
		}
		internal void Remove(string id, int version)
		{
			lock (hashs)
			{
				if (hashs.ContainsKey(id))
				{
					// Matches are gathered first because the list cannot be modified while it is
					// being enumerated.
					List<ComponentAgent> list = new List<ComponentAgent>();
					foreach (var item in hashs[id])
					{
						if (item.version == version)
						{
							FSLogger.Debug("%s1, %d1", item.version, item.id);
							list.Add(item);
						}
					}

					foreach (var item in list)
					{
						hashs[id].Remove(item);
						// Once the last agent is removed, the id itself is dropped; for example,
						// removing version 1 from [1] leaves no entry, while removing it from [2,
						// 1] leaves [2].
						if (hashs[id].Count == 0)
						{
							hashs.Remove(id);
						}
					}
				}
			}
		}
		public DelegateFork Data(string classId, string instanceId = null)
		{
			lock (hashs)
			{
				var agent = DataComponentAgent(classId, instanceId);
				return agent != null ? agent.function : null;
			}
		}

		public void Clear()
		{
			lock (hashs)
			{
				hashs.Clear();
			}
		}
		internal ComponentAgent DataComponentAgent(string classId, string instanceId = null)
		{
			string id=null;
			// A null or empty instanceId means the class id is itself the key, so the lookup
			// matches an entry registered with the single-id Add.
			if(string.IsNullOrEmpty(instanceId)) {
				id = classId;
			}
			else {
				id = Component.ComponentID(classId, instanceId);
			}

			// Locking again when called from Data is allowed because Monitor locks are reentrant
			// on the same thread.
			lock (hashs)
			{
				if(hashs.ContainsKey(id)) {
					if(hashs[id].Count > 0) {
						// Index 0 holds the highest version because Add keeps the list sorted in
						// descending order; a single registration is never sorted but is trivially
						// first.
						return hashs[id][0];
					}
				}

				return null;
			}
		}
	}
}
