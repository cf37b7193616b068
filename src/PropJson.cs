/*
 * Root object for JsonUtility; PropList must match the JSON key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PropJson
{
    public List<Prop> PropList;
}
