using UnityEngine;

/// <summary>
/// Shared constants. PropType values are the prop type ids of the prop table.
/// </summary>
public class Common
{
    public enum PropType
    {
        Money = 6001,
        Mond = 6002,
        Hp_Recovery = 6003,
        Exp = 6009,
        Chip = 6010
    }
}
