/*
 * Level-up pane listing level, maximum stamina, maximum cost and maximum follow count before and
 * after the level-up. ParamGroup hides any row whose value does not change.
 */
using UnityEngine;

namespace Puzzle.Result
{
  public class LevelUpPane : DefaultPane
  {
    [SerializeField] ParamGroup level = null;
    [SerializeField] ParamGroup stamina = null;
    [SerializeField] ParamGroup cost = null;
    [SerializeField] ParamGroup friend = null;

    public void SetLevel(Master.UserLevel currentLevel, Master.UserLevel nextLevel)
    {
      level.SetParam( currentLevel.level, nextLevel.level );
      stamina.SetParam(currentLevel.maxStaminaNum, nextLevel.maxStaminaNum );
      cost.SetParam( currentLevel.maxCostNum, nextLevel.maxCostNum );
      friend.SetParam( currentLevel.maxFollowNum, nextLevel.maxFollowNum );
    }
  }
}
