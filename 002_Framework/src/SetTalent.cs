/*
 * Registers talents with the singleton TalentManager from level arrays split into attack, defence
 * and support, skipping any talent whose stored level is zero or less and passing the level minus
 * one. SetTalentHeroes sends a fixed list of set/talent pairs from the GameManager level arrays
 * through AddTalent. SetTalentHeroesArena does the same per team through AddTalentArena, with team
 * 0 reading the GameManager arrays and team 1 reading arrays supplied by the caller. Both paths
 * share the skip-and-decrement rule, so array entries act as one-based levels.
 */
using UnityEngine;

public class SetTalent : MonoBehaviour
{
    /// <summary>
    /// Registers thirteen fixed pairs for the non-arena case. The list includes pairs, such as set
    /// 0 talent 2, that the arena lists do not.
    /// </summary>
    public void SetTalentHeroes(GameObject[] _allheroes)
    {
        AddTalent(0, 2);
        AddTalent(0, 3);
        AddTalent(0, 4);
        AddTalent(0, 5);
        AddTalent(0, 10);
        AddTalent(0, 11);
        AddTalent(0, 13);
        AddTalent(1, 9);
        AddTalent(1, 10);
        AddTalent(2, 4);
        AddTalent(2, 5);
        AddTalent(2, 6);
        AddTalent(2, 10);
    }

    /// <summary>
    /// Adds the own team first, then the opponent. Each call goes through the manager's AddTalent
    /// overload that takes a team id.
    /// </summary>
    public void SetTalentHeroesArena(int[] _talentatk, int[] _talentdef, int[] _talentsupport)
    {
        AddTalentMyTeam();
        AddTalentYourTeam(_talentatk, _talentdef, _talentsupport);
    }


    /// <summary>
    /// Team 0 reads its levels from the GameManager arrays and uses the same nine pairs as
    /// AddTalentYourTeam.
    /// </summary>
    private void AddTalentMyTeam()
    {
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 3);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 4);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 5);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 10);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 11);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 0, 13);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 1, 9);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 2, 5);
        AddTalentArena(0, GameManager.levelTalentAtkFake, GameManager.levelTalentDefFake, GameManager.levelTalentSupportFake, 2, 10);
    }
    /// <summary>
    /// Team 1 levels come only from the caller's arrays. The attack array needs at least 14 entries
    /// (index 13), the defence array 10 (index 9) and the support array 11 (index 10), or indexing
    /// throws IndexOutOfRangeException.
    /// </summary>
    private void AddTalentYourTeam(int[] _talentatk, int[] _talentdef, int[] _talentsupport)
    {
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 3);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 4);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 5);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 10);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 11);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 0, 13);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 1, 9);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 2, 5);
        AddTalentArena(1, _talentatk, _talentdef, _talentsupport, 2, 10);
    }

    private void AddTalent(int setId, int talentId)
    {
        // setId is matched against the int values of Die.TalentType; a value that matches none of
        // the three cases adds nothing.
        switch (setId)
        {
            case (int)Die.TalentType.Atk:
                // A level of 0 or less means the talent is absent. Otherwise the stored level is
                // one higher than the one passed, so a stored 3 is passed as 2.
                if (GameManager.levelTalentAtkFake[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(setId, talentId, GameManager.levelTalentAtkFake[talentId] - 1);
                break;
            case (int)Die.TalentType.Def:
                if (GameManager.levelTalentDefFake[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(setId, talentId, GameManager.levelTalentDefFake[talentId] - 1);
                break;
            case (int)Die.TalentType.Support:
                if (GameManager.levelTalentSupportFake[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(setId, talentId, GameManager.levelTalentSupportFake[talentId] - 1);
                break;
        }
    }

    private void AddTalentArena(int teamId, int[] atk, int[] def, int[] support, int setId, int talentId)
    {
        switch (setId)
        {
            case (int)Die.TalentType.Atk:
                // Same rule as AddTalent, applied per team: atk[talentId] of 1 is passed as level
                // 0, and 0 skips the talent.
                if (atk[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(teamId, setId, talentId, atk[talentId] - 1);
                break;
            case (int)Die.TalentType.Def:
                if (def[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(teamId, setId, talentId, def[talentId] - 1);
                break;
            case (int)Die.TalentType.Support:
                if (support[talentId] > 0)
                    LanrarixGames.Util.SingletonMonoBehaviour<Framework.Talent.TalentManager>.Instance.AddTalent(teamId, setId, talentId, support[talentId] - 1);
                break;
        }
    }
}
