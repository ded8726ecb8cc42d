/*
 * Shows a number that eases toward a target every frame and hides its own object once the shown
 * value falls below 0.01 while disableWhenZero is set; SetNumber moves the target and reactivates
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductCounter : MonoBehaviour
{
    [Header("State")]
    [ReadOnly]
    public float currentNumber = 0;
    public float targetNumber = 0;

    [Header("References")]
    public Text numberField;

    [Header("Settings")]
    public float convergeSpeed = 8;
    public bool disableWhenZero = true;

    private void Update()
    {
        currentNumber += (targetNumber - currentNumber) * Timeg.safeDelta(convergeSpeed);
        numberField.text = currentNumber.roundInt().ToString();

        if(disableWhenZero && currentNumber<0.01f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetNumber(int number)
    {
        targetNumber = number;
        // A target of zero still reactivates the object, and Update hides it again once
        // currentNumber has eased below 0.01.
        if(number >= 0)
        {
            gameObject.SetActive(true);
        }
    }
}
