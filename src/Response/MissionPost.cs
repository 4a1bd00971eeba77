/*
 * Parses the result of a finished mission: best time, rank, the updated user status, any cards
 * gained and a chapter if the reply holds one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Master;
using Response;

namespace Response {
	public class MissionPost : JsonData<MissionPost> {
		[JsonField]
		public long bestTime { get; private set; }
		[JsonField]
		public long rank { get; private set; }

		public IList<Card> getCards { get; private set; }
		public UserStatus status { get; private set; }
		public Chapter chapter { get; private set; }

		/// <summary>
		/// status exists from construction because Parse fills it in place.
		/// </summary>
		public MissionPost () {
			this.status = new UserStatus ();
		}

		public void Parse (IDictionary jsonObj) {
			ParseJson (jsonObj, this);
			this.status.Parse ((IDictionary)jsonObj["userStatus"]);
			this.ParseGetCards((IList)jsonObj["userCard"]);
			this.ParseNewChapter((IDictionary)jsonObj["chapter"]);
		}

		private void ParseGetCards (IList cards) {
			// Without a userCard list, getCards stays null, not empty.
			if (cards == null) {
				return;
			}

			this.getCards = cards.Cast<IDictionary>().Select(json => {
				Card card = new Card ();
				card.Parse (json);
				return card;
			}).ToList();
		}

		private void ParseNewChapter (IDictionary newChapter) {
			if (newChapter == null) {
				return;
			}

			this.chapter = new Chapter();
			// false because this chapter carries a single mission object, not a list.
			this.chapter.Parse (newChapter, false);
		}
	}
}
