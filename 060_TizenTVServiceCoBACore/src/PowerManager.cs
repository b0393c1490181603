/*
 * PowerManager forwards power-state calls to an FSPowerManager through one static PowerManagerST
 * that all instances share. The first constructor runs the privilege check and creates that shared
 * object, and each instance adds one to a counter that its finalizer later takes back. When the
 * counter reaches zero the shared object is dropped. PowerManagerST registers itself as the
 * FSPowerManager listener and passes each change on to every registered IListener, casting states
 * between the two enums by numeric value.
 */
namespace Tizen.TV.Service.CoBA.Core
{
	using Tizen.TV.Service.CoBA.Common;

	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.Obsolete("PowerManager is deprecated, please use FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
	public sealed class PowerManager
	{
		/// <summary>
		/// Interface for start, standby and off.
		/// <remarks>Client must implement this interface to use PowerManager Class</remarks>
		/// </summary>
		[global::System.Obsolete("IListener of PowerManager is deprecated, please use IListener of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public interface IListener
		{
			void OnPowerChange(PowerManager.State current, PowerManager.State previous);
		}

		/// <summary>
		/// Status of Power state.
		/// </summary>
		[global::System.Obsolete("State of PowerManager is deprecated, please use State of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public enum State
		{
			/// <summary>
			/// These members are cast by numeric value to and from FSPowerManager.State, so
			/// reordering them changes which state each one maps to.
			/// </summary>
			On,
			Standby,
			Off,
		};

		/// <summary>
		/// Set listening for power change events.
		/// </summary>
		[global::System.Obsolete("SetListener of PowerManager is deprecated, please use SetListener of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void SetListener(IListener listener)
		{
			// The listener goes into the list shared by all PowerManager instances, so it hears
			// changes no matter which instance registered it. Adding the same listener twice means
			// it is called twice.
			st.AddListener(listener);
		}

		/// <summary>
		/// Remove listening for power change events.
		/// </summary>
		[global::System.Obsolete("RemoveListener of PowerManager is deprecated, please use RemoveListener of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void RemoveListener(IListener listener)
		{
			// List.Remove drops only the first matching entry, so a listener added twice must be
			// removed twice.
			st.RemoveListener(listener);
		}

		/// <summary>Sets power state.
		/// Client need to implement IListener.OnPowerChange() for reaction to power state change.
		/// </summary>
		/// <param name="state">Can be STANDBY or OFF or ON</param>
		[global::System.Obsolete("SetPowerState of PowerManager is deprecated, please use SetPowerState of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void SetPowerState(PowerManager.State state)
		{
			st.SetPowerState(state);
		}

		/// <summary>
		/// Gets current power state.
		/// </summary>
		/// <returns>ON, STANDBY or OFF</returns>
		[global::System.Obsolete("PowerState of PowerManager is deprecated, please use PowerState of FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public PowerManager.State PowerState()
		{
			return st.PowerState();
		}

		[global::System.Obsolete("PowerManager is deprecated, please use FSPowerManager(Tizen.TV.Service.CoBA.Common) instead.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public PowerManager()
		{
			// Suppressing finalization until the count is raised means a failed privilege check
			// leaves no finalizer to decrement a count this object never incremented.
			global::System.GC.SuppressFinalize(this);
			lock(autolock)
			{
				// For example, three live instances give stCnt 3, and the shared object is
				// released only after all three finalizers have run.
				if(stCnt == 0)
				{
					FSPrivilegeUtil.PrivilegeChecker();
					st = new PowerManagerST();
				}
				stCnt++;
			}
			global::System.GC.ReRegisterForFinalize(this);
		}

		~PowerManager()
		{
			lock(autolock)
			{
				--stCnt;
				if(stCnt == 0)
				{
					// Dropping the reference lets PowerManagerST be collected, and its finalizer
					// unregisters it from FSPowerManager.
					st = null;
				}
			}
		}

		private static PowerManagerST st = null;
		/// <summary>
		/// stCnt counts constructed instances that have not yet been finalized, and is guarded by
		/// autolock together with st.
		/// </summary>
		private static int stCnt = 0;
		private static readonly object autolock = new object();

		protected internal class PowerManagerST : FSPowerManager.IListener
		{
			private FSPowerManager pm = new FSPowerManager();
			private global::System.Collections.Generic.List<IListener> listListener = new global::System.Collections.Generic.List<IListener>();

			public PowerManagerST() 
			{
				this.pm.SetListener(this);
			}

			~PowerManagerST() 
			{
				this.pm.RemoveListener(this);
				lock(listListener) 
				{
					this.listListener.Clear();
				}
			}

			public void SetPowerState(PowerManager.State s) 
			{
				this.pm.SetPowerState((FSPowerManager.State)s);
			}

			public PowerManager.State PowerState() 
			{
				return (PowerManager.State)this.pm.PowerState();
			}

			public void AddListener(PowerManager.IListener listener) 
			{
				FSLogger.Debug();

				lock(this.listListener) 
				{
					this.listListener.Add(listener);
				}
			}

			public void RemoveListener(PowerManager.IListener listener) 
			{
				FSLogger.Debug();
				lock(this.listListener) 
				{
					this.listListener.Remove(listener);
				}
			}

			public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous) 
			{
				global::System.Collections.Generic.List<IListener> l = null;
				lock(this.listListener) 
				{
					// Listeners are called on a snapshot taken under the lock, so a callback can
					// add or remove listeners without changing the list being enumerated.
					l = new global::System.Collections.Generic.List<IListener>(this.listListener);
				}

				if(l != null) 
				{
					foreach(IListener lis in l) 
					{
						// A BEGIN line with no matching END marks a listener that threw or never
						// returned. An exception thrown there skips the remaining listeners.
						FSLogger.Error("listener:BEGIN:" + lis.GetType().Name);
						lis.OnPowerChange((PowerManager.State)current, (PowerManager.State)previous);
						FSLogger.Error("listener:END:" + lis.GetType().Name);
					}
				}
			}
		}
	}
}
