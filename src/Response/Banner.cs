using System.Collections;

namespace Response
{
	/// <summary>
	/// A my-page banner: its image URL and the page it leads to (a PageStatus number).
	/// </summary>
	public class Banner : JsonData<Banner>
	{
		[JsonField]
		public string imgPath { get; private set; }
		[JsonField]
		public long bannerType { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
