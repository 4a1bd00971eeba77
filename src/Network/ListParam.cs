/*
 * Wraps a list as one parameter element: the query repeats Key[]=value per item, the signature is
 * a JSON-like array of quoted strings, and GetObject returns the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Network
{
	public class ListParam<T> : IParamElement
	{
		public ListParam(string key, IList<T> elems)
		{
			Key = key;
			elements = elems;
		}

		public string Key { get; private set; }
		private IList<T> elements;

		public string Param()
		{
			return string.Join("&", elements.Select(e => String.Format("{0}[]={1}", Key, e)).ToArray());
		}

		public string Signature()
		{
			// Items 1 and 2 give ["1","2"].
			return "[" + string.Join(",", elements.Select(e => String.Format("\"{0}\"", e)).ToArray()) + "]";
		}

		public IList<KeyValuePair<string, string>> ToList()
		{
			return elements.Select(e => new KeyValuePair<string, string>(Key + "[]", e.ToString())).ToList();
		}

		public object GetObject()
		{
			return elements;
		}
	}
}
