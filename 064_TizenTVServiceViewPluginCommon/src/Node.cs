/*
 * Pairs a string id with a Ready, Requested or Completed state, which is Ready unless the
 * constructor is given another.
 */
using System;

namespace Tizen.TV.Service.ViewPlugin.Common
{
	internal class Node
	{
		public enum Type
		{
			Ready,
			Requested,
			Completed
		}

		public string Id;
		public Type State = Type.Ready;

		public Node(string id, Type state= Type.Ready)
		{
			Id = id;
			State = state;
		}
	}
}
