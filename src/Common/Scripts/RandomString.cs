using System.Collections.Generic;

// Nicknames for the AI players and the rank lists: a first part and a second part from two small lists.
public static class RandomString
{
    static readonly string[] FirstParts = { "快乐的", "勇敢的", "沉默的", "暴躁的", "神秘的", "无敌的" };

    static readonly string[] SecondParts = { "剑客", "弓手", "法师", "战士", "刺客", "骑士" };

    public static string GetRandomName()
    {
        return FirstParts[UnityEngine.Random.Range(0, FirstParts.Length)] + SecondParts[UnityEngine.Random.Range(0, SecondParts.Length)];
    }

    // count names, all different while count is at most the number of combinations (36).
    public static string[] getRandomNames(int count)
    {
        List<string> all = new List<string>();
        foreach (string first in FirstParts)
        {
            foreach (string second in SecondParts)
            {
                all.Add(first + second);
            }
        }
        Utils.randomList(all);
        string[] names = new string[count];
        for (int i = 0; i < count; i++)
        {
            names[i] = all[i % all.Count];
        }
        return names;
    }
}
