/*
 * One key-value parameter element. The query form is key=value, URL-escaped only when built with
 * escape true; the signature uses the raw value, and ToList and GetObject expose it.
 */
using System.Collections.Generic;

namespace Network
{
	// パラメータの文字列
	public class StringParam<T> : IParamElement
	{
		/// <summary>
		/// Leaves escape at its default of false, so values go out unescaped.
		/// </summary>
		public StringParam(string key, T value)
		{
			Key = key;
			this.value = value;
		}

		public StringParam(string key, T value, bool escape)
		{
			Key = key;
			this.value = value;
			this.escape = escape;
		}

		public string Key { get; private set; }

		private T value;
		private bool escape;

		public string Param()
		{
			var str = value.ToString();
			return string.Format("{0}={1}", Key, escape ? UnityEngine.WWW.EscapeURL(str) : str);
		}

		public string Signature()
		{
			return value.ToString();
		}

		public IList<KeyValuePair<string, string>> ToList()
		{
			return new List<KeyValuePair<string, string>> {
				new KeyValuePair<string, string>(Key, value.ToString())
			};
		}

		public object GetObject()
		{
			return value;
		}
	}
}
