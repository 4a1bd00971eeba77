/*
 * Holds the player's battle HP and SP. SetHp keeps HP between 0 and the maximum set by InitHp, and
 * SetSp keeps SP between 0 and 400.
 */
using UnityEngine;

using Network;

namespace Puzzle {
    public class GameStatus {
        public int playerHp;
        public int playerMaxHp;
        public int playerSp;

        public void InitHp(int maxHp)
        {
            playerHp = playerMaxHp = maxHp;
        }

        public void SetHp(int hp)
        {
            playerHp = Mathf.Clamp(hp, 0, playerMaxHp);
        }

        public float GetHpRate()
        {
            // For example, 30 of 120 gives 0.25; with a maximum of 0, the float division yields
            // NaN or infinity instead of throwing.
            return (float)playerHp / playerMaxHp;
        }

        public void ResetHp()
        {
            playerHp = playerMaxHp;
        }

        public void SetSp(int sp)
        {
            playerSp = Mathf.Clamp(sp, 0, 400);
        }
    }
}
