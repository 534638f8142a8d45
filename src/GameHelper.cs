using System.Collections.Generic;

public static class GameHelper
{
    /// <summary>
    /// The combo whose commands equal the sequence; a sequence with no combo of its own falls back
    /// to its longest leading part that has one, and one with none at all to the first combo.
    /// </summary>
    public static Combo GetCombo(List<Command> coms, ComboData data)
    {
        for (int length = coms.Count; length > 0; length--)
        {
            foreach (Combo combo in data.comboDatas)
            {
                if (combo.coms.Count == length && IsSame(combo.coms, coms))
                {
                    return combo;
                }
            }
        }
        return data.comboDatas[0];
    }

    private static bool IsSame(List<Command> comboComs, List<Command> coms)
    {
        for (int i = 0; i < comboComs.Count; i++)
        {
            if (comboComs[i] != coms[i])
            {
                return false;
            }
        }
        return true;
    }
}
