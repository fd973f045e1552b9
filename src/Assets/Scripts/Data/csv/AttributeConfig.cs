/*
 * Serializable record linking an ID to a skill, a level and an integer Range list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AttributeConfig
{
    public int ID;

    public int Skill;

    public int Level;

    public List<int> Range;
}
