/*
 * Shows the result of a single-card gacha draw in a pop-up. SetCard fills the status, skill, icon,
 * rarity card back, labels and skill conditions, and hides the button area. Show then opens the
 * window, replays the icon tween and particles, and plays a sound. It also starts timed coroutines
 * that fade the buttons in and, when CastGachaController.overCard is set, raise an alert.
 * SetEvaStoneGachaButton or SetFriendGachaButton picks which retry button stays visible.
 */
using UnityEngine;
using System.Collections;

namespace Gacha
{
    public class SingleResultWindow : MonoBehaviour
    {
        [SerializeField]
        private SimpleCardIcon cardIcon = null;

        [SerializeField]
        private UIPlayTween iconTween = null;

        [SerializeField]
        private ParticleSystem particle = null;

        [SerializeField]
        private UISprite cardBack = null;

        [SerializeField]
        private CardStatusRenderer statusRenderer = null;

        [SerializeField]
        private CardSkillRenderer skillRenderer = null;

        [SerializeField]
        private EvaStoneGachaButtons evaStoneGachaButton = null;

        [SerializeField]
        private FriendGachaButton friendGachaButton = null;

        [SerializeField]
        private GameObject buttonParts = null;

        [SerializeField]
        private UILabel nameLevelLabel = null;

        [SerializeField]
        private UILabel costLabel = null;

        [SerializeField]
        private LeaderSkillCondition leaderSkillCondition = null;

        [SerializeField]
        private MemberSkillCondition memberSkillCondition = null;

        public void SetCard(Card card)
        {
            statusRenderer.SetCard(card);
            skillRenderer.SetCard(card);
            cardIcon.SetCard(card);
            // RARITY_TABLE is indexed from zero while rarityId starts at one, so rarityId 2 reads
            // entry 1; a rarityId of 0 would fall outside the table.
            cardBack.spriteName = "cardback_" + Card.RARITY_TABLE[card.rarityId - 1];

            // The buttons start invisible so ShowButtons can fade them from 0 to 1, which means
            // SetCard has to run before Show.
            buttonParts.GetComponent<UIWidget>().alpha = 0;

            // For example level 5 of max 50 gives "Lv 5/50 " followed by the card name.
            nameLevelLabel.text = string.Format("Lv {0}/{1} {2}", card.level, card.maxLevel, card.name);
            costLabel.text = card.cost.ToString();

            leaderSkillCondition.SetSkill(Master.LeaderSkill.Find(card.leaderSkillId));
            memberSkillCondition.SetSkill(Master.MemberSkill.Find(card.memberSkillId));
        }

        public void Show()
        {
            GetComponent<PopUpWindow>().Show();

            // resetOnPlay makes the tween restart from its first frame each time the window is
            // reused.
            iconTween.resetOnPlay = true;
            iconTween.Play(true);
            particle.Play();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se012", 1.5f);

            // The alert waits 1.5 s, so it appears after the opening effects and before the
            // buttons start fading in at 2 s.
            if (CastGachaController.overCard) {
                StartCoroutine(ShowAlert());
            }

            StartCoroutine(ShowButtons(2.0f));
        }


        private IEnumerator ShowButtons(float duration)
        {
            yield return new WaitForSeconds(duration);

            // Fades the button area to full alpha over 0.5 s.
            TweenAlpha.Begin(buttonParts, 0.5f, 1.0f);
        }

        private IEnumerator ShowAlert()
        {
            yield return new WaitForSeconds(1.5f);
            SingletonMonoBehaviour<AlertPanel>.Instance.SetMessage(
                "カード所持枚数を超えたのでプレゼントにおくりました。");
            SingletonMonoBehaviour<AlertPanel>.Instance.Show();
        }

        public void SetEvaStoneGachaButton()
        {
            evaStoneGachaButton.Show();
            friendGachaButton.Hide();
        }

        public void SetFriendGachaButton()
        {
            friendGachaButton.Show();
            evaStoneGachaButton.Hide();
        }

        public void Hide()
        {
            GetComponent<PopUpWindow>().Hide();
        }
    }
}
