/*
 * Shows a setting's on or off state through Transition. The first SetState uses PopEnd or UnpopEnd
 * and marks the button initialized. Later calls use Pop or Unpop only when the value changes.
 * Toggle just fires doToggleSetting; state changes only through SetState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingButton : MonoBehaviour
{
    [ReadOnly]
    public bool state;
    [ReadOnly]
    public bool initialized;

    public UnityEngine.Events.UnityEvent doToggleSetting;
    [Buttons("Toggle")]
    public Nothing toggle;

    public void SetState(bool state)
    {
        if (!initialized)
        {
            initialized = true;

            this.state = state;

            if (state)
                Transition.PopEnd(this, "setting");
            else
                Transition.UnpopEnd(this, "setting");
        }

        else if (this.state != state)
        {
            this.state = state;

            if (state)
                Transition.Pop(this, "setting");
            else
                Transition.Unpop(this, "setting");
        }
    }

    public void Toggle()
    {
        doToggleSetting.Invoke();
    }
}
