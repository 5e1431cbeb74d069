using UnityEngine;

/// <summary>
/// Counts correct answers up to countRight and shows the count on its bar.
/// </summary>
public class ActivatedPower : MonoBehaviour
{
    [SerializeField]
    private BarFill barFill;

    private int countRight;
    private int count;

    public void Setup(int countRight)
    {
        this.countRight = countRight;
        count = 0;
    }

    /// <summary>
    /// True once, when the count reaches countRight. A full power counts no further until it is
    /// activated or reset, and one never set up (countRight 0) is always full, so it never fires.
    /// </summary>
    public bool Increase()
    {
        if (count == countRight)
        {
            return false;
        }
        count++;
        barFill.SetFill((float)count / countRight);
        return count == countRight;
    }

    public void ActivatePower()
    {
        count = 0;
        barFill.DoActivation();
    }

    public void ResetPower()
    {
        count = 0;
        barFill.SetFill(0f);
    }
}
