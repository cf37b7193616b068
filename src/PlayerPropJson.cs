/*
 * Serializable holder for a list of PlayerProp entries, one field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerPropJson
{
    public List<PlayerProp> playerPropList;
}
