/*
 * Value-change callbacks, overloaded for string keys, integer keys, and plain string keys with
 * object values.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
	public interface IChangeValue
	{
		void OnChangeValue(Vdb.StringKey key, string value);
		void OnChangeValue(Vdb.IntegerKey key, int value);
		void OnChangeValue(string key, object value);
	}
}
