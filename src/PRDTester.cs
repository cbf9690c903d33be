/*
 * Rolls a PRD built from chance once per frame and prints the running success rate; 3 successes in
 * 40 frames prints 7.5%.
 */
using UnityEngine;

public class PRDTester : MonoBehaviour
{
  public int chance;

  PRD prd;
  private int successCount;
  private int totalCount;

  void Start()
  {
    prd = new PRD(chance);
    successCount = 0;
    totalCount = 0;
  }

  void Update()
  {
    if (prd.isProc)
      successCount += 1;
    totalCount += 1;

    print((100f * successCount / totalCount).ToString("0.#") + "%");
  }
}
