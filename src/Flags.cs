/*
 * Holds shared progress state: the golem bond level and whether a red crystal is held or has been
 * found. The bond level only rises, and reaching level 1 or 2 shows a tutorial and plays audio.
 */
using UnityEngine;

public class Flags : MonoBehaviour
{
    public int debugLevel;
    public Sprite golemIcon;

    public int GolemBondLevel
    {
        get
        {
            // A positive debugLevel overrides the real bond level for reads, but LevelUpGolemBond
            // still compares against the real value.
            if (debugLevel > 0)
            {
                return debugLevel;
            }
            return _golemBondLevel;
        }
    }

    public bool HoldingRedCrystal;
    public bool FoundAnyRedCrystal;

    int _golemBondLevel;

    public bool KnowsCommand(int level)
    {
        // A command of level n is known once the bond level is at least n, e.g. command 2 needs
        // bond 2.
        return level <= GolemBondLevel;
    }

    public void LevelUpGolemBond(int level)
    {
        // Equal or lower levels are ignored, so each tutorial shows at most once; levels other
        // than 1 and 2 are stored without any message.
        if (level <= _golemBondLevel)
        {
            return;
        }
        
        _golemBondLevel = level;

        switch (level)
        {
            case 1:
                UI.Instance.ShowTutorial("Golem", Messages.Bond1, golemIcon);
                AudioController.Instance.StartMusic1();
                break;
            case 2:
                UI.Instance.ShowTutorial("Golem", Messages.Bond2, golemIcon);
                AudioController.Instance.PlaySuccess2();
                break;
        }
    }

    static Flags _instance;
    public static Flags Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<Flags>();
            }
            return _instance;
        }
    }
}
