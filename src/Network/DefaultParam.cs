/*
 * Collects parameter elements in a list and renders them as a query string, a signature string or
 * JSON. Param and Signature sort by key, so their output order follows keys, not insertion order;
 * subclasses fill or replace the list in their constructors.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace Network
{
	public class DefaultParam : IParam
	{
		protected IList<IParamElement> param;

		public DefaultParam()
		{
			param = new List<IParamElement>();
		}

		public void AddParam(IParamElement elem)
		{
			param.Add(elem);
		}

		public virtual IList<IParamElement> ToList()
		{
			return param;
		}

		public virtual string Param()
		{
			return string.Join("&", ToList().OrderBy(e => e.Key).Select(e => e.Param()).ToArray());
		}

		public virtual string Signature()
		{
			return string.Join("&",
				ToList().OrderBy(e => e.Key).Select(e => string.Format("{0}={1}", e.Key, e.Signature())).ToArray());
		}

		public virtual void Merge(IParam other)
		{
			param = param.Concat(other.ToList()).ToList();
		}

		public virtual string ToJson()
		{
			// ToDictionary throws if two elements share a key.
			return Json.Serialize(param.ToDictionary(e => e.Key, e => e.GetObject()));
		}
	}
}
