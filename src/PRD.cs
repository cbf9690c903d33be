/*
 * Rolls a chance using a pseudo-random distribution. For whole percentages from 0 to 30, each
 * failed roll raises the chance by a per-percentage step taken from seedTable, and a success
 * resets it. Higher chances roll against a fixed probability. Reading isProc performs one roll and
 * changes state, so each read counts as an attempt.
 */
using UnityEngine;

public class PRD
{
  static readonly float[] seedTable = new float[]
  {
    0f,
    0.00013f, 0.00058f, 0.00135f, 0.00241f, 0.00378f, 0.00543f, 0.00736f, 0.00956f, 0.01203f,
    0.01476f, 0.01776f, 0.02100f, 0.02449f, 0.02824f, 0.03222f, 0.03644f, 0.04090f, 0.04560f, 0.05052f,
    0.05567f, 0.06105f, 0.06664f, 0.07246f, 0.07849f, 0.08473f, 0.09117f, 0.09783f, 0.10468f, 0.11173f,
    0.11898f
  };

  private float seedProb;

  public readonly int probability;
  public readonly float realProbability;

  public PRD(int probability)
  {
    // Example: 10 takes seedTable[10], while 50 has no entry and rolls at a fixed 0.5.
    if (probability < seedTable.Length)
      this.seedProb = seedTable[probability];
    else
      this.seedProb = probability * 0.01f;

    this.probability = probability;
    this.realProbability = probability * 0.01f;
    Reset();
  }

  public PRD(float realProbability)
  {
    // Rounds to a whole percentage to pick the table entry, so 0.1 gives index 10; above the table
    // the exact realProbability is kept as the fixed chance.
    int probability = Mathf.RoundToInt(realProbability * 100f);
    if (probability < seedTable.Length)
      this.seedProb = seedTable[probability];
    else
      this.seedProb = realProbability;

    this.probability = probability;
    this.realProbability = realProbability;
    Reset();
  }

  public float currentProb { get; private set; }

  public bool isProc
  {
    get
    {
      if (probability < seedTable.Length)
      {
        // Adds before rolling, so the first roll after Reset uses seedProb, the next twice it, and so on.
        currentProb += seedProb;
        // With probability 10 the chances go 0.01476, 0.02952, 0.04428 and so on, until a success
        // resets them to zero.
        var result = UnityEngine.Random.value < currentProb;
        if (result == true)
          Reset();
        return result;
      }

      return UnityEngine.Random.value < seedProb;
    }
  }

  public void Reset()
  {
    currentProb = 0f;
  }
}
