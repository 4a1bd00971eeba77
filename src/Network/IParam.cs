/*
 * A request's parameters, collected as IParamElement entries added by AddParam.
 */
using System.Collections.Generic;

namespace Network
{
	public interface IParam
	{
		void AddParam(IParamElement elem);

		IList<IParamElement> ToList();

		string Param();

		string Signature();

		void Merge(IParam other);
	}
}
