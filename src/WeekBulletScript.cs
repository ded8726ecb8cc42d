/*
 * Shows a week bullet in one of three states by toggling its child objects. At most one child is
 * active at a time.
 */
using UnityEngine;

public class WeekBulletScript : MonoBehaviour
{
    public GameObject deliveredOnTime;
    public GameObject deliveredDelayed;
    public GameObject onRoute;

    public void ShowOnRoute()
    {
        Activate(onRoute);
    }

    public void ShowDelivered(bool onTime)
    {
        if (onTime)
        {
            Activate(deliveredOnTime);
        }
        else
        {
            Activate(deliveredDelayed);
        }
    }

    public void ShowInactive()
    {
        // No child equals null, so all three are deactivated.
        Activate(null);
    }

    private void Activate(GameObject go)
    {
        // Each child's active flag is set explicitly, so switching states never leaves the
        // previous one showing.
        deliveredOnTime.SetActive(go == deliveredOnTime);
        deliveredDelayed.SetActive(go == deliveredDelayed);
        onRoute.SetActive(go == onRoute);
    }
}
