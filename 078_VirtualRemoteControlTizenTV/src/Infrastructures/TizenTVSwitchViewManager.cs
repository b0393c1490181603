/*
 * Keeps an in-memory map from a key string to a MainPadLayout. Adding a key replaces any earlier
 * entry for it. Looking up a blank or unknown key returns a fresh layout whose category and kind
 * are both None, rather than null.
 */
using System;
using System.Collections.Generic;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
	public class TizenTVSwitchViewManager : ISwitchViewManager
	{
		private ILogger _logger;
		public TizenTVSwitchViewManager(ILogger logger)
		{
			_logger = logger;
		}

		private Dictionary<string, MainPadLayout> LayoutDictionary = new();
		public MainPadLayout GetLayoutKind(string key)
		{
			_logger.Info("GetLayoutKind " + key);
			if (!String.IsNullOrWhiteSpace(key) && LayoutDictionary.ContainsKey(key))
			{
				_logger.Info($"LayoutKind {LayoutDictionary[key]}");
				return LayoutDictionary[key];
			}
			else
			{
				return new MainPadLayout
				{
					category = CategoryKind.None,
					layoutKind = LayoutKind.None
				};
			}
		}

		private void ClearLayoutKind(string key)
		{
			_logger.Info("ClearLayoutKind " + key);
			if (!String.IsNullOrWhiteSpace(key) && LayoutDictionary.ContainsKey(key))
			{
				LayoutDictionary.Remove(key);
			}
		}

		/// <summary>
		/// A null or whitespace key is ignored. The existing entry is removed first because
		/// Dictionary.Add throws ArgumentException on a duplicate key, so a second Add for "a"
		/// replaces the first value instead of failing.
		/// </summary>
		public void AddLayoutKind(string key, MainPadLayout name)
		{
			_logger.Info("AddLayoutKind " + key);
			if (!String.IsNullOrWhiteSpace(key))
			{
				ClearLayoutKind(key);
				LayoutDictionary.Add(key, name);
			}
		}
	}
}
