/*
 * Shows a value as a row of on/off elements. A normalized value between 0 and 1 and an integer
 * count are two views of the same stored number. Setting either one refreshes which elements are
 * active and re-lays out a child grid, if there is one.
 */
using UnityEngine;

public class DiscreteBar : MonoBehaviour
{
    public GameObject[] barElements;

    float _normalizedValue;    
    public float normalizedValue
    {
        get { return _normalizedValue; }
        set { _normalizedValue = value; UpdateBar(); }
    }

    public int value
    {
        // Rounds up, so with 5 elements a normalized 0.42 gives 2.1, which becomes 3 active
        // elements.
        get { return Mathf.CeilToInt(_normalizedValue * barElements.Length); }
        // Setting 2 on a 5-element bar stores 0.4.
        set { _normalizedValue = (float)value / barElements.Length; UpdateBar(); }
    }

    void Start()
    {
        UpdateBar();
    }

    void UpdateBar()
    {
        int value = this.value;
        for (int i = 0; i < barElements.Length; i++)
        {            
            NGUITools.SetActive(barElements[i], i < value);
        }

        var grid = GetComponentInChildren<UIGrid>();
        if (grid != null)
        {
            // Repositions the grid after toggling so the active elements are laid out again.
            grid.Reposition();
        }
    }
}
