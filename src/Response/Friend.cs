/*
 * Parses one friend entry, including the leader card's stats, and keeps the raw JSON so the entry
 * can be serialized back as received.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using Master;
using System.Linq;
using Response;

namespace Response {
	public class Friend : JsonData<Friend> {
		private IDictionary json;

		[JsonField]
		public long userId { get; private set; }
		[JsonField]
		public long level { get; private set;}
		[JsonField]
		public string userName { get; private set;}
		[JsonField]
		public long friendStatus { get; private set; }
		[JsonField]
		public string loginSituation { get; private set; }
		[JsonField]
		public string comment { get; private set; }

		public FollowStatus status {
			get {
				return (FollowStatus)friendStatus;
			}
		}

		public Card leaderCard { get; private set; }


		public void Parse(IDictionary jsonObj) {
			this.json = jsonObj;
			ParseJson (jsonObj, this);
			this.leaderCard = new Card ();
			// leaderCardStatus is parsed into a new Card on each Parse; FriendDeck adds its stats
			// to a deck's totals.
			this.leaderCard.Parse ((IDictionary)jsonObj ["leaderCardStatus"]);
		}

		public string Serialize() {
			return Json.Serialize (this.json);
		}

		/// <summary>
		/// Only friends whose status is Follower or Guest can be followed.
		/// </summary>
		public bool CanFollow () {
			return (friendStatus == (long)FollowStatus.Follower ||  friendStatus == (long)FollowStatus.Guest);
		}

		/// <summary>
		/// Parses each element, which must be a dictionary, keeping list order.
		/// </summary>
		public static IList<Friend> ParseList(IList jsonObj) {
			return jsonObj.Cast<IDictionary>().Select(data => {
				Friend friend = new Friend();
				friend.Parse(data);
				return friend;
			}).ToList();
		}
	}
}
