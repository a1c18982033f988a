/*
 * Holds a result's base score and an ordered list of modifiers, and folds them into a total: each
 * entry either adds its points or multiplies by them, applied in array order, and a failed result
 * totals zero. The entry methods also give the upper-case label and the signed points text shown
 * for each row.
 */
using UnityEngine;

[System.Serializable]
public class ScoreBreakdown
{
    public int baseScore;
    public ScoreEntry[] entries;
    public bool success;

    public enum ScoreAffector
    {
        Add,
        Multiply
    }

    [System.Serializable]
    public class ScoreEntry
    {
        public string key;

        public int points;

        public ScoreAffector affector;

        public ScoreEntry() { }
        public ScoreEntry(string key, int points, ScoreAffector affector)
        {
            this.key = key;
            this.points = points;
            this.affector = affector;
        }

        public string GetKey()
        {
            return string.Format("{0}", key.ToUpper());
        }

        public string GetPoints()
        {
            // Add entries show as "+50" and Multiply entries as "X2"; any other affector value
            // also gets the "X" prefix here.
            return string.Format("{0}{1}", affector == ScoreAffector.Add ? "+" : "X", points);
        }

        public int ModifyScore(int score)
        {
            if(affector == ScoreAffector.Add)
            {
                return score + points;
            }
            else if(affector == ScoreAffector.Multiply)
            {
                return score * points;
            }
            else
            {
                // Only an affector value outside the two named members reaches this branch.
                throw new System.NotSupportedException("Affector must be Add or Multiply");
            }
        }
    }

    public ScoreBreakdown() { }
    public ScoreBreakdown(int baseScore, bool success, params ScoreEntry[] entries)
    {
        this.baseScore = baseScore;
        this.entries = entries;
        this.success = success;
    }

    public int GetTotalScore()
    {
        // A failure scores 0 whatever the base and entries hold.
        if(!success)
        {
            return 0;
        }

        int totalScore = baseScore;

        if (entries.Length > 0)
        {
            // Order matters: base 100 with Add 50 then Multiply 2 gives 300, while Multiply first
            // gives 250.
            for(int i = 0; i < entries.Length; i++)
            {
                totalScore = entries[i].ModifyScore(totalScore);
            }
        }

        return totalScore;
    }
}
