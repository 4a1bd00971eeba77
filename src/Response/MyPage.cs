/*
 * Turns the mypage answer into banners, news and login bonuses; MyPage reads presentNum itself and
 * hands each list row to its own type's Parse, and Information holds one news message.
 */
using System.Collections;
using System.Collections.Generic;

namespace Response
{
	/// <summary>
	/// The mypage response: banners, the present count, news and today's login bonus (none
	/// when it was already given).
	/// </summary>
	public class MyPage : JsonData<MyPage>
	{
		[JsonField]
		public long presentNum { get; private set; }

		public List<Banner> banners;
		public List<Information> information;
		public List<LoginBonus> loginBonus;

		public void Parse(IDictionary response)
		{
			// The answer wraps everything in myPage, so presentNum and the three lists are read
			// from that inner object, not from response.
			IDictionary jsonObject = (IDictionary)response["myPage"];
			ParseJson(jsonObject, this);
			// Each list is made anew, so a second Parse replaces rather than appends, and an empty
			// server list leaves an empty list.
			banners = new List<Banner>();
			foreach (IDictionary json in (IList)jsonObject["bannerList"])
			{
				Banner banner = new Banner();
				banner.Parse(json);
				banners.Add(banner);
			}
			information = new List<Information>();
			foreach (IDictionary json in (IList)jsonObject["informationList"])
			{
				Information info = new Information();
				info.Parse(json);
				information.Add(info);
			}
			loginBonus = new List<LoginBonus>();
			foreach (IDictionary json in (IList)jsonObject["loginBonusList"])
			{
				LoginBonus bonus = new LoginBonus();
				bonus.Parse(json);
				loginBonus.Add(bonus);
			}
		}
	}

	public class Information : JsonData<Information>
	{
		[JsonField]
		public string message { get; private set; }

		public void Parse(IDictionary jsonObject)
		{
			ParseJson(jsonObject, this);
		}
	}
}
