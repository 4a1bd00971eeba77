using System.Collections;

namespace Response
{
	/// <summary>
	/// A stone pack on sale; the rest of it is read from Master.ShopStone.
	/// </summary>
	public class Stone : JsonData<Stone>
	{
		[JsonField]
		public long shopStoneId { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
