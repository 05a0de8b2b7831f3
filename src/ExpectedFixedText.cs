using UnityEngine;

public class ExpectedFixedText : MonoBehaviour
{

    [TextArea]
    public string Unfixed;
    [TextArea]
    public string Expected;
    public bool ShowTashkeel;
    public bool UseHinduNumbers = true;
    /// <summary>
    /// Stays null until Fix runs, and is not updated when Unfixed changes.
    /// </summary>
    public string Fixed { get; private set; }

    /// <summary>
    /// To see the Fix result in the impector.
    /// </summary>
    public void Fix()
    {
        Fixed = ArabicSupport.ArabicFixer.Fix(Unfixed, ShowTashkeel, UseHinduNumbers);
    }
}
