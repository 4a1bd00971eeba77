/*
 * One keyed entry of an IParam, giving its text and signature.
 */
using System.Collections.Generic;

namespace Network
{
	public interface IParamElement
	{
		string Key { get; }

		string Param();

		string Signature();

		IList<KeyValuePair<string, string>> ToList();

		object GetObject();
	}
}
