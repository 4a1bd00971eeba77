/*
 * Request parameters for powering up a card: the base card id goes under baseUserCardId and the
 * material ids go as a list under useUserCardId.
 */
using System.Collections;
using System.Collections.Generic;
namespace Network
{
	public class PowerUPCardParam : DefaultParam
	{
		public PowerUPCardParam (long baseId, IList<long> materials)
		{
            this.param.Add(new StringParam<long>("baseUserCardId", baseId));
            this.param.Add(new ListParam<long>("useUserCardId", materials));
        }
    }
}
