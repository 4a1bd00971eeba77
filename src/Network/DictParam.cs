/*
 * Wraps a dictionary as one parameter element named Key: the query expands to Key[k]=v pairs
 * joined by &, the signature is a JSON-like object, and GetObject returns the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Network
{
	public class DictParam<K, V> : IParamElement
	{
		public DictParam(string key, IDictionary<K, V> dict)
		{
			Key = key;
			elements = dict;
		}

		public string Key { get; private set; }
		private IDictionary<K, V> elements;

		public string Param()
		{
			return string.Join("&",
				elements.Select(e => String.Format("{0}[{1}]={2}", Key, e.Key, e.Value)).ToArray());
		}

		public string Signature()
		{
			// Keys and values are both quoted, so {1: 5, 2: 0} gives {"1":"5","2":"0"}.
			return "{" + string.Join(",", elements.Select(e => string.Format("\"{0}\":\"{1}\"", e.Key, e.Value)).ToArray()) + "}";
		}

		public IList<KeyValuePair<string, string>> ToList()
		{
			return
				elements.Select(e => new KeyValuePair<string, string>(string.Format("{0}[{1}]", Key, e.Key.ToString()), e.Value.ToString())).ToList();
		}

		public object GetObject()
		{
			return elements;
		}
	}
}
