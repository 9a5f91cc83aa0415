// Stand-in for the iOS haptic feedback plug-in: a device vibration is printed as a line.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure }

    public static readonly iOSHapticFeedback Instance = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedbackType) => Debug.Log("haptic: " + feedbackType);
}
